/*
 * Describes a CAP_UPS_Base device variant with fixed overload labels of 33 A, 28 A and 22 A. It
 * also produces overload and restart tooltip texts from the boost and fuse flags in
 * controlMessage. Firmware-update readiness depends only on the input-voltage error flag, and the
 * constructor sets the device folder before calling InitDevice.
 */
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    class PC_0424_050_0 : CAP_UPS_Base
    {
        /// <summary>
        /// After this runs the static backup list holds one device-0 entry with the selected name
        /// and variant value.
        /// </summary>
        protected override void InitBackupBuffer()
        {
            Parameters.ToBackup.Clear();
            Parameters.ToBackup.Add(new UpsParametersBackup
            {
                newCmd = VisuBuffer.upsSelectedName,
                newValue = VisuBuffer.variantenValue,
                deviceNum = 0
            });
        }

        public PC_0424_050_0()
        {
            // Path.Combine separates the segments, but the final segment keeps its embedded
            // backslash.
            devicePath = Path.Combine("company", Config.companyName, "device\\PC_0424_050_0");
            InitDevice();
        }

        /// <summary>
        /// No charger shutdown step is involved; only the input-voltage error flag is checked.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            return !eventMessage.InputVoltageError;
        }

        /// <summary>
        /// Four outcomes: both boosts give "t1 = 50ms \nt2 = 5s", top boost only gives 50ms, power
        /// boost only gives 5s, and neither gives ∞.
        /// </summary>
        protected override string OverloadToolTipsText()
        {
            if (controlMessage.enable_topBoostMode)
            {
                if (controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 50ms \nt2 = 5s";
                }
                else
                {
                    return "t1 = 50ms";
                }
            }
            else
            {
                if (controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s";
                }
                else
                {
                    return "∞";
                }
            }
        }

        /// <summary>
        /// In fuse mode a single t1 text is returned. Otherwise t2 = 20s is added. When top boost
        /// is off, the result is the 5s form whether power boost is on or not.
        /// </summary>
        protected override string RestartToolTipsText()
        {
            if (controlMessage.fuseMode)
            {
                // & evaluates both operands, and for bools its result matches &&.
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s + 50ms";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                    return "t1 = 50ms";
                }
                else { return "t1 = 5s"; }
            }
            else
            {
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s + 50ms \nt2 = 20s";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                    return "t1 = 50ms \nt2 = 20s";
                }
                else { return "t1 = 5s \nt2 = 20s"; }
            }
        }

        /// <summary>
        /// The labels combine the localized prefix with fixed current values.
        /// </summary>
        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 33 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 28 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 22 A"; }
    }
}
