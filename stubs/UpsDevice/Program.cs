// Stands in for the UPS device: serves BlockLink requests on a serial port until killed.
using System;
using System.Linq;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UpsDevice <port> [--id DEVICE_ID] [--sub ID,ID,...]");
                return 2;
            }

            uint deviceId = 1;
            uint[] subDeviceIds = new uint[0];
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--id")
                {
                    deviceId = uint.Parse(args[i + 1]);
                }
                else if (args[i] == "--sub")
                {
                    subDeviceIds = args[i + 1].Split(',').Select(uint.Parse).ToArray();
                }
            }

            new UpsDeviceStandIn(args[0], deviceId, subDeviceIds).Start();
            Console.WriteLine("UPS stand-in ready on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
