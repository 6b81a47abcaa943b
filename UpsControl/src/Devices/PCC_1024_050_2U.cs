/*
 * Describes a BAT_UPS_Base device variant with a reduced parameter set and its own overload
 * display. InitChargeCurrent and InitBufferModeThresholdVoltage each add a combobox row.
 * AdvancedSettings adds a title row and then two base rows, and every step advances the shared
 * left row counter. ControlDecoder stores a received control word, then sets the five overload
 * checkboxes and two overload images in VisuBuffer, and copies the auto-charger flag into a static
 * field of BAT_UPS_Base.
 */
using System.Collections.Generic;
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;


namespace UpsControl.Devices
{
    class PCC_1024_050_2U : BAT_UPS_Base
    {
        /// <summary>
        /// Rebuilds the static backup list as a single device-0 entry that holds the selected name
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

        public PCC_1024_050_2U()
        {
            // The last segment keeps its own backslash, and Path.Combine adds separators only
            // between segments.
            devicePath = Path.Combine("company", Config.companyName, "device\\PCC_1024_050_2U");
            InitDevice();
        }

        /// <summary>
        /// Only the input-voltage error flag decides readiness for a firmware update.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            return !eventMessage.InputVoltageError;
        }

        /// <summary>
        /// The top boost label text is left empty.
        /// </summary>
        protected override string SetTopBoostLabel() { return ""; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 7.5 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 5.5 A"; }

        protected override void InitChargeCurrent()
        {
            List<string> value = new List<string>();
            // The double counter picks up binary rounding as it goes, and F1 formatting hides it.
            // The tenth value is about 1.9999999999999998, which still passes the <= 2.0 test and
            // prints as 2.0A, so the list holds 0.2A to 2.0A.
            for (double i = 0.2; i <= 2.0; i += 0.2)
            {
                value.Add(i.ToString("F1") + "A");
            }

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

        protected override void InitBufferModeThresholdVoltage()
        {
            List<string> value = new List<string>();

            // Steps of 0.5 are exact in double, so the labels are exactly 21.0V, 21.5V and 22.0V.
            for (double i = 21; i <= 22; i += 0.5)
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
        /// The title row is numbered first. The two Init calls that follow each take later row
        /// numbers, so the call order sets the order on screen.
        /// </summary>
        protected override void AdvancedSettings()
        {
            rowNmLeft += 1;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetMainAdvancedSettingsLabel
            });

            InitMaxBufferTimeVDE();
            InitAutoChargerControl();
        }

        /// <summary>
        /// Maps the control word onto the overload widgets. Checkbox 0 is always cleared and
        /// hidden. Checkboxes 1 and 2 are shown but disabled. Checkboxes 3 and 4 can be edited and
        /// are always opposite to each other. Image 0 follows the boost state and image 1 follows
        /// the fuse state.
        /// </summary>
        protected override void ControlDecoder(uint val)
        {
            // The guard skips the work only while a list is empty. The code below reads checkbox
            // indices 0 to 4 and image indices 0 and 1.
            if (VisuBuffer.overloadCheckBox.Count < 1 || VisuBuffer.overloadImage.Count < 1)
            {
                return;
            }

            // The raw value is stored before any controlMessage flag is read below.
            controlMessage.controlValue = val;

            // In offline mode the can-enable status is forced true. Otherwise it keeps the value
            // it already had.
            if (VisuBuffer.offlineMode)
            {
                statusMessage.topBoostPowerBoost_canEnable = true;
            }

            // Top boost is cleared whatever the received value is, so checkbox 0 always ends
            // unchecked.
            controlMessage.enable_topBoostMode = false;

            VisuBuffer.overloadImage[0].image = null;
            VisuBuffer.overloadImage[1].image = null;

            VisuBuffer.overloadCheckBox[0].isChecked = controlMessage.enable_topBoostMode;
            VisuBuffer.overloadCheckBox[0].isEnabled = statusMessage.topBoostPowerBoost_canEnable;
            VisuBuffer.overloadCheckBox[0].visibility = false;

            VisuBuffer.overloadCheckBox[1].isChecked = controlMessage.enable_powerBoostMode;
            VisuBuffer.overloadCheckBox[1].isEnabled = false;
            VisuBuffer.overloadCheckBox[1].visibility = true;

            // Checkbox 2 is fixed as checked and cannot be changed.
            VisuBuffer.overloadCheckBox[2].isChecked = true;
            VisuBuffer.overloadCheckBox[2].isEnabled = false;
            VisuBuffer.overloadCheckBox[2].visibility = true;

            // Checkboxes 3 and 4 show fuseMode and its negation, so exactly one of the two is
            // checked.
            VisuBuffer.overloadCheckBox[3].isChecked = controlMessage.fuseMode;
            VisuBuffer.overloadCheckBox[3].isEnabled = true;
            VisuBuffer.overloadCheckBox[3].visibility = true;

            VisuBuffer.overloadCheckBox[4].isChecked = !controlMessage.fuseMode;
            VisuBuffer.overloadCheckBox[4].isEnabled = true;
            VisuBuffer.overloadCheckBox[4].visibility = true;

            // With top boost cleared above, image 0 follows checkbox 1: the power-boost picture
            // when it is checked, otherwise the over-current picture.
            if (VisuBuffer.overloadCheckBox[0].isChecked)
            {
                if (VisuBuffer.overloadCheckBox[1].isChecked)
                {
                    VisuBuffer.overloadImage[0].image = BAT_UPS_Base.overloadImage.topPowerBoost;
                }
                else
                {
                    VisuBuffer.overloadImage[0].image = BAT_UPS_Base.overloadImage.topBoost;
                }
            }
            else
            {
                if (VisuBuffer.overloadCheckBox[1].isChecked)
                {
                    VisuBuffer.overloadImage[0].image = BAT_UPS_Base.overloadImage.powerBoost;
                }
                else
                {
                    VisuBuffer.overloadImage[0].image = BAT_UPS_Base.overloadImage.overCurrent;
                }

            }

            // Image 1 shows the fuse picture when fuse mode is on and the hiccup picture when it
            // is off.
            if (VisuBuffer.overloadCheckBox[3].isChecked)
            {
                VisuBuffer.overloadImage[1].image = BAT_UPS_Base.overloadImage.fuseMode;
            }
            else
            {
                VisuBuffer.overloadImage[1].image = BAT_UPS_Base.overloadImage.hiccupMode;
            }
        
            // The flag is written to a static field, so the value is shared by every BAT_UPS_Base
            // instance.
            BAT_UPS_Base.autoChargerControl = controlMessage.autoChargerControl;
        }
    }
}
