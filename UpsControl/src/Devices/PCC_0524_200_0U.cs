/*
 * Describes a BAT_UPS_Base device variant that differs from its sibling only in the folder name
 * and the overload labels: 50 A top boost, 30 A power boost and 22 A over-current. The constructor
 * sets devicePath before calling InitDevice. The overrides provide a single backup entry, a
 * firmware-update check based on the input-voltage error flag, and a charge-current combobox row.
 */
using System.Collections.Generic;
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    class PCC_0524_200_0U : BAT_UPS_Base
    {
        /// <summary>
        /// The static backup list is rebuilt from scratch, so it ends with exactly one entry for
        /// device 0, filled from the current VisuBuffer selection.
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

        public PCC_0524_200_0U()
        {
            // The separator Path.Combine inserts goes between the segments, while the final
            // segment keeps its literal backslash.
            devicePath = Path.Combine("company", Config.companyName, "device\\PCC_0524_200_0U");
            InitDevice();
        }

        /// <summary>
        /// Firmware update is allowed whenever eventMessage reports no input-voltage error.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            return !eventMessage.InputVoltageError;
        }

        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 50 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 30 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 22 A"; }

        protected override void InitChargeCurrent()
        {
            List<string> value = new List<string>();
            // Decimal steps of 0.2 are exact, so 3.2A is the last entry; F1 keeps labels at one
            // decimal.
            for (decimal i = 0.2M; i <= 3.2M; i += 0.2M)
            {
                value.Add(i.ToString("F1") + "A");
            }

            // Incrementing first gives this row a number one past the previous left-page row. The
            // 16 string labels become its combobox choices, and three delegates connect it to
            // transmit, stored value and measured value.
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
