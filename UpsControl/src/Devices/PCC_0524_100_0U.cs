/*
 * Describes one device variant derived from BAT_UPS_Base by overriding its hooks. The constructor
 * sets the device folder and then calls InitDevice. The overrides give the backup list a single
 * entry, make firmware-update readiness depend only on the input-voltage error flag, fix the
 * overload label texts at 25 A, 15 A and 11 A, and add a charge-current combobox row to the left
 * general page.
 */
using System.Collections.Generic;
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    class PCC_0524_100_0U : BAT_UPS_Base
    {
        /// <summary>
        /// Empties the static backup list and adds one entry for device 0. The entry takes the
        /// selected device name and variant value from VisuBuffer as they stand when this runs.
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

        public PCC_0524_100_0U()
        {
            // Path.Combine puts the platform separator between the three segments, but the last
            // segment already contains its own backslash.
            devicePath = Path.Combine("company", Config.companyName, "device\\PCC_0524_100_0U");
            InitDevice();
        }

        /// <summary>
        /// Readiness depends on nothing except the absence of an input-voltage error.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            return !eventMessage.InputVoltageError;
        }

        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 25 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 15 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 11 A"; }

        protected override void InitChargeCurrent()
        {
            List<string> value = new List<string>();
            // Decimal steps of 0.2 are exact, so 3.2A is the last entry.
            for (decimal i = 0.2M; i <= 3.2M; i += 0.2M)
            {
                value.Add(i.ToString("F1") + "A");
            }

            // The row number is incremented before use, so this combobox takes the next free left
            // row after any earlier Init step. Its list holds 16 labels, from 0.2A to 3.2A.
            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = ChargeCurrentSettingsLabel,
                limitType = "combobox",
                limitValues = value,
                SetParameterFunction = TxPrepare.SetChargeCurrentSettings,
                GetParameterFunction = GetChargeCurrentSettings,
                GetActualValueFunction = RxToVisuAllocation.GetChargeCurrentValue
            });
        }
    }
}
