using System.Collections;
using UpsControl.Devices;
using UpsControl.FwUpdate;
using UpsControl.Services;

namespace UpsControl
{
    /// <summary>
    /// Table of the known UPS models and their sub-modules, and the device of the footer's
    /// selection: created on a change, updated every tick, and brought to a firmware update.
    /// </summary>
    public class Block_UpsDevices
    {
        /// <summary>
        /// Offsets from the id that starts a record; they also select the info field.
        /// </summary>
        public const int DEVICE_NAME = 1;
        public const int DEVICE_INPOWER = 2;
        public const int DEVICE_OUTPOWER = 3;
        public const int DEVICE_AMB_TEMP = 4;
        public const int DEVICE_ENERGY = 5;
        private const int RECORD_SIZE = 6;

        public static string noDeviceString = "No device";

        /// <summary>
        /// Flat records: id (int, the value DEVICE_ID reports), name, input, output, ambient
        /// temperature, energy. Record 0 is "no device"; the footer lists the records in this order.
        /// </summary>
        public static ArrayList Liste = new ArrayList
        {
            0, noDeviceString,     "", "", "", "",
            1, "PC-0424-017-0",     "", "", "", "",
            2, "PC-0424-050-0",     "", "", "", "",
            3, "PC-0524-400-0",     "", "", "", "",
            4, "PC-0524-400-0-12V", "", "", "", "",
            5, "PCC-0524-100-0U",   "", "", "", "",
            6, "PCC-0524-200-0U",   "", "", "", "",
            7, "PCC-1024-050-2U",   "", "", "", "",
            8, "PCC-1024-100-2U",   "", "", "", "",
        };

        /// <summary>
        /// Sub-modules in the same layout; INPOWER/OUTPOWER are shown as max. storage voltage and
        /// max. charge current.
        /// </summary>
        private static readonly ArrayList subDeviceListe = new ArrayList
        {
            101, "Battery module",   "", "", "", "",
            102, "Capacitor module", "", "", "", "",
        };

        public Storage storage = new Storage();

        private UpsDevice device = null;
        private int devicePos = 0;
        /// <summary>
        /// Made at the first update only, because its constructor loads the native flasher.
        /// </summary>
        private Stm32Flasher flasher = null;

        public static string GetDeviceInfo(uint deviceId, int infoPos)
        {
            return GetInfo(Liste, deviceId, infoPos);
        }

        public static string GetSubDeviceInfo(uint deviceId, int infoPos)
        {
            return GetInfo(subDeviceListe, deviceId, infoPos);
        }

        private static string GetInfo(ArrayList liste, uint deviceId, int infoPos)
        {
            for (int i = 0; i < liste.Count; i += RECORD_SIZE)
            {
                if ((int)liste[i] == deviceId)
                {
                    return (string)liste[i + infoPos];
                }
            }
            return string.Empty;
        }

        private static UpsDevice CreateDevice(uint deviceId)
        {
            switch (deviceId)
            {
                case 1: return new PC_0424_017_0();
                case 2: return new PC_0424_050_0();
                case 3: return new PC_0524_400_0();
                case 4: return new PC_0524_400_0_12V();
                case 5: return new PCC_0524_100_0U();
                case 6: return new PCC_0524_200_0U();
                case 7: return new PCC_1024_050_2U();
                case 8: return new PCC_1024_100_2U();
                default: return null;
            }
        }

        public void UpdateValues()
        {
            if (VisuBuffer.upsDevicePos != devicePos)
            {
                devicePos = VisuBuffer.upsDevicePos;
                device = null;

                // ResetVisu also clears the saved PC shutdown options.
                bool pcShutdown = VisuBuffer.pcShutdown;
                bool pcFastStart = VisuBuffer.pcFastStart;
                VisuBuffer.ResetVisu();
                VisuBuffer.pcShutdown = pcShutdown;
                VisuBuffer.pcFastStart = pcFastStart;

                // The device's InitBackupBuffer stores this id with the name in ToBackup[0].
                VisuBuffer.variantenValue = (uint)(int)Liste[devicePos * RECORD_SIZE];
                device = CreateDevice(VisuBuffer.variantenValue);
                VisuBuffer.newDeviceOnline = true;
            }

            if (device is BAT_UPS_Base batDevice)
            {
                batDevice.UpdateValues();
            }
            else if (device is CAP_UPS_Base capDevice)
            {
                capDevice.UpdateValues();
            }
            else
            {
                // ResetVisu left the image arrays null; the device classes clear them every tick.
                CommonUpsClass.ClearPreviousValues();
            }

            // Set by WindowDeviceStatus.FwUpdate; the device decides when it can be flashed.
            if (VisuBuffer.isPreparingFwUpdate && device != null &&
                (device is BAT_UPS_Base bat ? bat.ReadyForFwUpdate() : ((CAP_UPS_Base)device).ReadyForFwUpdate()))
            {
                VisuBuffer.isPreparingFwUpdate = false;
                flasher ??= new Stm32Flasher();
                flasher.Run_fwUpdate(VisuBuffer.flashFilePath);
            }
        }
    }
}
