/*
 * Holds the display state for the pages as static fields: lists of parameter objects, fixed-length
 * string arrays with one entry per module, switch or arrow slot, and scalar texts, flags and
 * counters. ResetVisu empties most of it by clearing lists, nulling array entries, setting strings
 * to empty and numbers to zero or -1, and it leaves protectParameterChanging set to true. Fields
 * it does not name, such as the overload lists, relaySignal, offlineMode and the firmware-update
 * fields, keep their values across a reset. ReceiveFromDevice.ClearData reads offlineMode from
 * here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UpsControl
{
    /// <summary>
    /// Static display state shared by all pages; ResetVisu brings it back to the empty state used
    /// before a device is shown.
    /// </summary>
    class VisuBuffer
    {
        /// <summary>
        /// Every member is static, so an instance carries no state of its own.
        /// </summary>
        public VisuBuffer()
        { }

        /// <summary>
        /// ResetVisu leaves the three overload lists untouched, so their entries persist after a
        /// reset.
        /// </summary>
        public static List<CheckBoxParameter> overloadCheckBox = new List<CheckBoxParameter>();
        public static List<ImageParameter> overloadImage = new List<ImageParameter>();
        public static List<ImageParameter> overloadInfoImage = new List<ImageParameter>();
        public static List<Parameters> parameterGeneralPageLeft = new List<Parameters>();
        public static List<Parameters> parameterGeneralPageTitleLeft = new List<Parameters>();
        public static List<Parameters> signalEvents = new List<Parameters>();
        public static List<Parameters> parameterGeneralPageTitleRight = new List<Parameters>();
        /// <summary>
        /// Only the array is created here; the three lists are null until InitializeRelaySignals
        /// runs.
        /// </summary>
        public static List<CheckBoxParameter>[] relaySignal = new List<CheckBoxParameter>[3];
        public static List<IpcParameter> ipc = new List<IpcParameter>();

        /// <summary>
        /// Sizes are fixed here: four per module slot and two for the arrows. ResetVisu keeps these
        /// lengths, so writers may index up to 3, or 1 for the arrows, at any time.
        /// </summary>
        public static string[] deviceInfoSymbolImage = new string[4];
        public static string[] storageSymbolImage = new string[4];
        public static string[] subStorageArrowSymbolImage = new string[2];
        public static string[] slaveDeviceName = new string[4];
        public static string[] slaveDeviceValues = new string[4];
        public static string[] slaveDeviceDetailsLabel = new string[4];
        public static string[] slaveDeviceDetailsValues = new string[4];


        /// <summary>
        /// Call this before anything reads relaySignal, or indexing its elements gives null.
        /// </summary>
        public static void InitializeRelaySignals()
        {
            for (int i = 0; i < 3; i++)
            {
                relaySignal[i] = new List<CheckBoxParameter>();
            }
        }

        public static void ResetVisu()
        {
            // Set first so that no parameter change is sent while the page lists are emptied and
            // rebuilt.
            protectParameterChanging = true;
            // The lists are emptied rather than replaced, so any code holding a reference to them
            // sees the same, now empty, list objects.
            parameterGeneralPageLeft.Clear();
            parameterGeneralPageTitleLeft.Clear();
            signalEvents.Clear();
            parameterGeneralPageTitleRight.Clear();
            ipc.Clear();

            // Array.Clear keeps each array's length and sets its entries to null, so later writes
            // by index stay within bounds.
            Array.Clear(deviceInfoSymbolImage, 0, deviceInfoSymbolImage.Length);
            Array.Clear(storageSymbolImage, 0, storageSymbolImage.Length);
            Array.Clear(subStorageArrowSymbolImage, 0, subStorageArrowSymbolImage.Length);
            Array.Clear(slaveDeviceName, 0, slaveDeviceName.Length);
            Array.Clear(slaveDeviceValues, 0, slaveDeviceValues.Length);
            Array.Clear(slaveDeviceDetailsLabel, 0, slaveDeviceDetailsLabel.Length);
            Array.Clear(slaveDeviceDetailsValues, 0, slaveDeviceDetailsValues.Length);
            // The switch arrays are declared further down, but their static initializers create
            // them before any static method of the class runs, so these calls do not see null.
            Array.Clear(switchName, 0, switchName.Length);
            Array.Clear(switchImage, 0, switchImage.Length);
            Array.Clear(switchText, 0, switchText.Length);

            newDeviceOnline = false;
            // This uin is the class's own uint, separate from ReceiveFromDevice.uin, which
            // ClearData resets independently.
            uin = 0;
            tx = 0;
            rx = 0;
            comPortError = 0;
            comPortName = string.Empty;
            deviceTemperaturLabel = string.Empty;
            footerDevicename = string.Empty;
            footerStatus1 = string.Empty;
            footerStatus2 = string.Empty;

            deviceSymbolImage = string.Empty;
            deviceStorageLabel = string.Empty;
            potiImage = string.Empty;

            ledAlarmName = string.Empty;
            ledChargerName = string.Empty;
            ledDcOkName = string.Empty;
            ledAlarmImage = string.Empty;
            ledChargerImage = string.Empty;
            ledDcOkImage = string.Empty;

            ledAlarmText = string.Empty;
            ledChargerText = string.Empty;
            ledDcOkText = string.Empty;

            deviceInfoTitel = string.Empty;
            masterDeviceDetailsLabel = string.Empty;
            masterDeviceDetailsValues = string.Empty;
            // Set to true here although the field starts false, so after a reset the storage label
            // is left aligned.
            moveLeft_deviceStorageLabel = true;

            // The count goes to zero and three flags turn off; ipcModeViaButtonClick,
            // maxBufferTimeEnable, pcFastStart and standby are not among them and keep their
            // values.
            signalRelaysCount = 0;
            ipcMode = false;
            ipcModeCanEnable = false;
            pcShutdown = false;

            // The value -1 marks that no relay holds the IPC signal or inverted logic.
            relaySignalIpcPos = -1;
            invertedLogicPos = -1;
            // A string here, distinct from the RxBuffer of the same name in ReceiveFromDevice.
            eventMessage = string.Empty;
            // Zero equals DEVICE_CAP_SLAVE, so after a reset the slave type reads as that code
            // until it is set again.
            slaveModulVersion = 0;
        }

        /// <summary>
        /// Full reset; currently this is only the display reset.
        /// </summary>
        public static void Reset()
        {
            ResetVisu();
        }

        /// <summary>
        /// Slave type codes compared against slaveModulVersion.
        /// </summary>
        public static short DEVICE_CAP_SLAVE = 0;
        public static short DEVICE_BAT_SLAVE = 1;
        public static short slaveModulVersion = 0;

        public static bool newDeviceOnline = false;
        public static bool refreshText_parameterPage = false;
        public static bool standby = false;
        /// <summary>
        /// Within this class only ResetVisu sets this, and it sets it to true, so it remains true
        /// after ResetVisu returns.
        /// </summary>
        public static bool protectParameterChanging = false;
        public static uint uin = 0;
        public static uint backToMainPageTimeout_inSec = 0;
        public static bool fwUpdate_isRunning = false;
        public static bool isPreparingFwUpdate = false;

        public static string flashFilePath = string.Empty;
        public static int fwUpdateStatus = 0;

        public static string fwUpdate_Text;
        public static string fwUpdate_Text2;
        /// <summary>
        /// Read by ReceiveFromDevice.ClearData, which skips all clearing while this is true.
        /// ResetVisu does not change it, so offline mode survives a display reset.
        /// </summary>
        public static bool offlineMode = false;
        public static int tx = 0;
        public static int rx = 0;
        public static int comPortError = 0;
        public static string comPortName = string.Empty;
        public static int upsDevicePos = 0;
        public static uint variantenValue = 0;
        public static string upsSelectedName = string.Empty;
        public static string deviceDetected = string.Empty;
        public static string deviceTemperaturLabel = string.Empty;
        public static string footerDevicename = string.Empty;
        public static string footerStatus1 = string.Empty;
        public static string footerStatus2 = string.Empty;
        public static string deviceSymbolImage = string.Empty;
        public static string deviceStorageLabel = string.Empty;
        public static string potiImage = string.Empty;

        public static string ledAlarmName = string.Empty;
        public static string ledChargerName = string.Empty;
        public static string ledDcOkName = string.Empty;
        public static string ledAlarmImage = string.Empty;
        public static string ledChargerImage = string.Empty;
        public static string ledDcOkImage = string.Empty;
        public static string ledAlarmText = string.Empty;
        public static string ledChargerText = string.Empty;
        public static string ledDcOkText = string.Empty;

        /// <summary>
        /// Three entries each. Array.Clear in ResetVisu sets them to null, not to an empty string
        /// like the scalar texts.
        /// </summary>
        public static string[] switchName = new string[3];
        public static string[] switchImage = new string[3];
        public static string[] switchText = new string[3];

        public static string deviceInfoTitel = string.Empty;
        public static string masterDeviceDetailsLabel = string.Empty;
        public static string masterDeviceDetailsValues = string.Empty;

        public static bool moveLeft_deviceStorageLabel = false;
        /// <summary>
        /// Not touched by ResetVisu, so after a reset this keeps its old value while
        /// moveLeft_deviceStorageLabel is forced to true.
        /// </summary>
        public static bool moveCenter_deviceStorageLabel = false;

        public static int signalRelaysCount = 0;
        public static bool ipcMode = false;
        public static bool ipcModeCanEnable = false;
        public static bool ipcModeViaButtonClick = false;
        public static bool maxBufferTimeEnable = false;
        public static bool pcShutdown = false;
        public static bool pcFastStart = false;

        /// <summary>
        /// Starts at -1, the same value ResetVisu restores, so a freshly loaded class and a reset
        /// one agree.
        /// </summary>
        public static int relaySignalIpcPos = -1;
        public static int invertedLogicPos = -1;

        public static string eventMessage = string.Empty;
    }
}
