/*
 * Describes a BAT_UPS_Base device variant with its own value ranges. It adds combobox rows for
 * charge current, deep-discharge protection and buffer threshold, and a slider row for
 * end-of-charge voltage. Its advanced section adds a 12V-mode checkbox tied to a control-message
 * bit, followed by three base rows. Every row takes its number from the shared left row counter,
 * so the order of the Init calls sets the layout. The overrides also provide tooltip texts with
 * 10s timings and fixed overload labels.
 */
using System.Collections.Generic;
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    class PC_0524_400_0_12V : BAT_UPS_Base
    {
        /// <summary>
        /// Rebuilds the static backup list as one device-0 entry filled from VisuBuffer.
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

        public PC_0524_400_0_12V()
        {
            // The folder segment is PC_0524_400_0, without the _12V suffix used in the class name.
            devicePath = Path.Combine("company", Config.companyName, "device\\PC_0524_400_0");
            InitDevice();
        }
        /// <summary>
        /// Readiness depends only on the absence of an input-voltage error.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            return !eventMessage.InputVoltageError;
        }

        /// <summary>
        /// Four cases on the two boost flags. The power-boost timing here is 10s, and neither boost
        /// gives ∞.
        /// </summary>
        protected override string OverloadToolTipsText()
        {
            if (controlMessage.enable_topBoostMode)
            {
                if (controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 50ms \nt2 = 10s";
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
                    return "t1 = 10s";
                }
                else
                {
                    return "∞";
                }
            }
        }
        /// <summary>
        /// Fuse mode gives one t1 text. Hiccup mode adds t2 = 20s. For example, both boosts in
        /// hiccup mode give "t1 = 10s + 50ms \nt2 = 20s".
        /// </summary>
        protected override string RestartToolTipsText()
        {
            if (controlMessage.fuseMode)
            {
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 10s + 50ms";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                    return "t1 = 50ms";
                }
                else { return "t1 = 10s"; }
            }
            else
            {
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 10s + 50ms \nt2 = 20s";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                    return "t1 = 50ms \nt2 = 20s";
                }
                else { return "t1 = 10s \nt2 = 20s"; }
            }
        }


        /// <summary>
        /// Each label is the active language's prefix plus a fixed current value.
        /// </summary>
        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 100 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 60 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 40 A"; }


        /// <summary>
        /// Adds a checkbox row that reads and writes the operationMode12VoltBit of the control
        /// message through the shared checkbox delegates. The empty list is passed as limitValues.
        /// </summary>
        private void Init12VSettings()
        {
            List<string> value = new List<string>();
            ////12V Mode            
            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = OprationMode_12V_Label,
                eventNm = (int)ControlMessageBits.operationMode12VoltBit,
                limitType = "checkbox",
                limitValues = value,
                SetParameterFunction = SetCheckBox_controlMessage,
                GetParameterFunction = GetCheckBox_controlMessage
            });
        }
        protected override void InitChargeCurrent()
        {
            List<string> value = new List<string>();
            // Decimal steps of 0.2 are exact, so 3.2A is the last entry.
            for (decimal i = 0.2M; i <= 3.2M; i += 0.2M)
            {
                value.Add(i.ToString("F1") + "A");
            }

            // This row takes the next left row number. Its 16 labels run from 0.2A to 3.2A.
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

        protected override void InitDeepDischargeProtection()
        {
            List<string> value = new List<string>();
            // The double counter starts at 9 and rises by 0.1. F1 rounds each accumulated value to
            // one decimal for the label.
            for (double i = 9; i <= 10.1; i += 0.1)
            {
                value.Add(i.ToString("F1") + "V");
            }

            rowNmLeft += 1;

            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = DeepDischargeProtectionLabel,
                limitType = "combobox",
                limitValues = value,
                SetParameterFunction = TxPrepare.SetDeepDischargeProtection,
                GetParameterFunction = GetDeepDischargeProtection
            });
        }

        protected override void InitBufferModeThresholdVoltage()
        {
            List<string> value = new List<string>();

            // The labels run from 10.5V upward in 0.1 V steps, with F1 hiding the binary drift of
            // the double counter.
            for (double i = 10.5; i <= 13; i += 0.1)
            {
                value.Add(i.ToString("F1") + "V");
            }

            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = BufferModeThresholdVoltageLabel,
                limitType = "combobox",
                limitValues = value,
                SetParameterFunction = TxPrepare.SetBufferModeThresholdVoltage,
                GetParameterFunction = RxToVisuAllocation.GetBufferModeThresholdVoltage
            });
        }

        /// <summary>
        /// Builds the end-of-charge slider, whose values are numbers rather than strings.
        /// </summary>
        protected override void InitEndOfChargeVoltageLimit()
        {
            List<double> value = new List<double>();
            // The decimal counter keeps every step exact, giving 19 values from 13.0 to 14.8
            // before each is converted to double.
            for (decimal i = 13.0M; i <= 14.8M; i += 0.1M)
            {
                value.Add((double)i);
            }
            // Together with the next increment, this leaves one row number unused before the
            // slider row.
            rowNmLeft += 1;

            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                limitType = "slider",
                limitDoubleValues = value,
                sliderTextValue = SliderTextValueLabel,
                sliderTextLeft = SliderTextLeftLabel,
                sliderTextRight = SliderTextRightLabel,
                SetParameterFunction = TxPrepare.SetMaxChargeVoltage,
                GetParameterFunction = GetMaxChargeVoltage
            });
            // Advancing once more means the next row added after the slider skips one more row
            // number.
            rowNmLeft += 1;
        }
        /// <summary>
        /// A heading row comes first, then four rows, each taking the next row number, so the
        /// calls' order is the order on screen.
        /// </summary>
        protected override void AdvancedSettings()
        {
            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetMainAdvancedSettingsLabel
            });

            // The device-specific 12V checkbox comes first in the advanced section, ahead of the
            // three base rows.
            Init12VSettings();
            InitExlusiveCharging();
            InitMaxBufferTimeVDE();
            InitAutoChargerControl();
        }
    }
}
