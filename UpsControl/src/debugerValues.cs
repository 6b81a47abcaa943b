/*
 * Static holders for received data in several forms and two counters, shared by the whole process.
 * The instance constructor sets nothing.
 */
using System.Windows;
using System.Windows.Controls;


namespace UpsControl
 {
    class DebugerValues
    {        public DebugerValues()
        { }

        /// <summary>
        /// Starting as empty arrays rather than null lets readers loop over them before any data
        /// has arrived.
        /// </summary>
        public static string[] ewsDataRxValues = new string[0];
        public static string[] hexDataRxValues = new string[0];
        public static string[] dataValueRxValues = new string[0];
        public static string[] hexDataValueRxValues = new string[0];
        public static string[] absoluteDataValueRxValues = new string[0];
        public static uint count1 = 0;
        public static uint count2 = 0;
    }
}
