/*
 * Defines a battery UPS model on top of BAT_UPS_Base. The constructor points devicePath at this
 * model's folder and then runs InitDevice. The overrides supply the backup entry, the overload and
 * restart tooltip texts, the fixed current labels, a charge current combobox and the advanced
 * settings rows. Tooltip texts are picked from the top boost, power boost and fuse mode flags in
 * controlMessage. Rows on the left general page are numbered by the shared rowNmLeft counter,
 * which each Init method here raises before adding its row, so call order decides the layout.
 */
using System.Collections.Generic;
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    /// <summary>
    /// Battery UPS model with 10 s power boost stages, a 12 V mode checkbox and exclusive charging.
    /// </summary>
    class PC_0524_400_0 : BAT_UPS_Base
    {
        protected override void InitBackupBuffer()
        {
            // Cleared first so the list ends with exactly one entry: the selected model name and
            // variant for device 0.
            Parameters.ToBackup.Clear();
            Parameters.ToBackup.Add(new UpsParametersBackup
            {
                newCmd = VisuBuffer.upsSelectedName,
                newValue = VisuBuffer.variantenValue,
                deviceNum = 0
            });
        }

        public PC_0524_400_0()
        {
            // devicePath must be set before InitDevice reads it.
            devicePath = Path.Combine("company", Config.companyName, "device\\PC_0524_400_0");
            InitDevice();
        }
        public override bool ReadyForFwUpdate()
        {
            // Ready only while no input voltage error is reported; no charger shutdown or wait
            // comes first.
            return !eventMessage.InputVoltageError;
        }

        /// <summary>
        /// Power boost lasts 10 s on this model; the other stage times match the capacitor models.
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
                    // With neither boost enabled there is no time limit, so the text is the
                    // infinity sign.
                    return "∞";
                }
            }
        }

        /// <summary>
        /// In fuse mode only t1 is shown; in hiccup mode, when fuseMode is false, t2 = 20s is
        /// added. t1 sums the enabled stages: both boosts give 10s + 50ms, top boost alone gives
        /// 50ms, and every other case, including no boost, gives 10s.
        /// </summary>
        protected override string RestartToolTipsText()
        {
            if (controlMessage.fuseMode)
            {
                // The non-short-circuit & always evaluates both flags; on plain bools the result
                // is the same as &&.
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
        /// The amperes are fixed text appended to the localized label and are not read from the
        /// device.
        /// </summary>
        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 100 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 60 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 40 A"; }

        /// <summary>
        /// Adds the 12 V mode checkbox; its value list stays empty because a checkbox needs none.
        /// </summary>
        private void Init12VSettings()
        {
            List<string> value = new List<string>();
            ////12V Mode            
            rowNmLeft += 1;
            // eventNm 15 selects which controlMessage flag the checkbox getter and setter act on.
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

            // Decimal steps of 0.2 are exact, so 5.2A is the last entry.
            for (decimal i = 0.2M; i <= 5.2M; i += 0.2M)
            {
                // F1 keeps one decimal, e.g. 0.2 becomes "0.2A"; the list holds 26 entries from
                // 0.2A to 5.2A.
                value.Add(i.ToString("F1") + "A");
            }

            // rowNmLeft is raised before the Add so this row takes the next free row number.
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
        /// <summary>
        /// Order sets the row numbers: title, then 12 V, exclusive charging, buffer time and auto
        /// charger.
        /// </summary>
        protected override void AdvancedSettings()
        {
            // The title row takes the next row number, and the settings added after it follow
            // below.
            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetMainAdvancedSettingsLabel
            });

            // Each of these calls raises rowNmLeft for its own row, so reordering them changes the
            // display order.
            Init12VSettings();
            InitExlusiveCharging();
            InitMaxBufferTimeVDE();
            InitAutoChargerControl();
        }
    }
}
