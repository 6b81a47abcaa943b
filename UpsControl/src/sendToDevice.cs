/*
 * Static staging area for commands and values to send, a target device number, and two
 * configuration values. All of them start empty or zero.
 */
using System.Collections.Generic;

namespace UpsControl
{
    class SendToDevice
    {
        public SendToDevice()
        { }

        public delegate void FunctionPointers(string input);


        public static List<string> newCmd = new List<string>();
        public static List<uint> newValue = new List<uint>();
        public static uint deviceNum = 0;

        public static int configByte1 = 0;
        public static uint configByte2 = 0;
    }
}
