/*
 * Turns the raw event, status, control, poti and relay words read from a battery UPS into display
 * state: LED images, blink rates and texts, relay and signal checkboxes, overload options,
 * buffer-time and charge parameters, and device and storage images. InitDevice runs at setup. It
 * clears the shared VisuBuffer lists, and InitMaster and InitSlaves then append parameter rows,
 * signal rows, overload checkboxes and image paths, numbering rows through the static counters
 * rowNmLeft and rowNmRight. UpdateValues is the periodic refresh. It derives charge, discharge and
 * module-count values from ReceiveFromDevice, runs the three LED managers, then the status,
 * control, relay, poti and event decoders, and finally picks device and storage images. The
 * decoders keep the words in bit-field structs and static flags, which the checkbox, combobox and
 * slider getters read later. Setter delegates on the rows either send through TxPrepare or write
 * ReceiveFromDevice.controlMessage directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using UpsControl.Communication;
using UpsControl.Communication.BlockLink;

namespace UpsControl.Devices
{
    /// <summary>
    /// Derived classes must supply ReadyForFwUpdate and InitBackupBuffer, and they may override any
    /// virtual step. Most state here is static, so it is shared by every instance of every derived
    /// class. Only the three message structs are per instance.
    /// </summary>
    internal abstract class BAT_UPS_Base : UpsDevice
    {
        /// <summary>
        /// Text value compared with ReceiveFromDevice.maxBufferTime.textVal to decide whether the
        /// VDE checkbox shows as checked. SetCheckBox_controlMessage sends this same text through
        /// TxPrepare.SetMaxBufferTime when that box is checked.
        /// </summary>
        protected const string vdeBufferTimeValue = "480";

        /// <summary>
        /// InitDevice sets this to 14. Init_Signals then builds eventsCount + 1 rows (0 to 14), and
        /// SignalRelayDecoder copies event bits 0 to eventsCount - 1 into rows 1 to eventsCount.
        /// </summary>
        protected static uint eventsCount = 0;
        /// <summary>
        /// Noise floors in the device's raw integer units. The current floor is compared with
        /// iCharger and iout, and the voltage floor with uCharger. Values at or below the floor
        /// count as zero.
        /// </summary>
        protected static uint minNoiseCurrent = 0;
        protected static uint minNoiseVoltage = 0;
        /// <summary>
        /// Both flags are recomputed at the start of each UpdateValues. dischargeActiv can only be
        /// true when chargeActiv is false.
        /// </summary>
        protected static bool chargeActiv = false;
        protected static bool dischargeActiv = false;
        /// <summary>
        /// Set by EventMessageDecoder and forced true while a firmware update runs. UpdateValues
        /// copies it to VisuBuffer.standby before the decoders run, so the copied value is the one
        /// from the previous cycle.
        /// </summary>
        protected static bool standby = false;
        /// <summary>
        /// Running row numbers for the left parameter page and the right signal page. Each Init
        /// method increments its counter before adding a row, so the order of the calls decides
        /// where each row appears.
        /// </summary>
        protected static int rowNmLeft = 0;
        protected static int rowNmRight = 0;
        /// <summary>
        /// Bit-field views over the latest words. eventMessage is set in EventMessageDecoder,
        /// statusMessage in StatusDecoder and controlMessage in ControlDecoder. The LED managers
        /// read them before those decoders run, so they see the previous cycle's words.
        /// </summary>
        protected EventMessage eventMessage = new EventMessage { eventValue = 0 };
        protected StatusMessage statusMessage = new StatusMessage { statusValue = 0 };
        protected ControlMessage controlMessage = new ControlMessage { controlValue = 0 };
        /// <summary>
        /// Image paths and bitmaps filled by the Init*Images methods. UpdateValues and
        /// ControlDecoder read them to pick the device, storage and overload pictures.
        /// </summary>
        protected static BAT_UPS_Base.StatusImages statusImage;
        protected static BAT_UPS_Base.StorageImages storageImage;
        protected static BAT_UPS_Base.OverloadImages overloadImage;
        /// <summary>
        /// Modes derived from the poti position in PotiDecoder: position 1 sets rcMode, 2 sets
        /// customBufferTimeMode and 10 sets infiniteBufferTimeMode. Exactly one of them can be
        /// true, or none.
        /// </summary>
        protected static bool rcMode = false;
        protected static bool customBufferTimeMode = false;
        protected static bool infiniteBufferTimeMode = false;
        /// <summary>
        /// Copies of control-word bits taken at the end of ControlDecoder. The checkbox getter, the
        /// charge-current combobox, the charge-voltage slider and its label read them later.
        /// </summary>
        protected static bool autoChargerControl = false;
        protected static bool operationMode12Vol = false;
        protected static bool onlyChargerMode = false;
        /// <summary>
        /// Subfolder placed between Config.imagesPath and the image folder names. Path.Combine
        /// skips an empty segment, so the empty default leaves the paths directly under imagesPath.
        /// </summary>
        protected static string devicePath = string.Empty;
        /// <summary>
        /// Holds ten poti image paths in the order set by InitPotiImages. PotiDecoder indexes it
        /// with the poti position minus one.
        /// </summary>
        protected static readonly List<string> potiImages = new List<string>();
        /// <summary>
        /// Storage module count as adjusted in UpdateValues. After that adjustment it is always 0
        /// or 1.
        /// </summary>
        protected static uint numberOfSubModules = 0;
        /// <summary>
        /// Last charge-current value applied to the combobox. GetChargeCurrentSettings moves the
        /// selection only when the device value differs from this one.
        /// </summary>
        private static uint chargeCurrentSettings = 0;



        #region INIT DEVICE

        public abstract bool ReadyForFwUpdate();

        /// <summary>
        /// Called first in InitDevice, before any VisuBuffer list is cleared or refilled.
        /// </summary>
        protected abstract void InitBackupBuffer();

        /// <summary>
        /// Sets up one device in a fixed order. It resets the visual buffers and counters, sizes
        /// the relay lists, rebuilds the block-link list, and only then runs InitMaster and
        /// InitSlaves. InitMaster and InitSlaves append to the cleared lists and rely on the row
        /// counters and signalRelaysCount set here.
        /// </summary>
        protected virtual void InitDevice()
        {
            //-----------------------------------------------------
            //--- Basis Setup ---------------------------------
            //-----------------------------------------------------
            InitBackupBuffer();
            // IPC mode starts off and cannot be enabled. PotiDecoder turns both flags on when the
            // poti reads 1.
            VisuBuffer.ipcMode = false;
            VisuBuffer.ipcModeCanEnable = false;
            VisuBuffer.ipcModeViaButtonClick = false;
            // Parameter edits start blocked. UpdateValues recomputes this flag every cycle from
            // the two IPC shutdown bits.
            VisuBuffer.protectParameterChanging = true;

            //-----------------------------------------------------
            //--- PAGE 2 -> shows the parameter to change
            //-----------------------------------------------------
            VisuBuffer.parameterGeneralPageLeft.Clear();
            VisuBuffer.parameterGeneralPageTitleLeft.Clear();


            //-----------------------------------------------------
            //--- PAGE 2 -> shows the parameter monitoring
            //-----------------------------------------------------
            VisuBuffer.signalEvents.Clear();
            // The right-page title, overload and info lists must be empty here because
            // Init_Signals and Init_OverloadBehavior only ever add to them. ControlDecoder and
            // SetDeviceControlOverload address the overload entries by fixed index.
            VisuBuffer.parameterGeneralPageTitleRight.Clear();
            VisuBuffer.overloadCheckBox.Clear();
            VisuBuffer.overloadImage.Clear();
            VisuBuffer.overloadInfoImage.Clear();

            VisuBuffer.parameterGeneralPageTitleRight.Clear();


            // Both counters restart at zero so that a repeated InitDevice numbers the rows from
            // the top again instead of continuing after the previous layout.
            rowNmLeft = 0;
            rowNmRight = 0;

            //-----------------------------------------------------
            //--- EventMessage
            //-----------------------------------------------------
			eventsCount = 14;

			//-----------------------------------------------------
			//--- Relay Visu and nmb. of Event Messages
			//-----------------------------------------------------
			VisuBuffer.signalRelaysCount = 3; // Anzahl der Relays im Gerät zum lesen
			// Array.Resize creates the array when it is null and keeps the existing lists up to
			// the new length, so the loop below only has to create missing lists or clear reused
			// ones.
			Array.Resize(ref VisuBuffer.relaySignal, VisuBuffer.signalRelaysCount);
			for (int i = 0; i < VisuBuffer.signalRelaysCount; i++)
			{
                // A list kept from an earlier init is cleared rather than replaced, so any view
                // already bound to it keeps the same list object.
                if (VisuBuffer.relaySignal[i] == null)
                    VisuBuffer.relaySignal[i] = new List<CheckBoxParameter>();
                else
                    VisuBuffer.relaySignal[i].Clear();
            }

			//-----------------------------------------------------
			//--- StatusMessage
			//-----------------------------------------------------
            minNoiseCurrent = 10;
            // With these floors, for example, an iCharger of 10 does not count as charging but 11
            // does, and a uCharger of 100 adds no voltage line in develop mode.
            minNoiseVoltage = 100;

			//-----------------------------------------------------
            //--- Blocklink
            //-----------------------------------------------------
            BlocklinkIndex.deviceBlockLinkList.Clear();
			// The device list is rebuilt from the common list on every init. The removals that
			// follow therefore work on a fresh copy each time.
			BlocklinkIndex.deviceBlockLinkList.AddRange(BlocklinkIndex.commonBlockLinkList);
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("ELAPSED_BUFFER_TIME");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("MIN_BUFFER_TIME");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("MAX_LIFE_TIME");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("REMAINING_COOL_DOWN_TIME");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("CURRENT_LIMIT_STARTUP");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("CELL_VOLTAGE_1");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("CELL_VOLTAGE_2");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("CURRENT_LIMIT_BUFFER_MODE");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("STATE_OF_CHARGE");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("MAX_STORAGE_VOLTAGE");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("STATE_OF_CHARGE_MONITOR_LEVEL_1");
			BlocklinkIndex.Remove_fromDeviceBlockLinkList("STATE_OF_CHARGE_MONITOR_LEVEL_2");


			//-----------------------------------------------------
			//--- Init Devices SubModule
			//-----------------------------------------------------
			VisuBuffer.deviceSymbolImage = string.Empty;
			// The master parts come first so that their left-page rows get the lower row numbers.
			// InitSlaves then appends the storage-management section after them.
			InitMaster();

			// The slave module version is set before InitSlaves runs.
			VisuBuffer.slaveModulVersion = VisuBuffer.DEVICE_BAT_SLAVE;
			InitSlaves();

            //-----------------------------------------------------
            //--- finally
            //-----------------------------------------------------        
            VisuBuffer.moveLeft_deviceStorageLabel = false;
            // UpdateValues overwrites moveLeft_deviceStorageLabel each cycle with the NetMode bit.
            // moveCenter is set only here.
            VisuBuffer.moveCenter_deviceStorageLabel = true;
            CommonUpsClass.bufferCapacityLess85Percent = false;
            // Shared charge indicators start cleared. UpdateValues sets them again from the event
            // bits and the charger current.
            CommonUpsClass.chargeActiv = false;
        }




        /// <summary>
        /// Builds the status image paths as strings and loads the overload pictures as bitmaps
        /// once. ControlDecoder later only swaps those loaded bitmaps into
        /// VisuBuffer.overloadImage.
        /// </summary>
        protected virtual void InitDeviceImages()
        {
            statusImage.net_mode_onlyMaster = Path.Combine(Config.imagesPath, devicePath, "status", "net_mode_no_charging.gif");
            statusImage.net_mode = Path.Combine(Config.imagesPath, devicePath, "status", "net_mode.gif");
            statusImage.only_charge_mode = Path.Combine(Config.imagesPath, devicePath, "status", "charging_mode.gif");
            statusImage.over_current_onlyMaster = Path.Combine(Config.imagesPath, devicePath, "status", "over_current_mode_no_charging.gif");
            statusImage.over_current = Path.Combine(Config.imagesPath, devicePath, "status", "over_current_mode.gif");
            statusImage.buffer_mode = Path.Combine(Config.imagesPath, devicePath, "status", "buffer_mode.gif");
            // Buffer mode uses one picture whether or not storage modules are present.
            statusImage.buffer_onlyMaster = statusImage.buffer_mode;
            statusImage.noOperation = Path.Combine(Config.imagesPath, devicePath, "status", "off_operation.gif");
            // The hiccup entry reuses the over-current picture. UpdateValues shows it for both
            // fuse and hiccup mode.
            statusImage.hiccup_only_master = Path.Combine(Config.imagesPath, devicePath, "status", "over_current_mode.gif");

            // The bitmaps are loaded here, at init time, so every later cycle reuses the same
            // objects.
            overloadImage.topBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "top.png"));
            overloadImage.powerBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "power.png"));
            overloadImage.topPowerBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "topPower.png"));
            overloadImage.overCurrent = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "overCurrent.png"));
            overloadImage.fuseMode = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "fuse.png"));
            overloadImage.hiccupMode = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "Hicup.png"));
        }


        /// <summary>
        /// Storage pictures come from a fixed folder that does not depend on devicePath. The
        /// full-battery picture serves both the full and the above-85-percent entries.
        /// </summary>
        protected virtual void InitStorageImages()
        {
            var storageFolder = @"company\block\batterie";
            storageImage.batEntladen = Path.Combine(Config.imagesPath, storageFolder, "Batterie_entladend.gif");
            storageImage.batLaden = Path.Combine(Config.imagesPath, storageFolder, "Batterie_ladend.gif");
            storageImage.batVoll = Path.Combine(Config.imagesPath, storageFolder, "Batterie_voll.png");
            storageImage.bat85Prozent = Path.Combine(Config.imagesPath, storageFolder, "Batterie_voll.png");
            storageImage.batAchtung = Path.Combine(Config.imagesPath, storageFolder, "Batterie_leer_defekt.png");
            storageImage.batLeer = Path.Combine(Config.imagesPath, storageFolder, "Batterie_leer.png");

        }


        /// <summary>
        /// The order of the list matters more than the file names. PotiDecoder takes index (poti
        /// position - 1), so position 1 shows "10.png", position 2 shows "9.png", position 3 shows
        /// "1.png", and position 10 shows "8.png".
        /// </summary>
        protected virtual void InitPotiImages()
        {
            var potiFolder = @"poti";
            // --- Poti init 
            potiImages.Clear();
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "10.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "9.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "1.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "2.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "3.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "4.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "5.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "6.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "7.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFolder, "8.png"));
            // Until the first UpdateValues runs, the display shows the image for poti position 0
            // or 1.
            VisuBuffer.potiImage = potiImages[0];
        }



        /// <summary>
        /// These names are copied as strings in the active language at init time. Unlike the
        /// delegate labels elsewhere, they do not follow a later language change until InitDevice
        /// runs again.
        /// </summary>
        protected virtual void InitLedImages()
        {
            VisuBuffer.ledAlarmName = AppData.languageItem[Config.langaugeActive].redLedName;
            VisuBuffer.ledChargerName = AppData.languageItem[Config.langaugeActive].yellowLedName;
            VisuBuffer.ledDcOkName = AppData.languageItem[Config.langaugeActive].greenLedName;
		}



        protected virtual void InitRelaisImages()
        {
            // The indices 0 to 2 match the three relays that SignalRelays walks and the three
            // sub-labels of the signal-contact title.
            VisuBuffer.switchName[0] = AppData.languageItem[Config.langaugeActive].signal14_Name;
            VisuBuffer.switchName[1] = AppData.languageItem[Config.langaugeActive].signal24_Name;
            VisuBuffer.switchName[2] = AppData.languageItem[Config.langaugeActive].signal34_Name;
        }



        /// <summary>
        /// Applies one overload checkbox change to ReceiveFromDevice.controlMessage and keeps
        /// paired boxes consistent. It relies on the list order from Init_OverloadBehavior: 0 top
        /// boost, 1 power boost, 2 overcurrent, 3 fuse, 4 hiccup. It returns true when it wrote the
        /// control word and false when it ignored the change.
        /// </summary>
        protected virtual bool SetDeviceControlOverload(int pos)
        {
            // A position past the list, or a hidden box, is ignored and nothing is written.
            if (pos >= VisuBuffer.overloadCheckBox.Count)
                return false;
            if (VisuBuffer.overloadCheckBox[pos].visibility == false)
                return false;

            uint temp;
            // Fuse and hiccup are mutually exclusive. Only the fuse bit exists in the word, and
            // hiccup is simply its inverse.
            if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)ControlMessageBits.fuseModeBit)
            {
				// Writes the fuse bit from the box state. It then shows hiccup at pos + 1 (index
				// 4) as the opposite state.
				temp = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos].eventNm, VisuBuffer.overloadCheckBox[pos].isChecked);
				ReceiveFromDevice.controlMessage.intVal = temp;

				VisuBuffer.overloadCheckBox[pos + 1].isChecked = !VisuBuffer.overloadCheckBox[pos].isChecked;
				return true;
            }
            else if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)OverloadDummyBits.fuseHiccup)
            {
                VisuBuffer.overloadCheckBox[pos - 1].isChecked = !VisuBuffer.overloadCheckBox[pos].isChecked;
				temp = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos - 1].eventNm, VisuBuffer.overloadCheckBox[pos - 1].isChecked);
				ReceiveFromDevice.controlMessage.intVal = temp;

				return true;
            }
            else if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)OverloadDummyBits.overcurrent)
            {
                if (VisuBuffer.overloadCheckBox[pos].isChecked == true)
                {
					VisuBuffer.overloadCheckBox[0].isChecked = false;
					temp = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[0].eventNm, VisuBuffer.overloadCheckBox[0].isChecked);
					VisuBuffer.overloadCheckBox[1].isChecked = false;
					temp = AppData.SetBit(temp, VisuBuffer.overloadCheckBox[1].eventNm, VisuBuffer.overloadCheckBox[1].isChecked);

					ReceiveFromDevice.controlMessage.intVal = temp;
					return true;
				}

                return false;
            }
            else
            {
				// Top boost and power boost map directly to their bits in the control word.
				temp = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos].eventNm, VisuBuffer.overloadCheckBox[pos].isChecked);
				ReceiveFromDevice.controlMessage.intVal = temp;
				return true;
			}
        }


        /// <summary>
        /// Runs the master setup. AdvancedSettings goes before Init_Limits_and_Thresholds because
        /// both share rowNmLeft, so the left page lists advanced settings first. Init_Signals fills
        /// the right page, and Init_OverloadBehavior must run before ControlDecoder can index the
        /// overload lists.
        /// </summary>
        protected virtual void InitMaster()
        {
            // Storage slot 0 starts empty. UpdateValues never puts a battery image into slot 0.
            VisuBuffer.storageSymbolImage[0] = string.Empty;

            InitDeviceImages();
            AdvancedSettings();
            Init_Limits_and_Thresholds();
            Init_Signals();
            InitPotiImages();
            InitLedImages();
            InitRelaisImages();
            Init_OverloadBehavior();
        }


        /// <summary>
        /// The storage images and the storage-management rows are set up after all master rows, so
        /// the storage section ends the left page.
        /// </summary>
        protected virtual void InitSlaves()
        {
            InitStorageImages();
            InitStorageManager();
        }



        #endregion


        #region SET LEDS TEXT COLOR AND TACT

        /// <summary>
        /// Derives the red LED image, blink tact and text from the event and status bits. Each
        /// condition appends its text on a new line. Later conditions overwrite the tact set by
        /// earlier ones, and the final SaveMode/InputVoltageError block clears everything.
        /// </summary>
        protected virtual void ManageLedRed()
        {
            bool ledOperation = false;
            string ledText = string.Empty;



            // The event word is unsigned, so this is true only when it is exactly 0. The image is
            // set to empty rather than the grey image, and the LED is hidden instead of being
            // shown off.
            if (eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledAlarmImage = string.Empty;
                VisuBuffer.ledAlarmText = string.Empty;
                return;
            }


            // LED is ON (steay)
            Config.ledRedImageTact = 0;

            // Deep-discharge protection is reported only while in buffer mode or during an IPC
            // shutdown.
            if (eventMessage.BufferMode || eventMessage.IpcShutdownActive)
            {
                if (eventMessage.deepDischargeProtection)
                {
                    // Tact 2 is the blinking rate named in the comments below. 0 is steady, 4 is
                    // the double flash of the yellow LED, and 8 is the slow fuse-mode blink.
                    Config.ledRedImageTact = 2;

                    if (ledText != "")
                        ledText += "\n";
                    ledText += AppData.languageItem[Config.langaugeActive].deepDischargeProtectionLabel;
                    ledOperation = true;
                }
            }

            // An open remote bridge turns the LED on, except during an input-voltage error.
            // Because it runs after the deep-discharge check, it also resets that check's blink to
            // steady.
            if (statusMessage.r1_r2_bridge == false && !eventMessage.InputVoltageError)
            {
                // LED is OFF
                Config.ledRedImageTact = 0;

                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].remoute_r1_r2_open;
                ledOperation = true;
            }

            // The no-storage text also appears when UpdateValues counted zero modules, even if the
            // status bit is clear.
            if (statusMessage.noBat || numberOfSubModules < 1)
            {
                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].noStorage;
                ledOperation = true;
            }

            if (eventMessage.LifetimeExpired)
            {
                // LED is Blinking every 1000 ms (2 HZ)
                Config.ledRedImageTact = 2;

                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].signalLiftimeWarningStorage_Label;
                ledOperation = true;
            }

            // Save mode turns the LED on but adds no text here. The final block below clears save
            // mode completely in any case.
            if (eventMessage.SaveMode)
            {
                ledOperation = true;

                if (eventMessage.BufferVoltageLow)
                {
                    // ledAlarm: LED is Blinking every 1000 ms (2 HZ)
                    Config.ledRedImageTact = 2;
                }
            }

            if (eventMessage.HiccupMode)
            {
                // ledAlarm: LED is Blinking every 1000 ms (2 HZ)
                Config.ledRedImageTact = 2;


                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;

                ledOperation = true;
            }

            if (eventMessage.FuseMode)
            {
                // ledAlarm: LED is Blinking every 4 eq. 3333 ms (0,<3Hz)
                Config.ledRedImageTact = 8;


                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
                ledOperation = true;
            }

            // A hardware error forces a steady light after the hiccup and fuse blink settings. The
            // IPC idle text is only added when there is no hardware error.
            if (eventMessage.HardwareError)
            {
                // LED is ON
                Config.ledRedImageTact = 0;
                ledOperation = true;
            }
            else if (eventMessage.IpcShutdownIdleMode)
            {
                // LED is ON
                Config.ledRedImageTact = 0;
                ledOperation = true;

                if (ledText != "")
                    ledText += "\n";
                ledText += AppData.languageItem[Config.langaugeActive].ipcIdleMode;
            }

            // This block runs last and wins over everything above. In save mode or on an
            // input-voltage error, the red LED shows grey with no text and no blink.
            if (eventMessage.SaveMode || eventMessage.InputVoltageError)
            {
                VisuBuffer.ledAlarmText = string.Empty;
                Config.ledRedImageTact = 0;
                ledText = string.Empty;
                ledOperation = false;
            }

            // Grey marks an LED that is off. An empty image, used only for an event word of 0,
            // hides the LED.
            VisuBuffer.ledAlarmImage = ledOperation ? Config.ledRedImage : Config.ledGreyImage;
            VisuBuffer.ledAlarmText = ledText;
        }


        /// <summary>
        /// Derives the yellow charger LED in the same way as the red one. The first branch depends
        /// on whether the device is buffering or on mains with the status yellow bit set. The later
        /// checks override in order: save mode, fault modes, hardware and idle, and charging-only
        /// mode. The last SaveMode/InputVoltageError block clears everything.
        /// </summary>
        protected virtual void ManageLedYellow()
        {
            bool ledOperation = false;
            string ledText = string.Empty;



            // As with the red LED, an event word of 0 hides this LED instead of greying it.
            if (eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledChargerImage = string.Empty;
                VisuBuffer.ledChargerText = string.Empty;

                return;
            }

            // LED is ON (steay)
            Config.ledYellowImageTact = 0;

            // While buffering, the text starts with "discharging" only if UpdateValues saw output
            // current above the noise floor without any charger current.
            if (eventMessage.BufferMode || eventMessage.IpcShutdownActive)
            {
                if (dischargeActiv)
                    ledText = AppData.languageItem[Config.langaugeActive].discharging;

                // A normal storage voltage gives blink tact 2. A low storage voltage gives tact 4,
                // the double flash, together with the low-voltage text.
                if (eventMessage.BufferVoltageLow == false)
                {
                    //LED is Blinking every 1000 ms (1/2 Hz)
                    Config.ledYellowImageTact = 2;
                    ledOperation = true;


                    if (eventMessage.IpcShutdownActive)
                    {
                        if (ledText != "")
                            ledText += "\n";
                        ledText += AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label;
                    }
                }
                else
                {
                    //LED is Blinking 2 flashes + 0,2 OFF every 1200 ms 
                    Config.ledYellowImageTact = 4;
                    ledOperation = true;


                    // When deep-discharge protection is active, the low-voltage text is left out
                    // here. The red LED shows the deep-discharge text instead.
                    if (!eventMessage.deepDischargeProtection)
                    {
                        if (ledText != "")
                            ledText += "\n";
                        ledText += AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label;
                    }
                }
            }
            else if (eventMessage.NetMode && statusMessage.ledYellow)
            {
                // On mains with the yellow status bit set, the text can say "charging". The LED
                // itself only lights when the below-85-percent bit is set, so otherwise it shows
                // grey while still carrying the text.
                if (chargeActiv)
                    ledText = AppData.languageItem[Config.langaugeActive].charging;

                if (eventMessage.BufferCapacityLess85Percent)
                {
                    //LED is ON (steay)
                    ledOperation = true;

                    if (ledText != "")
                        ledText += "\n";
                    ledText += AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label;
                }
            }

            // Save mode turns the LED on steadily at this point. The final block below still turns
            // it off again.
            if (eventMessage.SaveMode)
            {
                // LED is ON (steay)
                ledOperation = true;

                Config.ledYellowImageTact = 0;
            }

            // Fuse and hiccup mode switch the yellow LED off but keep any text gathered so far.
            if (eventMessage.HiccupMode || eventMessage.FuseMode)
            {
                // LED is OFF
                Config.ledYellowImageTact = 0;
                ledOperation = false;
            }

            // A hardware error forces a steady light. Otherwise, IPC idle mode forces the LED off.
            if (eventMessage.HardwareError)
            {
                // LED is ON
                Config.ledYellowImageTact = 0;

                ledOperation = true;
            }
            else if (eventMessage.IpcShutdownIdleMode)
            {
                // LED is OFF
                Config.ledYellowImageTact = 0;
                ledOperation = false;
            }

            // Charging-only mode runs after the fault and idle checks, so it turns the LED back on
            // even in those states.
            if (eventMessage.ChargingMode)
            {
                // LED ist ON
                Config.ledYellowImageTact = 0;

                ledOperation = true;

                if (ledText != "")
                    ledText += "\n";

                ledText += AppData.languageItem[Config.langaugeActive].onlyChargerMode;

                // The "below 85 %" text is added when that bit is set, as in the net-mode branch
                // above.
                if (eventMessage.BufferCapacityLess85Percent)
                {
                    if (ledText != "")
                        ledText += "\n";
                    ledText += AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label;
                }

            }

            // This block runs last and wins. In save mode or on an input-voltage error, the yellow
            // LED shows grey with no text.
            if (eventMessage.SaveMode || eventMessage.InputVoltageError)
            {
                VisuBuffer.ledChargerText = string.Empty;
                Config.ledYellowImageTact = 0;
                ledText = string.Empty;
                ledOperation = false;
            }

            VisuBuffer.ledChargerImage = ledOperation ? Config.ledYellowImage : Config.ledGreyImage;
            VisuBuffer.ledChargerText = ledText;
        }

		/// <summary>
		/// Derives the green DC-OK LED. It starts from the status word's green bit, which
		/// StatusDecoder stored in the previous cycle because UpdateValues calls the LED managers
		/// first. The event bits then override it in order.
		/// </summary>
		protected virtual void ManageLedGreen()
		{
            // If no later rule applies, the green LED follows the device's own green status bit.
            bool ledOperation = statusMessage.ledGreen;
            string ledText = string.Empty;

            if (eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledDcOkImage = string.Empty;
                VisuBuffer.ledDcOkText = string.Empty;

                return;
            }

			// LED ist ON (steady)
			Config.ledGreenImageTact = 0;

            // On mains the LED is on unless the output-off bit is set. Buffer mode, checked next,
            // turns it on regardless.
            if (eventMessage.NetMode)
                ledOperation = !eventMessage.OutputIsOff;

            if (eventMessage.BufferMode || eventMessage.IpcShutdownActive)
                ledOperation = true;

            // The tact set here is replaced by the final block, which sets the same state with a
            // tact that depends on save mode.
            if (eventMessage.SaveMode || eventMessage.InputVoltageError)
            {
                Config.ledGreenImageTact = 2;
                ledOperation = true;
            }

            // The fault, hardware, idle and charging-only checks run in this order, and each one
            // can undo the one before it. For example, a hardware error during IPC idle mode ends
            // off.
            if (eventMessage.HiccupMode || eventMessage.FuseMode)
            {
                Config.ledGreenImageTact = 0;
                ledOperation = false;
            }

            if (eventMessage.HardwareError)
            {
                Config.ledGreenImageTact = 0;
                ledOperation = true;
            }

            if (eventMessage.IpcShutdownIdleMode)
            {
                Config.ledGreenImageTact = 0;
                ledOperation = false;
            }

            if (eventMessage.ChargingMode)
            {
                // LED is OFF
                Config.ledGreenImageTact = 0;
                ledOperation = false;
                ledText = string.Empty;
            }

            // Unlike the other two LEDs, green stays on in save mode and on input-voltage errors
            // and shows the input-fail text. Save mode blinks at tact 2. An input-voltage error
            // without save mode blinks at tact 4.
            if (eventMessage.SaveMode || eventMessage.InputVoltageError)
            {
                VisuBuffer.ledDcOkImage = string.Empty;
                Config.ledGreenImageTact = (uint)(eventMessage.SaveMode ? 2 : 4);
                ledText = AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
                ledOperation = true;
            }

            // The green LED has no empty-image case after the early return, so it always shows
            // either green or grey.
            VisuBuffer.ledDcOkImage = ledOperation ? Config.ledGreenImage : Config.ledGreyImage;
            VisuBuffer.ledDcOkText = ledText;
        }


		#endregion


        #region SETTINGS
        /// <summary>
        /// Tooltip for the boost setting, chosen from the two boost bits in the control word
        /// ControlDecoder last stored. With both bits set the tooltip has two lines. With neither
        /// set it shows the infinity sign.
        /// </summary>
        protected virtual string OverloadToolTipsText()
        {
			if (controlMessage.enable_topBoostMode)
			{
				if (controlMessage.enable_powerBoostMode)
					return "t1 = 55ms \nt2 = 5s";
				else
					return "t1 = 55ms";
			}
			else
			{
				if (controlMessage.enable_powerBoostMode)
					return "t1 = 5s";
				else
					return "∞";
			}
		}

		/// <summary>
		/// Tooltip for the restart behaviour. In fuse mode it shows only the boost timing. In
		/// hiccup mode (fuse bit clear) it adds a second line, for example "t1 = 55ms \nt2 = 20s"
		/// when only top boost is on.
		/// </summary>
		protected virtual string RestartToolTipsText()
		{
			if (controlMessage.fuseMode)
			{
				if (controlMessage.enable_topBoostMode && controlMessage.enable_powerBoostMode)
					return "t1 = 5s + 55ms";
				if (controlMessage.enable_topBoostMode)
					return "t1 = 55ms";
				return "t1 = 5s";
			}
			else
			{
				if (controlMessage.enable_topBoostMode && controlMessage.enable_powerBoostMode)
					return "t1 = 5s + 55ms \nt2 = 20s";
				if (controlMessage.enable_topBoostMode)
					return "t1 = 55ms \nt2 = 20s";
				return "t1 = 5s \nt2 = 20s";
			}
		}

        /// <summary>
        /// The label methods below are stored as delegates, not strings. Each text is built at
        /// display time in the language active then, with the fixed current value appended.
        /// </summary>
        protected virtual string SetTopBoostLabel()
        {
            return AppData.languageItem[Config.langaugeActive].topBoost + " 25 A";
        }


        protected virtual string SetPowerBoostLabel()
        {
            return AppData.languageItem[Config.langaugeActive].powerBoost + " 15 A";
        }


        protected virtual string SetOverCurrentLabel()
        {
            return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 11 A";
        }


        protected virtual string SetFuseModeLabel()
        {
            return AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
        }


        protected virtual string SetHiccupModeLabel()
        {
            return AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;
        }


        /// <summary>
        /// Adds the five overload checkboxes in the fixed order that SetDeviceControlOverload and
        /// ControlDecoder index by position. It also adds two info icons with dynamic tooltips and
        /// two overload image slots.
        /// </summary>
        protected virtual void Init_OverloadBehavior()
        {
            // Every box starts disabled. ControlDecoder enables and checks them once a control
            // word has been decoded.
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter
            {
                eventNm = (int)ControlMessageBits.topBoostBit,
                labelText = SetTopBoostLabel,
                isEnabled = false,
                SetParameterFunction = SetDeviceControlOverload

            });

            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter
            {
                eventNm = (int)ControlMessageBits.powerBoostBit,
                labelText = SetPowerBoostLabel,
                isEnabled = false,
                SetParameterFunction = SetDeviceControlOverload
            });

            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter
            {
                eventNm = (int)OverloadDummyBits.overcurrent,
                labelText = SetOverCurrentLabel,
                isEnabled = false,
                SetParameterFunction = SetDeviceControlOverload
            });

            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter
            {
                eventNm = (int)ControlMessageBits.fuseModeBit,
                labelText = SetFuseModeLabel,
                isEnabled = false,
                SetParameterFunction = SetDeviceControlOverload
            });

            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter
            {
                eventNm = (int)OverloadDummyBits.fuseHiccup,
                labelText = SetHiccupModeLabel,
                isEnabled = false,
                SetParameterFunction = SetDeviceControlOverload
            });


            // One info bitmap is loaded and shared by all four image entries.
            BitmapImage tempImage = AppData.LoadImage(Config.infoSymbolImage);

            VisuBuffer.overloadInfoImage.Add(new ImageParameter { image = tempImage, toolTipsText = OverloadToolTipsText });
            VisuBuffer.overloadInfoImage.Add(new ImageParameter { image = tempImage, toolTipsText = RestartToolTipsText });


            // The two overload image slots start with the info bitmap. ControlDecoder replaces
            // them with the chosen boost and fuse/hiccup pictures.
            VisuBuffer.overloadImage.Add(new ImageParameter { image = tempImage });

            VisuBuffer.overloadImage.Add(new ImageParameter { image = tempImage });
        }


        protected virtual string BufferModeThresholdVoltageLabel()
        {
            return AppData.languageItem[Config.langaugeActive].bufferThreshold;
        }


        /// <summary>
        /// Adds the buffer-mode threshold combobox. Steps of 0.5 are exact in binary floating
        /// point, so the list runs from "21.0V" to "26.0V" in 11 entries, formatted with the
        /// current culture's decimal separator.
        /// </summary>
        protected virtual void InitBufferModeThresholdVoltage()
        {
            //--- Set_BUFFER_MODE_THRESHOLD_VOLTAGE
            List<string> limitList = new List<string>();
            for (double i = 21.0; i <= 26.0; i += 0.5)
                limitList.Add(i.ToString("F1") + "V");

            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = BufferModeThresholdVoltageLabel,
                limitType = "combobox",
                limitValues = limitList,
                SetParameterFunction = TxPrepare.SetBufferModeThresholdVoltage,
                GetParameterFunction = RxToVisuAllocation.GetBufferModeThresholdVoltage
            });
        }

        /// <summary>
        /// The label appends a fixed unit suffix to the translated text on every call.
        /// </summary>
        protected virtual string MaxBufferTimeLabel()
        {
            return AppData.languageItem[Config.langaugeActive].maxBufferTime_Label + " [in min]";
        }


		/// <summary>
		/// Builds the buffer-time text shown next to the max buffer time field. Positions 3 to 9
		/// map to fixed values, 10 to infinity and 2 to the device's own setting. In RC mode the
		/// IPC delay and shutdown values are summed and divided by 60; for example, 90 + 60 gives
		/// "2.5". Positions 0 and 11 or higher, with RC mode off, give an empty string.
		/// </summary>
		protected virtual string CalcBuffertime(uint potiState)
		{
            string bufferTime = string.Empty;

			if (rcMode)
            {
				// The sum is taken as float before the division, so the fractional part survives.
				// It is then rounded to one decimal place.
				float tempValue = ReceiveFromDevice.ipcDelayTime.intVal + ReceiveFromDevice.ipcShutdownTime.intVal;
				tempValue = tempValue / 60.0f;
				tempValue = (float)Math.Round(tempValue, 1);
				bufferTime = tempValue.ToString("F1");
			}

            // The switch has no case for 1, so in RC mode the computed text from above is kept.
            // Any matching case replaces it.
            switch (potiState)
            {
                case 2: bufferTime = ReceiveFromDevice.maxBufferTime.textVal; break;
                case 3: bufferTime = "1"; break;
                case 4:bufferTime = "2"; break;
                case 5:bufferTime = "3"; break;
                case 6:bufferTime = "5"; break;
                case 7:bufferTime = "10"; break;
                case 8:bufferTime = "15"; break;
                case 9:bufferTime = "20"; break;
                case 10:bufferTime = "∞"; break;
            }

            return bufferTime;
		}



        /// <summary>
        /// Selects the combobox entry whose text equals the device value plus "V". For example, a
        /// device text of "19.5" selects "19.5V". When no entry matches, the current selection is
        /// left unchanged.
        /// </summary>
        protected virtual void GetDeepDischargeProtection(UIElement control)
        {
            ComboBox currentControl = control as ComboBox;
            if (currentControl != null && currentControl.Items.Count > 0)
            {
                int index = currentControl.Items.IndexOf(ReceiveFromDevice.parameter.uDeepDischarge.textVal + "V");
                if (index >= 0)
                    currentControl.SelectedIndex = index;
            }
        }



		protected virtual string DeepDischargeProtectionLabel()
		{
			return AppData.languageItem[Config.langaugeActive].deepDischargeProtection;
		}

		/// <summary>
		/// Adds the deep-discharge combobox. The entries are built by repeated double additions of
		/// 0.1, so the values drift slightly, but "F1" formatting rounds each one to one decimal,
		/// so the list shows clean 0.1 V steps from "18.0V".
		/// </summary>
		protected virtual void InitDeepDischargeProtection()
        {
            List<string> limitList = new List<string>();
            for (double i = 18.0; i <= 20.1; i += 0.1)
                limitList.Add(i.ToString("F1") + "V");

            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = DeepDischargeProtectionLabel,
                limitType = "combobox",
                limitValues = limitList,
                SetParameterFunction = TxPrepare.SetDeepDischargeProtection,
                GetParameterFunction = GetDeepDischargeProtection
            });
        }


        /// <summary>
        /// Fills the text box with the buffer time for the current poti position, computed by
        /// CalcBuffertime.
        /// </summary>
        protected virtual void GetBufferTime(UIElement control)
		{
            TextBox currentControl = control as TextBox;
            if (currentControl != null)
            {
                currentControl.Text = CalcBuffertime(ReceiveFromDevice.poti.intVal);
            }
        }

        /// <summary>
        /// Adds the max buffer time text box. It has an empty limit list, a setter and getter for
        /// the stored value, and GetBufferTime for the value currently in effect.
        /// </summary>
        protected virtual void InitMaxBufferTime()
        {
            List<string> limitList = new List<string>();


            {
                rowNmLeft++;
                VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
                {
                    guiRowNm = rowNmLeft,
                    labelText = MaxBufferTimeLabel,
                    limitType = "textbox",
                    limitValues = limitList,
                    SetParameterFunction = TxPrepare.SetMaxBufferTime,
                    GetParameterFunction = RxToVisuAllocation.GetMaxBufferTime,
                    GetActualValueFunction = GetBufferTime
                });
            }
        }


        protected virtual string MaxBufferTimeVDELabel()
        {
            return AppData.languageItem[Config.langaugeActive].bufferTime_8hVDE_CheckBox_Label;
        }

        /// <summary>
        /// Refreshes a checkbox from the static flags that ControlDecoder set. Only a Tag holding a
        /// two-int tuple (parameter index, event number) is acted on. A Tag holding a plain int
        /// leaves the event at -1, and the box is not touched.
        /// </summary>
        protected virtual void GetCheckBox_controlMessage(UIElement control)
        {
            CheckBox currentControl = control as CheckBox;

            if (currentControl != null)
            {
                int checkBoxParameter = -1;
                int checkBoxEvent = -1;

                var ctag = currentControl.Tag;
                if (ctag is int)
                {
                    checkBoxParameter = (int)currentControl.Tag;
                }
                else if (ctag is System.Runtime.CompilerServices.ITuple t && t.Length == 2 && t[0] is int a && t[1] is int b)
                {
                    checkBoxParameter = a;
                    checkBoxEvent = b;
                }

                // Both parts of the tag must be non-negative. Unknown event numbers fall through
                // without any change.
                if (checkBoxParameter >= 0 && checkBoxEvent >= 0)
                {
                    if (checkBoxEvent == (int)ControlMessageBits.autoChargerControlBit)
                    {
                        //AutoChargerControl = 1
                        currentControl.IsChecked = autoChargerControl;
                        currentControl.IsEnabled = true;

                    }
                    else if (checkBoxEvent == (int)ControlMessageBits.operationMode12VoltBit)
                    {
                        //OpeMode_12V = 1
                        currentControl.IsChecked = operationMode12Vol;
                        currentControl.IsEnabled = true;
                    }
                    else if (checkBoxEvent == (int)ControlMessageBits.onlyChargerModeBit)
                    {
                        //OnlyChargingMode = 1
                        currentControl.IsChecked = onlyChargerMode;
                        // Charging-only mode can only be switched on when UpdateValues counts at
                        // least one storage module.
                        currentControl.IsEnabled = numberOfSubModules != 0;
                    }
                    else if (checkBoxEvent == (int)OverloadDummyBits.checkBoxBufferTimeVDE)
                    {
                        // The VDE box appears checked only in custom buffer-time mode (poti
                        // position 2) and only when the device's max buffer time text equals the
                        // VDE constant. It is enabled only in custom mode.
                        currentControl.IsChecked = ReceiveFromDevice.maxBufferTime.textVal == vdeBufferTimeValue && customBufferTimeMode;
                        currentControl.IsEnabled = customBufferTimeMode;
                    }
                }
            }
        }

        /// <summary>
        /// Expects a value such as "True,7": a bool, a comma, then an event number. bool.Parse and
        /// int.Parse throw on any other form. For example, "True,7" sends the current control word
        /// with bit 7 set.
        /// </summary>
        protected virtual void SetCheckBox_controlMessage(string val)
        {
            string[] tokens = val.Split(',');
            bool elemVal = bool.Parse(tokens[0]);
            int elemEvent = int.Parse(tokens[1]);

            // The VDE event is not a real bit. When checked it sends the VDE buffer time.
            // Unchecking it sends nothing.
            if (elemEvent == (int)OverloadDummyBits.checkBoxBufferTimeVDE)
            {
                if (elemVal)
                {
                    TxPrepare.SetMaxBufferTime(vdeBufferTimeValue);
                }
            }
            else
            {
                // Every other event number is a bit position. The new word is built from the last
                // received control word and passed to TxPrepare.SetControlMessage, unlike
                // SetDeviceControlOverload, which writes the received word directly.
                TxPrepare.SetControlMessage(AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, elemEvent, elemVal));
            }


        }
        protected virtual string OprationMode_12V_Label()
        {
            return AppData.languageItem[Config.langaugeActive].oprationMode_12V;
        }

		protected virtual string ExlusiveChargingLabel()
		{
			return AppData.languageItem[Config.langaugeActive].onlyChargerMode;
		}

		/// <summary>
		/// Adds the charging-only checkbox. Its eventNm is the control bit that
		/// SetCheckBox_controlMessage writes and GetCheckBox_controlMessage reads back.
		/// </summary>
		protected virtual void InitExlusiveCharging()
        {
            List<string> limitList = new List<string>();

            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = ExlusiveChargingLabel,
                eventNm = (int)ControlMessageBits.onlyChargerModeBit,
                limitType = "checkbox",
                limitValues = limitList,
                SetParameterFunction = SetCheckBox_controlMessage,
                GetParameterFunction = GetCheckBox_controlMessage
            });
        }



        /// <summary>
        /// Adds the VDE buffer-time checkbox. It uses a dummy event number that
        /// SetCheckBox_controlMessage and GetCheckBox_controlMessage both recognise before any bit
        /// handling.
        /// </summary>
        protected virtual void InitMaxBufferTimeVDE()
        {
            List<string> limitList = new List<string>();


            {
                rowNmLeft++;
                VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
                {
                    guiRowNm = rowNmLeft,
                    labelText = MaxBufferTimeVDELabel,
                    eventNm = (int)OverloadDummyBits.checkBoxBufferTimeVDE,
                    limitType = "checkbox",
                    limitValues = limitList,
                    SetParameterFunction = SetCheckBox_controlMessage,
                    GetParameterFunction = GetCheckBox_controlMessage
                });
            }
        }

        protected virtual string AutoChargerControlLabel()
        {
            return AppData.languageItem[Config.langaugeActive].activeTemperatureControl;
        }

		/// <summary>
		/// Adds the auto charger control checkbox. While that bit is set, GetChargeCurrentSettings
		/// and GetMaxChargeVoltage disable their controls.
		/// </summary>
		protected virtual void InitAutoChargerControl()
        {
            List<string> limitList = new List<string>();

            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                eventNm = (int)ControlMessageBits.autoChargerControlBit,
                labelText = AutoChargerControlLabel,
                limitType = "checkbox",
                limitValues = limitList,
                SetParameterFunction = SetCheckBox_controlMessage,
                GetParameterFunction = GetCheckBox_controlMessage
            });
        }

        protected virtual string SetMainAdvancedSettingsLabel()
		{
			return AppData.languageItem[Config.langaugeActive].advancedSettings;
		}

		/// <summary>
		/// Adds the advanced-settings title row and then three checkbox rows. Each increments
		/// rowNmLeft, so the title is followed directly by charging-only, VDE and auto charger
		/// rows.
		/// </summary>
		protected virtual void AdvancedSettings()
        {
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetMainAdvancedSettingsLabel
            });


            //--- Init ExlusiveCharging
            InitExlusiveCharging();

            //--- Init MaxBufferTimeVDE
            InitMaxBufferTimeVDE();

            //--- Init AutoChargerControl 
            InitAutoChargerControl();
        }

        protected virtual string SetLimits_and_ThresholdsLabel()
        {
            return AppData.languageItem[Config.langaugeActive].limitsAndThresholdValues;
        }

        /// <summary>
        /// Skips one row number before the title to leave a gap after the advanced settings. The
        /// threshold, deep-discharge and max buffer time rows follow it.
        /// </summary>
        protected virtual void Init_Limits_and_Thresholds()
        {
            rowNmLeft++;
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetLimits_and_ThresholdsLabel
            });


            //--- Init BufferModeThresholdVoltage
            InitBufferModeThresholdVoltage();

            //--- Init DeepDischargeProtection
            InitDeepDischargeProtection();

            //--- Init MaxBufferTime
            InitMaxBufferTime();
        }

        protected virtual string SetSignalContactLabel()
        {
            return AppData.languageItem[Config.langaugeActive].signalContact;
        }

        protected virtual string SetSignalContactSubLabel14()
        {
            return AppData.languageItem[Config.langaugeActive].signal14_Name;
        }


        protected virtual string SetSignalContactSubLabel24()
        {
            return AppData.languageItem[Config.langaugeActive].signal24_Name;
        }

        protected virtual string SetSignalContactSubLabel34()
        {
            return AppData.languageItem[Config.langaugeActive].signal34_Name;
        }

        /// <summary>
        /// Row 0 of the signal list is the inverted-logic entry. Init_Signals maps it to event bit
        /// 15.
        /// </summary>
        protected virtual string SetSignalContactInvert()
        {
            return AppData.languageItem[Config.langaugeActive].signalInverted_Label;

        }

        protected virtual string SetSignalContactInvert_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact1()
        {
            return AppData.languageItem[Config.langaugeActive].signalMainOperation_Label;
        }

        protected virtual string SetSignalContact1_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact2()
        {
            return AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label;
        }

        protected virtual string SetSignalContact2_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact3()
        {
            return AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label;
        }

        /// <summary>
        /// The only signal row with a tooltip. It points to the IPC settings in the active
        /// language, for example the translated "see" followed by the button name.
        /// </summary>
        protected virtual string SetSignalContact3_toolTips()
        {
            return AppData.languageItem[Config.langaugeActive].see + " " + AppData.languageItem[Config.langaugeActive].ipcSettungsSystem_Button;
        }

        protected virtual string SetSignalContact4()
        {
            return AppData.languageItem[Config.langaugeActive].signalBufferModeNotPossible_Label;
        }

        protected virtual string SetSignalContact4_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact5()
        {
            return AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label;
        }

        protected virtual string SetSignalContact5_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact6()
        {
            return AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label;
        }

        protected virtual string SetSignalContact6_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact7()
        {
            return AppData.languageItem[Config.langaugeActive].signalExchangeStorage_Label;
        }

        protected virtual string SetSignalContact7_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact8()
        {
            return AppData.languageItem[Config.langaugeActive].signalOutputIsOff_Label;
        }

        protected virtual string SetSignalContact8_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact9()
        {
            return AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
        }

        protected virtual string SetSignalContact9_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact10()
        {
            return AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;
        }

        protected virtual string SetSignalContact10_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact11()
        {
            return AppData.languageItem[Config.langaugeActive].signalOvercuurent_Label;
        }

        protected virtual string SetSignalContact11_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact12()
        {
            return AppData.languageItem[Config.langaugeActive].activeTemperatureControl;
        }

        protected virtual string SetSignalContact12_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact13()
        {
            return AppData.languageItem[Config.langaugeActive].systemError;
        }

        protected virtual string SetSignalContact13_toolTips()
        {
            return string.Empty;
        }

        protected virtual string SetSignalContact14()
        {
            return AppData.languageItem[Config.langaugeActive].savetyMode;
        }

        protected virtual string SetSignalContact14_toolTips()
        {
            return string.Empty;
        }

        /// <summary>
        /// Builds the signal-contact title and 15 signal rows (0 to eventsCount). For each row it
        /// adds one checkbox per relay to VisuBuffer.relaySignal. The checkbox at row i carries the
        /// event bit that SignalRelayDecoder later writes into it.
        /// </summary>
        protected virtual void Init_Signals()
        {
            // The right page is numbered from scratch here. The first title row lands on 2 after
            // the two increments below.
            rowNmRight = 0;

            //Setup relayVisu

            //============ Signal Contacts ============
            rowNmRight++;
            rowNmRight++;
            // The title row carries the relay count and one sub-label per relay, matching the
            // three columns of checkboxes added below.
            VisuBuffer.parameterGeneralPageTitleRight.Add(new Parameters
            {
                guiRowNm = rowNmRight,
                relayNm = VisuBuffer.signalRelaysCount,
                labelText = SetSignalContactLabel,
                subLabelText = new List<Func<string>>
                {
                   SetSignalContactSubLabel14,
                   SetSignalContactSubLabel24,
                   SetSignalContactSubLabel34
                }
            });

            // Row 0 holds the inverted-logic entry. Row 3 holds event bit 2, the IPC shutdown bit,
            // following the mapping in the loop below.
            VisuBuffer.invertedLogicPos = 0;
            VisuBuffer.relaySignalIpcPos = 3;
            Parameters.LabelEventFunction tempLabel = null;
            Parameters.LabelEventFunction tempTooltips = null;
            //--- Setup Signal Names and Information
            for (int i = 0; i <= eventsCount; i++)
            {
                // Row i uses SetSignalContact i. Row 0 uses the inverted-logic label, so the
                // labels line up with the bit mapping below.
                tempLabel = i switch
                {
                    0 => SetSignalContactInvert,
                    1 => SetSignalContact1,
                    2 => SetSignalContact2,
                    3 => SetSignalContact3,
                    4 => SetSignalContact4,
                    5 => SetSignalContact5,
                    6 => SetSignalContact6,
                    7 => SetSignalContact7,
                    8 => SetSignalContact8,
                    9 => SetSignalContact9,
                    10 => SetSignalContact10,
                    11 => SetSignalContact11,
                    12 => SetSignalContact12,
                    13 => SetSignalContact13,
                    14 => SetSignalContact14,
                    _ => null
                };


                tempTooltips = i switch
                {
                    0 => SetSignalContactInvert_toolTips,
                    1 => SetSignalContact1_toolTips,
                    2 => SetSignalContact2_toolTips,
                    3 => SetSignalContact3_toolTips,
                    4 => SetSignalContact4_toolTips,
                    5 => SetSignalContact5_toolTips,
                    6 => SetSignalContact6_toolTips,
                    7 => SetSignalContact7_toolTips,
                    8 => SetSignalContact8_toolTips,
                    9 => SetSignalContact9_toolTips,
                    10 => SetSignalContact10_toolTips,
                    11 => SetSignalContact11_toolTips,
                    12 => SetSignalContact12_toolTips,
                    13 => SetSignalContact13_toolTips,
                    14 => SetSignalContact14_toolTips,
                    _ => null
                };

                // Each signal row gets its own row number on the right page and the relay count,
                // so the view can place one checkbox per relay beside it.
                rowNmRight++;
                VisuBuffer.signalEvents.Add(new Parameters
                {
                    guiRowNm = rowNmRight,
                    relayNm = VisuBuffer.signalRelaysCount,
                    limitType = "checkbox",
                    labelText = tempLabel,
                    toolTipsText = tempTooltips
                });



                //--- transform bitfield into relayVisu
                int visualPos = 0;
                // Row 0 maps to bit 15 (inverted logic), and row i ≥ 1 maps to bit i - 1. For
                // example, row 1 is bit 0 (mains), and row 14 is bit 13 (save mode). Every relay
                // column gets the same mapping.
                for (int relay = 0; relay < VisuBuffer.signalRelaysCount; relay++)
                {
                    // needed to make invert logic top visible and at position 0
                    visualPos = i;
                    if (visualPos == 0)
                        visualPos = 15;
                    else
                        visualPos--;

                    VisuBuffer.relaySignal[relay].Add(new CheckBoxParameter
                    {
                        isEnabled = true,
                        isChecked = false,
                        visibility = true,
                        eventNm = visualPos
                    });
                }
            }
		}

        /// <summary>
        /// Selects the entry matching the device's charge current text plus "A", for example
        /// "1.4A". It does this only when the device value changed since the last call, so between
        /// changes the user's selection stays. A device value of 0 matches the initial field value
        /// and selects nothing.
        /// </summary>
        protected virtual void GetChargeCurrentSettings(UIElement control)
		{
            ComboBox currentControl = control as ComboBox;
            if (currentControl != null && currentControl.Items.Count > 0)
            {
                if (chargeCurrentSettings != ReceiveFromDevice.chargeCurrentSettings.intVal)
				{
                    // When no entry matches, the selection stays as it is. The stored value is
                    // still updated, so the same device value is not looked up again.
                    int index = currentControl.Items.IndexOf(ReceiveFromDevice.chargeCurrentSettings.textVal + "A");
                    if (index >= 0)
                        currentControl.SelectedIndex = index;
                    chargeCurrentSettings = ReceiveFromDevice.chargeCurrentSettings.intVal;
                }

                //wenn Autocharger ON dann combobox nicht mehr bedienbar
                currentControl.IsEnabled = !autoChargerControl;
            }
        }

        protected virtual string ChargeCurrentSettingsLabel()
        {
            return AppData.languageItem[Config.langaugeActive].chargeCurrent;
        }

        /// <summary>
        /// Adds the charge-current combobox. The decimal loop gives 26 entries, from "0.2A" to
        /// "5.2A" in 0.2 steps.
        /// </summary>
        protected virtual void InitChargeCurrent()
        {
            List<string> limitList = new List<string>();
            // Decimal steps of 0.2 are exact, so 5.2 is the last entry.
            for (decimal i = 0.2M; i <= 5.2M; i += 0.2M)
                limitList.Add(i.ToString("F1") + "A");

            //--- Set_CHARGE_CURRENT

            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = ChargeCurrentSettingsLabel,
                limitType = "combobox",
                limitValues = limitList,
                SetParameterFunction = TxPrepare.SetChargeCurrentSettings,
                GetParameterFunction = GetChargeCurrentSettings,
                GetActualValueFunction = RxToVisuAllocation.GetChargeCurrentValue
            });
        }


        /// <summary>
        /// Builds the slider caption. Normally it shows the configured end-of-charge voltage. With
        /// auto charger control it shows the live charger voltage. The raw value is divided by 100;
        /// for example, 2750 becomes "27.5 V". Zero or a negative value shows the label alone.
        /// </summary>
        protected virtual string SliderTextValueLabel()
        {
            double tempDouble = ReceiveFromDevice.parameter.uCharger.intVal;
            string textValue = AppData.languageItem[Config.langaugeActive].endOfChargeVoltage;
            if (autoChargerControl)
            {
                textValue = AppData.languageItem[Config.langaugeActive].storageVoltage;
                tempDouble = ReceiveFromDevice.uCharger.intVal;
            }

            tempDouble = tempDouble / 100.0;  // Division mit Fließkommazahl
            tempDouble = Math.Round(tempDouble, 1); // Runden auf 1 Dezimalstelle
            if (tempDouble > 0)
                textValue += " " + tempDouble.ToString("F1") + " V";

            return textValue;
        }


        protected virtual string SliderTextLeftLabel()
        {
            return AppData.languageItem[Config.langaugeActive].lifetimeVoltagePerCell;
        }

        protected virtual string SliderTextRightLabel()
        {
            return AppData.languageItem[Config.langaugeActive].buffertimeVoltagePerCell;
        }

        /// <summary>
        /// Last voltage applied to the slider. It starts at 0, so the first nonzero device value
        /// positions it.
        /// </summary>
        private static double lastValue = 0;
        /// <summary>
        /// Moves the slider to the index of the device's configured charge voltage in the row's
        /// value list. It finds the row index from the control name; for example,
        /// "sliderName_Left7" gives row 7. It repositions only when the device value changed, so
        /// between changes the user's drag is kept.
        /// </summary>
        protected virtual void GetMaxChargeVoltage(UIElement control)
        {
            Slider currentControl = control as Slider;
            if (currentControl != null)
            {
                double tempDouble = ReceiveFromDevice.parameter.uCharger.intVal;
                tempDouble = tempDouble / 100.0; // Division mit Fließkommazahl
                tempDouble = Math.Round(tempDouble, 1); // Runden auf 1 Dezimalstelle


                // Convert.ToInt16 throws if the name without the prefix is not a number.
                var pos = Convert.ToInt16(currentControl.Name.Replace("sliderName_Left", ""));
                //--- get array pos from string
                if (pos < 0 || pos >= VisuBuffer.parameterGeneralPageLeft.Count)
                    return;

                if (lastValue != tempDouble)
                {

                    // The index into limitDoubleValues is the slider position. For example, 2750
                    // becomes 27.5, which is entry 15 of the list 26.0, 26.1 and so on. A value
                    // not in the list leaves the slider where it is.
                    for (int i = 0; i < VisuBuffer.parameterGeneralPageLeft[pos].limitDoubleValues.Count; i++)
                    {
                        if (VisuBuffer.parameterGeneralPageLeft[pos].limitDoubleValues[i] == tempDouble)
                        {
                            currentControl.Value = i;
                            break;
                        }
                    }
                }

                lastValue = tempDouble;

                //wenn Autocharger ON dann combobox nicht mehr bedienbar
                currentControl.IsEnabled = !autoChargerControl;
            }
        }

        /// <summary>
        /// Adds the charge-voltage slider. Decimal steps give 26 exact values from 26.0 to 28.5.
        /// Converting each to double lets them compare equal to the rounded device value in
        /// GetMaxChargeVoltage.
        /// </summary>
        protected virtual void InitEndOfChargeVoltageLimit()
        {
            List<double> limitList = new List<double>();
            for (decimal i = 26.0M; i <= 28.5M; i += 0.1M)
                limitList.Add((double)i);

            // The slider row sits two numbers below the previous row. The extra increment after it
            // leaves one more number free before any following row.
            rowNmLeft++;
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                limitType = "slider",
                limitDoubleValues = limitList,
                sliderTextValue = SliderTextValueLabel,
                sliderTextLeft = SliderTextLeftLabel,
                sliderTextRight = SliderTextRightLabel,
                SetParameterFunction = TxPrepare.SetMaxChargeVoltage,
                GetParameterFunction = GetMaxChargeVoltage
            });

            rowNmLeft++;
        }


        /// <summary>
        /// Appends the name of storage module 1 to the storage-management title. It does this only
        /// when at least three ids were received and id 1 is nonzero. Line breaks in the name
        /// become spaces; for example, "A\nB" appears as "[A B]".
        /// </summary>
        protected virtual string SetMainStorageManagerLabel()
        {
			string label = AppData.languageItem[Config.langaugeActive].storageManagement;
            if (ReceiveFromDevice.id.Length > 2 && ReceiveFromDevice.id[1].intVal > 0)
            {
                string id = System.Text.RegularExpressions.Regex.Replace(VisuBuffer.slaveDeviceName[1], @"\r\n?|\n", " ");
				label += " [" + id + "]";
			}
            return label;
		}

        /// <summary>
        /// Adds the storage-management title two row numbers down, followed by the charge-current
        /// combobox and the charge-voltage slider.
        /// </summary>
        protected virtual void InitStorageManager()
        {
            //--- "Storage management":

            rowNmLeft++;
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft,
                labelText = SetMainStorageManagerLabel
            });


            //--- Set_CHARGE_CURRENT
            InitChargeCurrent();

            //--- slider "high_voltage_limit":
            InitEndOfChargeVoltageLimit();
        }


		#endregion

		#region DECODER

        /// <summary>
        /// Stores the event word and returns the footer text. The first matching state wins in this
        /// order: input voltage error, IPC idle, mains, buffer, fuse, hiccup, save mode. Standby
        /// and the IPC markers are applied afterwards. It also updates Config.pcShutdownActive and
        /// VisuBuffer.eventMessage.
        /// </summary>
        protected virtual string EventMessageDecoder(uint val)
        {
			string eventText = string.Empty;
			// Standby is recomputed from scratch for every word, so a word that no longer matches
			// clears it.
			standby = false;

			eventMessage.eventValue = val;
			if (eventMessage.InputVoltageError)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
			}
			else if (eventMessage.IpcShutdownIdleMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].ipcIdleMode;
			}
			else if (eventMessage.NetMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalMainOperation_Label;
			}
			else if (eventMessage.BufferMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label;
			}
			else if (eventMessage.FuseMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].overloadBehavior_FuseMode;
			}
			else if (eventMessage.HiccupMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].overloadBehavior_HiccupMode;
			}
			else if (eventMessage.SaveMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].savetyMode;
			}

			Config.pcShutdownActive = eventMessage.IpcShutdownIdleMode || eventMessage.BufferMode;

			// Standby is reported only for a word of exactly 128, where the output-off bit is the
			// only bit set, or in offline mode. For example, 128 gives the standby text, but 129
			// keeps the mains text.
			if ((eventMessage.OutputIsOff && val == 128) || VisuBuffer.offlineMode)
			{
				if (eventMessage.eventValue <= 0 || (!eventMessage.NetMode && !eventMessage.BufferMode) || VisuBuffer.offlineMode)
				{
					eventText = AppData.languageItem[Config.langaugeActive].standby;
					standby = true;
				}
			}
			// The IPC shutdown and delay markers are appended after the standby decision, so they
			// can follow the standby text too.
			if (eventMessage.IpcShutdownActive) eventText += " [" + AppData.languageItem[Config.langaugeActive].ipcSettungsSystem_Button + "]";
			if (eventMessage.shutdownDelayMode) eventText += " [" + AppData.languageItem[Config.langaugeActive].ipcDelayMode + "]";
			// The visual buffer gets the text without the develop-mode suffix. Only the returned
			// footer text carries "[Event=...]".
			VisuBuffer.eventMessage = eventText;
			if (Config.developMode) eventText += " [Event=" + val.ToString() + "]";
            return eventText;
		}

        /// <summary>
        /// Stores the status word. When the event word is 0, the boost-enable bit is cleared on the
        /// stored copy, so ControlDecoder disables both boost boxes.
        /// </summary>
        protected virtual void StatusDecoder(uint val)
        {
            statusMessage.statusValue = val;

			if (eventMessage.eventValue <= 0)
			{
				statusMessage.topBoostPowerBoost_canEnable = false;
			}

		}

        /// <summary>
        /// Maps the control word onto the five overload checkboxes and the two overload images. It
        /// then copies the charger-related bits into static flags. It returns early until
        /// Init_OverloadBehavior has filled the lists.
        /// </summary>
        protected virtual void ControlDecoder(uint val)
        {
			if (VisuBuffer.overloadCheckBox.Count < 1 || VisuBuffer.overloadImage.Count < 1)
				return;

			controlMessage.controlValue = val;

			// Offline mode sets the boost-enable bit. This runs after StatusDecoder in
			// UpdateValues and so overrides the bit that StatusDecoder cleared.
			if (VisuBuffer.offlineMode)
			{
				statusMessage.topBoostPowerBoost_canEnable = true;
			}


			// Both images are cleared first. Each is then assigned in every branch below.
			VisuBuffer.overloadImage[0].image = null;
			VisuBuffer.overloadImage[1].image = null;

			//-- Enable Boost Mode und Boost Power Mode
			VisuBuffer.overloadCheckBox[0].isChecked = controlMessage.enable_topBoostMode;
			// The boost boxes are enabled only when the status word allows boosts. The overcurrent
			// box below is always shown checked and enabled.
			VisuBuffer.overloadCheckBox[0].isEnabled = statusMessage.topBoostPowerBoost_canEnable;
			VisuBuffer.overloadCheckBox[0].visibility = true;

			VisuBuffer.overloadCheckBox[1].isChecked = controlMessage.enable_powerBoostMode;
			VisuBuffer.overloadCheckBox[1].isEnabled = statusMessage.topBoostPowerBoost_canEnable;
			VisuBuffer.overloadCheckBox[1].visibility = true;


			//-- Enable Overcurrent

			VisuBuffer.overloadCheckBox[2].isChecked = true;
			// The overcurrent box has no bit of its own. It always shows as checked, and
			// unchecking it is handled in SetDeviceControlOverload.
			VisuBuffer.overloadCheckBox[2].isEnabled = true;
			VisuBuffer.overloadCheckBox[2].visibility = true;

			//-- Enable Fuse and Hiccup Mode
			VisuBuffer.overloadCheckBox[3].isChecked = controlMessage.fuseMode;
			// The fuse and hiccup boxes show opposite states of the single fuse bit.
			VisuBuffer.overloadCheckBox[3].isEnabled = true;
			VisuBuffer.overloadCheckBox[3].visibility = true;

			// Hiccup is checked whenever the fuse bit is clear.
			VisuBuffer.overloadCheckBox[4].isChecked = !controlMessage.fuseMode;
			VisuBuffer.overloadCheckBox[4].isEnabled = true;
			VisuBuffer.overloadCheckBox[4].visibility = true;



			// Picks the boost image. Both boosts give topPowerBoost, top only gives topBoost,
			// power only gives powerBoost, and neither gives overCurrent.
			if (VisuBuffer.overloadCheckBox[0].isChecked)
			{
				if (VisuBuffer.overloadCheckBox[1].isChecked)
				{
					VisuBuffer.overloadImage[0].image = overloadImage.topPowerBoost;
				}
				else
				{
					VisuBuffer.overloadImage[0].image = overloadImage.topBoost;
				}

			}
			else if (VisuBuffer.overloadCheckBox[1].isChecked)
			{
				VisuBuffer.overloadImage[0].image = overloadImage.powerBoost;
			}
			else
			{
				VisuBuffer.overloadImage[0].image = overloadImage.overCurrent;
			}


			// The second image shows fuse mode when the fuse bit is set, otherwise hiccup mode.
			if (VisuBuffer.overloadCheckBox[3].isChecked)
			{
				VisuBuffer.overloadImage[1].image = overloadImage.fuseMode;
			}
			else
			{
				VisuBuffer.overloadImage[1].image = overloadImage.hiccupMode;
			}


			// These flags are read later by GetCheckBox_controlMessage, GetChargeCurrentSettings,
			// GetMaxChargeVoltage and SliderTextValueLabel.
			autoChargerControl = controlMessage.autoChargerControl;
			onlyChargerMode = controlMessage.enable_chargingMode;
			operationMode12Vol = controlMessage.operationMode12Volt;
		}


		/// <summary>
		/// Sets the poti-derived modes and IPC flags and returns the poti image path. Position 0
		/// uses index 0, like position 1. Any position above the image count returns an empty path.
		/// </summary>
		protected virtual string PotiDecoder(uint potiState)
        {
            rcMode = potiState == 1;
            customBufferTimeMode = potiState == 2;
            infiniteBufferTimeMode = potiState == 10;

            // IPC mode is shown and can be enabled only in RC mode (position 1). The max buffer
            // time field is enabled only in custom mode (position 2).
            VisuBuffer.ipcModeCanEnable = rcMode;
            VisuBuffer.ipcMode = rcMode;
            VisuBuffer.maxBufferTimeEnable = customBufferTimeMode;

            // Converts the 1-based position to a list index. For example, position 4 gives index
            // 3, which is "2.png".
            if (potiState > 0)
                potiState--;

            if (potiState >= potiImages.Count)
                return "";

            return potiImages[(int)potiState];
        }

		#endregion

		#region SIGNAL RELAY


        /// <summary>
        /// Decodes one relay's forwarding mask, which uses the same bit layout as the event word.
        /// It sets the switch image from the physical contact and the foot text from the events
        /// that are both forwarded and active. It mirrors the mask into the relay's checkbox column
        /// and sets Config.runProgram flags from the active events.
        /// </summary>
        protected virtual void SignalRelayDecoder(int portNm, uint portValue, bool relayContactClosed, ref string switchImage, ref string switchText)
        {
			// The relay's mask is read through the EventMessage layout, so each bit selects the
			// event forwarded to this relay.
			EventMessage signalMessage = new EventMessage { eventValue = portValue };

            string textFootRelay = string.Empty;
            byte contentByteSize = 0;
            bool relayClosed = relayContactClosed;
            // The switch picture follows the physical contact. The inverted-logic bit only flips
            // the state used for the texts below.
            switchImage = relayContactClosed ? Config.switchOnImage : Config.switchOffImage;

			if (signalMessage.InvertedLogic)
				relayClosed = !relayClosed;

			// Each text needs the contact closed after inversion, the event forwarded to this
			// relay and that event currently active. textFootRelay keeps the result of the last
			// matching call, and contentByteSize is passed by reference through every call.
			if (relayClosed && signalMessage.NetMode && eventMessage.NetMode)
				textFootRelay =  AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalMainOperation_Label);

			if (relayClosed && signalMessage.BufferMode && eventMessage.BufferMode)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label);

			if (relayClosed && signalMessage.IpcShutdownActive && eventMessage.IpcShutdownActive)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label);

			if (relayClosed && signalMessage.BufferModeNotPossible && eventMessage.BufferModeNotPossible)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalBufferModeNotPossible_Label);

			if (relayClosed && signalMessage.BufferVoltageLow && eventMessage.BufferVoltageLow)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label);

			if (relayClosed && signalMessage.BufferCapacityLess85Percent && eventMessage.BufferCapacityLess85Percent)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label);

			if (relayClosed && signalMessage.LifetimeExpired && eventMessage.LifetimeExpired)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalLiftimeWarningStorage_Label);

			if (relayClosed && signalMessage.OutputIsOff && eventMessage.OutputIsOff)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalOutputIsOff_Label);

			if (relayClosed && signalMessage.FuseMode && eventMessage.FuseMode)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalFuseMode_Label);

			if (relayClosed && signalMessage.HiccupMode && eventMessage.HiccupMode)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label);

			if (relayClosed && signalMessage.OverCurrent && eventMessage.OverCurrent)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalOvercuurent_Label);

			if (relayClosed && signalMessage.SaveMode && eventMessage.SaveMode)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalSaveMode);

			if (relayClosed && signalMessage.ChargingMode && eventMessage.ChargingMode)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].onlyChargerMode);

			if (relayClosed && signalMessage.InputVoltageError && eventMessage.InputVoltageError)
				textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label);

            if (relayClosed && signalMessage.deepDischargeProtection && eventMessage.deepDischargeProtection)
                textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].deepDischargeProtectionLabel);

            if (relayClosed && signalMessage.shutdownDelayMode && eventMessage.shutdownDelayMode)
                textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].shutdownMode);


            if (relayClosed && signalMessage.IpcShutdownIdleMode && eventMessage.IpcShutdownIdleMode)
                textFootRelay = AppData.SignalRelayTextFootArea(ref contentByteSize, AppData.languageItem[Config.langaugeActive].ipcIdleTime_Label);

            // The foot text is returned through the ref parameter into VisuBuffer.switchText for
            // this relay.
            switchText = textFootRelay;

			/*******************************************************************
			 * Loop over all Bits of receive_from_device.relay_port and set
			 * all NW_txt_relay_forwardings
			 *******************************************************************/

			VisuBuffer.relaySignal[portNm][0].isChecked = signalMessage.InvertedLogic;
            // Copies mask bits 0 to eventsCount - 1 into checkbox rows 1 to eventsCount, matching
            // Init_Signals. Row 0 was set above from bit 15. The bounds check skips ports or rows
            // that do not exist.
            for (int i = 0; i < eventsCount; i++)
            {
                if (portNm >= 0 && portNm < VisuBuffer.relaySignal.Length &&
                    i >= 0 && i + 1 < VisuBuffer.relaySignal[portNm].Count)
                {
                    VisuBuffer.relaySignal[portNm][i + 1].isChecked = ((signalMessage.eventValue & (1 << i)) != 0);
                }
            }

            // Runs for signal rows 1 to 15. Bit i of each runProgramEvents mask is tied to event
            // bit i - 1; for example, mask bit 2 with the buffer-mode bit (1) active sets
            // runProgram[j]. This code only ever sets the flag to true.
            for (int i = 1; i <= VisuBuffer.signalEvents.Count; i++)
			{
                for (int j = 0; j < 2; j++)
                {
                    if ((Config.runProgramEvents[j] & (1 << i)) > 0)
						if ((eventMessage.eventValue & (1 << (i - 1))) > 0)
							Config.runProgram[j] = true;
				}
			}
		}


        /// <summary>
        /// Feeds each relay's contact bit from the status word and its forwarding mask into
        /// SignalRelayDecoder. Relays 0, 1 and 2 use status bits 5, 6 and 7.
        /// </summary>
        protected virtual void SignalRelays()
        {
            bool contactClosed = false;
            for (int i = 0; i < VisuBuffer.signalRelaysCount; i++)
            {
                if (i == 0)
                    contactClosed = statusMessage.relay_13_14_contactClosed;
                else if (i == 1)
                    contactClosed = statusMessage.relay_13_24_contactClosed;
                else if (i == 2)
                    contactClosed = statusMessage.relay_13_34_contactClosed;

                // The image and text are written in place into the VisuBuffer arrays at this
                // relay's index.
                SignalRelayDecoder(i, ReceiveFromDevice.relayPort[i].intVal, contactClosed, ref VisuBuffer.switchImage[i], ref VisuBuffer.switchText[i]);
            }
        }

        #endregion

        #region UPDATE VALUES

        /// <summary>
        /// Periodic refresh. It fixes the module count and charge flags first, because the LED
        /// managers read them. Then it runs the LEDs, the decoders, the relays, the poti and the
        /// event text, in that order. It ends by picking device and storage images and loading
        /// details through CommonUpsClass.
        /// </summary>
        public void UpdateValues()
        {
            // During a firmware update the device is treated as standby with an event word of 0
            // and no modules. All LEDs are then hidden and the storage slots emptied.
            if (VisuBuffer.fwUpdate_isRunning)
            {
                standby = true;
                eventMessage.eventValue = 0;
                ReceiveFromDevice.numberOfSubModules = 0;
            }

            // standby still holds the value from the previous EventMessageDecoder, or the forced
            // value above.
            VisuBuffer.standby = standby;
            CommonUpsClass.ClearPreviousValues();
            CommonUpsClass.CheckRestoreParameters();
            // Parameter edits are blocked while an IPC shutdown is active or in IPC idle mode.
            VisuBuffer.protectParameterChanging = eventMessage.IpcShutdownActive || eventMessage.IpcShutdownIdleMode;

            numberOfSubModules = ReceiveFromDevice.numberOfSubModules;
            // A received count of 2 or more is reduced to 0, so the count used here is either 0 or
            // 1.
            if (ReceiveFromDevice.numberOfSubModules >= 2)
                numberOfSubModules = 0;

            // For example, with iCharger at 25 and the floor at 10, charging is active,
            // discharging is then false whatever iout shows, and a count of 0 is raised to 1
            // below.
            chargeActiv = ReceiveFromDevice.iCharger.intVal > minNoiseCurrent;
            dischargeActiv = ReceiveFromDevice.iout.intVal > minNoiseCurrent && !chargeActiv;
            if (chargeActiv && numberOfSubModules < 1)
                numberOfSubModules = 1;

            // The LED managers run before StatusDecoder and EventMessageDecoder, so they use the
            // status and event words stored in the previous cycle.
            ManageLedRed();
            ManageLedYellow();
            ManageLedGreen();
            // StatusDecoder must run before ControlDecoder, which reads the boost-enable bit and
            // may override it in offline mode.
            StatusDecoder(ReceiveFromDevice.statusMessage.intVal);
            ControlDecoder(ReceiveFromDevice.controlMessage.intVal);
            SignalRelays();

            VisuBuffer.potiImage = PotiDecoder(ReceiveFromDevice.poti.intVal);
            // The event text is decoded last. From here on, eventMessage holds the current word
            // for the image choices below.
            VisuBuffer.footerStatus1 = EventMessageDecoder(ReceiveFromDevice.eventMessage.intVal);

            CommonUpsClass.bufferCapacityLess85Percent = eventMessage.BufferCapacityLess85Percent;
            CommonUpsClass.chargeActiv = chargeActiv;

            // Only the first temperature reading is converted into the unit currently selected.
            VisuBuffer.deviceTemperaturLabel = CommonUpsClass.TemperaturConverter(ReceiveFromDevice.temperatur[0].intVal, Config.temperatureUnitActive);
            VisuBuffer.deviceInfoSymbolImage[0] = Config.infoSymbolImage;

            //--- device image
            if (standby)
                VisuBuffer.deviceSymbolImage = statusImage.noOperation;
            else if (eventMessage.eventValue == 0 || eventMessage.IpcShutdownIdleMode)
                VisuBuffer.deviceSymbolImage = statusImage.noOperation;

            // The fault states are checked first in this chain, so they override the noOperation
            // image chosen just above for standby or an empty event word.
            if (eventMessage.SaveMode || eventMessage.InputVoltageError)
            {
                if (numberOfSubModules > 0)
                    VisuBuffer.deviceSymbolImage = statusImage.over_current;
                else
                    VisuBuffer.deviceSymbolImage = statusImage.over_current_onlyMaster;
            }
            else if (eventMessage.FuseMode || eventMessage.HiccupMode)
            {
                // Fuse and hiccup both use the hiccup picture, whatever the module count.
                VisuBuffer.deviceSymbolImage = statusImage.hiccup_only_master;
            }
            else if (eventMessage.NetMode)
            {
                // The mains image depends on whether a storage module is counted.
                if (numberOfSubModules > 0)
                    VisuBuffer.deviceSymbolImage = statusImage.net_mode;
                else
                    VisuBuffer.deviceSymbolImage = statusImage.net_mode_onlyMaster;

                // The charging prefix is set before the storage value is appended, so the label
                // becomes "charging\n" followed by the value.
                if (eventMessage.ChargingMode)
                    VisuBuffer.deviceStorageLabel = AppData.languageItem[Config.langaugeActive].charging + "\n";

                if (numberOfSubModules > 0)
                    VisuBuffer.deviceStorageLabel += CommonUpsClass.CalcDeviceStorageValue_NetMode();
            }
            else if (eventMessage.ChargingMode)
            {
                // Charging-only mode without mains has its own picture.
                VisuBuffer.deviceSymbolImage = statusImage.only_charge_mode;
            }
            else if (eventMessage.BufferMode || eventMessage.IpcShutdownActive)
            {
                if (numberOfSubModules > 0)
                    VisuBuffer.deviceSymbolImage = statusImage.buffer_mode;
                else
                    VisuBuffer.deviceSymbolImage = statusImage.buffer_onlyMaster;

                // In buffer mode the label is replaced by the discharging prefix rather than
                // appended to.
                VisuBuffer.deviceStorageLabel = AppData.languageItem[Config.langaugeActive].discharging + "\n";
            }

            // A device image that is still empty after the chain falls back to noOperation.
            if (VisuBuffer.deviceSymbolImage == string.Empty)
                VisuBuffer.deviceSymbolImage = statusImage.noOperation;

            // In develop mode the raw charger voltage text is added when it is above the voltage
            // floor, for example "\n27.5 V".
            if (Config.developMode)
                VisuBuffer.deviceStorageLabel += ReceiveFromDevice.uCharger.intVal > minNoiseVoltage ? "\n" + ReceiveFromDevice.uCharger.textVal + " V" : "";

            // The storage label moves left on mains and is centred otherwise.
            VisuBuffer.moveLeft_deviceStorageLabel = eventMessage.NetMode;
            CommonUpsClass.LoadDeviceDetails();

            //--- storage images
            for (int i = 0; i < VisuBuffer.storageSymbolImage.Length; i++)
            {
                // Slot 0 always ends empty: either this condition applies, or the i ≥ 1 test
                // fails. Standby, an event word of 0 and IPC idle mode empty every slot.
                if (standby || eventMessage.eventValue == 0 || eventMessage.IpcShutdownIdleMode)
                {
                    VisuBuffer.storageSymbolImage[i] = string.Empty;
                }
                else if (i >= 1 && i < ReceiveFromDevice.id.Length && i <= numberOfSubModules)
                {
                    // An expired lifetime bit together with zero or negative remaining lifetime
                    // for the module shows the warning picture before any charging state.
                    if (ReceiveFromDevice.remainingLifeTime[i].intVal <= 0 && eventMessage.LifetimeExpired)
                    {
                        VisuBuffer.storageSymbolImage[i] = storageImage.batAchtung;
                    }
                    else if (eventMessage.NetMode || eventMessage.ChargingMode)
                    {
                        // While charging, the charging picture appears only when the adjusted
                        // count equals the received count, that is, when exactly one module was
                        // received. A count forced from 0 to 1 by the charger current shows the
                        // warning picture instead.
                        if (chargeActiv)
                            VisuBuffer.storageSymbolImage[i] = numberOfSubModules == ReceiveFromDevice.numberOfSubModules ? storageImage.batLaden : storageImage.batAchtung;
                        else
                            VisuBuffer.storageSymbolImage[i] = storageImage.batVoll;
                    }
                    else if (eventMessage.BufferMode || eventMessage.IpcShutdownActive)
                    {
                        // In buffer mode or during an IPC shutdown the module shows discharging.
                        // In any other state the slot keeps its previous image.
                        VisuBuffer.storageSymbolImage[i] = storageImage.batEntladen;
                    }
                }
                else
                {
                    // Slots beyond the received ids or the adjusted module count are emptied.
                    // Because the count is at most 1, only slot 1 can show a battery.
                    VisuBuffer.storageSymbolImage[i] = string.Empty;
                }
            }

            CommonUpsClass.LoadSlaveDetails();
        }

        #endregion

		#region INIT SUBMODULS

		/// <summary>
		/// Explicit layout with a single uint at offset 0. The properties are just named bit tests
		/// on that word. Bit n is read as (eventValue &amp; (1 &lt;&lt; n)) != 0.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		protected struct EventMessage
        {
            [FieldOffset(0)] public uint eventValue;

            public bool NetMode => GetBit(0);
            public bool BufferMode => GetBit(1);
            public bool IpcShutdownActive => GetBit(2);
            public bool BufferModeNotPossible => GetBit(3);
            public bool BufferVoltageLow => GetBit(4);

            /// <summary>
            /// The only writable event bit, so code can set or clear bit 5 on the stored word.
            /// </summary>
            public bool BufferCapacityLess85Percent
            {
                get => GetBit(5);
                set => SetBit(5, value);
            }
            public bool LifetimeExpired => GetBit(6);
            public bool OutputIsOff => GetBit(7);
            public bool FuseMode => GetBit(8);
            public bool HiccupMode => GetBit(9);
            public bool OverCurrent => GetBit(10);
            public bool TemperatureTracking => GetBit(11);
            public bool HardwareError => GetBit(12);
            public bool SaveMode => GetBit(13);
            public bool ChargingMode => GetBit(14);
            /// <summary>
            /// Bit 15 marks inverted relay logic in a relay mask. Init_Signals maps it to row 0.
            /// </summary>
            public bool InvertedLogic => GetBit(15);

            /// <summary>
            /// Bits 16 to 19 lie above the 16-bit range and are not mirrored into the relay
            /// checkbox rows.
            /// </summary>
            public bool InputVoltageError => GetBit(16);
            public bool deepDischargeProtection => GetBit(17);
            public bool shutdownDelayMode => GetBit(18);
            public bool IpcShutdownIdleMode => GetBit(19);

            /// <summary>
            /// The shift is done on an int. For positions up to 30 the mask is positive and the
            /// &amp; with the uint works as a plain bit test.
            /// </summary>
            private bool GetBit(int position) => (eventValue & (1 << position)) != 0;
            private void SetBit(int position, bool value)
            {
                if (value)
                    eventValue |= (uint)(1 << position);
                else
                    eventValue &= ~(uint)(1 << position);
            }
        }


        /// <summary>
        /// Image paths chosen by UpdateValues for the device symbol. The master-only variants are
        /// used when no storage module is counted.
        /// </summary>
        protected struct StatusImages
        {
            public string net_mode_onlyMaster;
            public string net_mode;
            public string only_charge_mode;
            public string buffer_onlyMaster;
            public string buffer_mode;
            public string hiccup_only_master;
            public string noOperation;
            public string over_current_onlyMaster;
            public string over_current;
        }


        /// <summary>
        /// Storage picture paths for one module slot. UpdateValues picks charging, full,
        /// discharging or the warning picture.
        /// </summary>
        protected struct StorageImages
        {
            public string batEntladen;
            public string batLaden;
            public string batVoll;
            public string bat85Prozent;
            public string batAchtung;
            public string batLeer;
        }

        /// <summary>
        /// Status word as the same kind of bit view. Bits 0 to 7 are read-only device flags. Bits 8
        /// to 10 can also be written, which StatusDecoder and ControlDecoder use for the
        /// boost-enable bit.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        protected struct StatusMessage
        {
            [FieldOffset(0)] public uint statusValue;

            public bool r1_r2_bridge => GetBit(0);
            public bool noBat => GetBit(1);
            public bool ledGreen => GetBit(2);
            public bool ledYellow => GetBit(3);
            public bool ledRed => GetBit(4);
            public bool relay_13_14_contactClosed => GetBit(5);
            public bool relay_13_24_contactClosed => GetBit(6);
            public bool relay_13_34_contactClosed => GetBit(7);

            /// <summary>
            /// Cleared by StatusDecoder when the event word is 0 and set by ControlDecoder in
            /// offline mode. It controls whether both boost boxes are enabled.
            /// </summary>
            public bool topBoostPowerBoost_canEnable
            {
                get => GetBit(8);
                set => SetBit(8, value);
            }
            public bool chargerAvailable
            {
                get => GetBit(9);
                set => SetBit(9, value);
            }
            public bool chargingMode_canEnable
            {
                get => GetBit(10);
                set => SetBit(10, value);
            }

            private bool GetBit(int position) => (statusValue & (1 << position)) != 0;
            private void SetBit(int position, bool value)
            {
                if (value)
                    statusValue |= (uint)(1 << position);
                else
                    statusValue &= ~(uint)(1 << position);
            }
        }



        /// <summary>
        /// Control word as a bit view. The bit positions come from ControlMessageBits, so the
        /// getters and the checkbox handlers share one mapping.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        protected struct ControlMessage
        {
            [FieldOffset(0)] public uint controlValue;

            public bool autoChargerControl => GetBit((int)ControlMessageBits.autoChargerControlBit);
            public bool fuseMode => GetBit((int)ControlMessageBits.fuseModeBit);
            public bool enable_powerBoostMode => GetBit((int)ControlMessageBits.powerBoostBit);
            /// <summary>
            /// Top boost is the only writable control bit in this struct.
            /// </summary>
            public bool enable_topBoostMode { 
                get => GetBit((int)ControlMessageBits.topBoostBit);
                set => SetBit((int)ControlMessageBits.topBoostBit, value);
            }
            public bool enable_chargingMode => GetBit((int)ControlMessageBits.onlyChargerModeBit);
            public bool operationMode12Volt => GetBit((int)ControlMessageBits.operationMode12VoltBit);

            private bool GetBit(int position) => (controlValue & (1 << position)) != 0;
            private void SetBit(int position, bool value)
            {
                if (value)
                    controlValue |= (uint)(1 << position);
                else
                    controlValue &= ~(uint)(1 << position);
            }
        }


        /// <summary>
        /// Bit positions in the control word. The checkbox rows use them as event numbers, and
        /// SetCheckBox_controlMessage passes them straight to AppData.SetBit.
        /// </summary>
        protected enum ControlMessageBits
        {
			autoChargerControlBit = 0,
			fuseModeBit = 1,
			powerBoostBit = 2,
			topBoostBit = 3,
			onlyChargerModeBit = 7,
			operationMode12VoltBit = 15,
        }

        /// <summary>
        /// Event numbers for checkboxes that have no bit of their own. They lie above any bit of a
        /// 32-bit word, and the handlers in this class intercept them before any SetBit call.
        /// </summary>
        protected enum OverloadDummyBits
        {
            fuseHiccup = 100,
            overcurrent = 101,
            checkBoxBufferTimeVDE = 102
        }
        /// <summary>
        /// Overload bitmaps loaded once in InitDeviceImages. ControlDecoder assigns them to the two
        /// overload image slots.
        /// </summary>
        protected struct OverloadImages
        {
            public BitmapImage topBoost;
            public BitmapImage powerBoost;
            public BitmapImage topPowerBoost;
            public BitmapImage overCurrent;
            public BitmapImage fuseMode;
            public BitmapImage hiccupMode;
        }


        #endregion
    }
}
