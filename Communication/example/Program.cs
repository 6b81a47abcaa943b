using System;
using System.IO.Ports;
using System.Threading;
using Communication;

namespace CommunicationExample
{
    /// <summary>
    /// Uses the Communication library as another program would: reads a few values from the device
    /// on the given port, writes MAX_BUFFER_TIME and reads it back.
    /// </summary>
    public static class Program
    {
        private static readonly Blocklink_Master master = new Blocklink_Master();
        private static readonly AutoResetEvent answered = new AutoResetEvent(false);

        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "COM1";

            master.NewDataReceivedEvent += (Blocklink_Master.DataDecoder data) =>
            {
                for (int i = 0; i < data.indexPos; i++)
                {
                    Console.WriteLine("  {0} = {1}", master.GetIndexName(data.indexVal[i]), data.dataVal[i]);
                }
                answered.Set();
            };

            master.SetComporNum(port);
            master.SetBaudrate(115200);
            master.SetDataBits(8);
            master.SetStopBits(StopBits.One);
            master.SetParity(Parity.None);
            if (!master.OpenComport())
            {
                Console.Error.WriteLine("cannot open " + port);
                return 1;
            }
            master.SetDeviceAdr(1);

            bool ok = Exchange("read", "DEVICE_ID", "DEVICE_FW", "INPUT_VOLTAGE", "OUTPUT_VOLTAGE");

            // A write sets the write bit and sends writeValue at each index's write width; the
            // caller clears both again before the next read.
            master.configByte1 = BlocklinkDefines.CONFIG_WRITE;
            master.writeCmd = true;
            master.writeValue[0] = 45;
            ok &= Exchange("write", "MAX_BUFFER_TIME", null, null, null);
            master.configByte1 = 0;
            master.writeCmd = false;

            ok &= Exchange("read back", "MAX_BUFFER_TIME", null, null, null);

            master.CloseComport();
            return ok ? 0 : 1;
        }

        private static bool Exchange(string what, params string[] names)
        {
            Console.WriteLine(what + ":");
            master.indexText = names;
            // On an open port OpenComport only marks the link ready for the next frame.
            master.OpenComport();
            master.SendNewData();
            if (!answered.WaitOne(2000))
            {
                Console.WriteLine("  no answer");
                return false;
            }
            return true;
        }
    }
}
