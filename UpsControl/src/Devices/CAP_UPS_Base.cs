/*
 * Base behaviour for capacitor-buffered UPS models. Once per device selection it builds the
 * parameter, signal-relay, overload and IPC rows in VisuBuffer; on each refresh it turns the raw
 * words in ReceiveFromDevice into LED states, footer texts and status and storage images.
 * InitDevice empties the shared VisuBuffer lists and row counters, calls the abstract
 * InitBackupBuffer, then calls InitMaster and InitSlaves, whose Init steps append rows in a fixed
 * order that later index-based code relies on. UpdateValues is the refresh path: LED managers,
 * status and control decoders, relay decoder, poti and event decoders, then image selection.
 * Images, flags and row counters are static and so shared by every instance, while the three
 * bit-field messages belong to each instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using UpsControl.Communication.BlockLink;
using UpsControl.Communication;
using System.Runtime.CompilerServices;
using System;

namespace UpsControl.Devices
{
    /// <summary>
    /// Subclasses must supply InitBackupBuffer and ReadyForFwUpdate and may override any virtual
    /// step. The base versions fix two signal relays, thirteen event rows plus an inverted-logic
    /// row, and five overload checkboxes.
    /// </summary>
    abstract class CAP_UPS_Base : UpsDevice
    {
  		/// <summary>
  		/// Number of event bits shown per relay. InitDevice sets it to 13; Init_Signals builds
  		/// eventsCount + 1 rows, with row 0 for inverted logic, and SignalRelayDecoder maps bits 0
  		/// to eventsCount - 1 onto rows 1 to eventsCount.
  		/// </summary>
  		protected static uint eventsCount;
        /// <summary>
        /// Raw threshold, set to 50 in InitDevice, below which charger current and voltage readings
        /// are left out of the storage label. It is compared with the raw intVal, not with the
        /// formatted text.
        /// </summary>
        protected static uint minNoiseCurrent;
        /// <summary>
        /// Image paths filled by the Init*Images methods; because these fields are static, a second
        /// device initialisation overwrites them for every instance.
        /// </summary>
        protected static StatusImages statusImage;
        protected static StorageImages storageImage;
        protected static ArrowImages arrowImages;
        protected static OverloadImages overloadImage;

		// Flags
		protected static bool maintenanceMode = false;
		/// <summary>
		/// Set by EventMessageDecoder and copied to VisuBuffer.standby at the start of the next
		/// UpdateValues, so the view shows the standby state decoded in the previous refresh.
		/// maintenanceMode is set by PotiDecoder when the raw poti position is 4.
		/// </summary>
		protected static bool standby = false;

		// Row numbers
		protected static int rowNmLeft = 0;
		/// <summary>
		/// Row counters for the left parameter column and the right signal column. Each Init step
		/// increments a counter before adding its row, so rows start at 1, and InitDevice resets
		/// both counters to 0.
		/// </summary>
		protected static int rowNmRight = 0;

		// Variables
		protected static string devicePath = String.Empty;
		protected static readonly List<string> potiImages = new List<string>();
		protected static uint numberOfSubModules = 0;
		/// <summary>
		/// Last raw cell voltage applied to the slider in GetCellVoltage1. The slider is
		/// repositioned only when the received value differs from this, so between changes the
		/// slider keeps whatever position it has.
		/// </summary>
		private static uint cellVoltage1 = 0;

		// Structures
		protected EventMessage eventMessage = new EventMessage { eventValue = 0 };
        /// <summary>
        /// Per-instance decoded copies of the device words: EventMessageDecoder loads eventMessage,
        /// StatusDecoder loads statusMessage and ControlDecoder loads controlMessage. The LED
        /// managers and tooltip functions read whatever these held after the last decode.
        /// </summary>
        protected StatusMessage statusMessage = new StatusMessage { statusValue = 0 };
        protected ControlMessage controlMessage = new ControlMessage { controlValue = 0 };


		/// <summary>
		/// A single uint at offset 0 with one read-only property per bit; bits 13, 14 and 16 to 18
		/// have no property. The same struct decodes both the live event word and, in
		/// SignalRelayDecoder, each relay's event mask, so a bit means the same event in both.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		protected struct EventMessage
        {
            [FieldOffset(0)] 
            public uint eventValue;

			public bool NetMode => GetBit(0);
			public bool IpcShutdownActive => GetBit(1);
			public bool BufferMode => GetBit(2);
			public bool InputVoltageError => GetBit(3);
			public bool BufferModeNotPossible => GetBit(4);
			public bool OutputIsOff => GetBit(5);
			public bool BufferVoltageLow => GetBit(6);
			public bool BufferCapacityLess85Percent => GetBit(7);
			public bool FuseMode => GetBit(8);
			public bool HiccupMode => GetBit(9);
			public bool LifetimeExpired => GetBit(10);
			public bool ConstantCurrentMode => GetBit(11);
			public bool StateOfChargeMonitoring => GetBit(12);
			public bool InvertedLogic => GetBit(15);
			public bool IpcShutdownIdleMode => GetBit(19);
			public bool IpcShutdownDelayMode => GetBit(20);
			public bool OverCellVoltage => GetBit(21);


			private bool GetBit(int position)
            {
                // 1 << position is an int shift; for the positions used here, at most 21, the mask
                // is positive, and the AND with the uint is non-zero exactly when the bit is set.
                // Example: eventValue 0x24 sets bits 2 and 5, so BufferMode and OutputIsOff are
                // true.
                return (eventValue & (1 << position)) != 0;
            }
		}

		/// <summary>
		/// Unlike the other two messages, this one has two writable bits,
		/// topBoostPowerBoost_canEnable and discharging. StatusDecoder and ControlDecoder overwrite
		/// them after loading the raw word, and the changes stay in this copy without reaching
		/// ReceiveFromDevice.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		protected struct StatusMessage
        {
            [FieldOffset(0)]
            public uint statusValue;

            public bool r1_r2_bridge => GetBit(0);
            public bool capacityOversizeWarning => GetBit(1);
            public bool ledGreen => GetBit(2);
            public bool ledYellow => GetBit(3);
            public bool ledRed => GetBit(4);
            public bool relay_13_14_contactClosed => GetBit(5);
            public bool relay_13_24_contactClosed => GetBit(6);
            public bool topBoostPowerBoost_canEnable { get => GetBit(8); set => SetBit(8, value); }
            public bool fuseMode_canReset => GetBit(9);
            public bool communicationWithSubDevice => GetBit(10);
            public bool charging => GetBit(11);
            public bool discharging { get => GetBit(12); set => SetBit(12, value); }
            public bool chargerTemperatureDerating => GetBit(13);
            public bool chargerUndervoltageDerating => GetBit(14);
            public bool chargerCycleLock => GetBit(25);

			private bool GetBit(int position)
            {
                return (statusValue & (1 << position)) != 0;
            }

			private void SetBit(int position, bool value)
			{
				// Example: with statusValue 0x1000, SetBit(12, false) ANDs with ~0x1000 and yields
				// 0; SetBit(8, true) on 0 yields 0x100.
				statusValue = value ? statusValue | (uint)(1 << position) : statusValue & ~(uint)(1 << position);
			}
		}

		/// <summary>
		/// Read-only view of the control word. Its bit positions come from ControlMessageBits, so
		/// the decoder and the checkbox eventNm values agree.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		protected struct ControlMessage
        {
            [FieldOffset(0)]
            public uint controlValue;   

            public bool fuseMode_reset         => GetBit((int)ControlMessageBits.fuseModeRestBit);  
            public bool fuseMode              => GetBit((int)ControlMessageBits.fuseModeBit);  
            public bool enable_ipcMode        => GetBit((int)ControlMessageBits.ipcModeBit);  
            public bool enable_topBoostMode   => GetBit((int)ControlMessageBits.topBoostBit);  
            public bool enable_powerBoostMode => GetBit((int)ControlMessageBits.powerBoostBit);  
            
			private bool GetBit(int position)
            {
                return (controlValue & (1 << position)) != 0;
            }
        }

		/// <summary>
		/// Values are bit positions in the control word. They serve both for decoding and as
		/// eventNm in the overload and IPC parameters that are written back through AppData.SetBit.
		/// </summary>
		protected enum ControlMessageBits
		{
			fuseModeRestBit = 0,
			fuseModeBit = 1,
			ipcModeBit = 2,
			topBoostBit = 3,
			powerBoostBit = 4
		}

	    /// <summary>
	    /// Marker values for checkboxes that have no control bit of their own. 100 and 101 lie
	    /// outside a 32-bit word; SetDeviceControlOverload branches on them and writes only real
	    /// bits, the fuse bit or the boost bits, instead.
	    /// </summary>
	    protected enum OverloadDummyBits
	    {
            fuseHiccup = 100,
            overcurrent = 101
		}

        protected struct ArrowImages
        {
            public string communicationArrow;
            public string leftArrow;
            public string rightArrow;
        }

		/// <summary>
		/// Holds loaded bitmaps rather than paths, because ControlDecoder assigns them straight to
		/// the VisuBuffer.overloadImage entries.
		/// </summary>
		protected struct OverloadImages
        {
            public System.Windows.Media.Imaging.BitmapImage topBoost;
            public System.Windows.Media.Imaging.BitmapImage powerBoost;
            public System.Windows.Media.Imaging.BitmapImage topPowerBoost;
            public System.Windows.Media.Imaging.BitmapImage overCurrent;
            public System.Windows.Media.Imaging.BitmapImage fuseMode;
            public System.Windows.Media.Imaging.BitmapImage hiccupMode;
        }

		protected struct StatusImages
        {
            public string net_mode_onlyMaster;
            public string net_mode;
            public string net_mode_communication;
            public string constant_current_mode;
            public string buffer_onlyMaster;
            public string buffer_mode;
            public string hiccup_only_master;
            public string noOperation;
        }

		protected struct StorageImages
        {
            public string capEntladen;
            public string capLaden;
            public string capVoll;
            public string cap85Prozent;
            public string capAchtung;
            public string capLeer;
        }

		// Initialisierung
		public abstract bool ReadyForFwUpdate();
		protected abstract void InitBackupBuffer();

		/// <summary>
		/// Status images are kept as paths and overload images as loaded bitmaps. Both sit under
		/// devicePath inside Config.imagesPath, so devicePath must be set before this runs.
		/// </summary>
		protected virtual void InitDeviceImages()
        {
			statusImage.net_mode_onlyMaster = Path.Combine(Config.imagesPath, devicePath, "status", "net_mode_onlyMaster.gif");
            statusImage.net_mode = Path.Combine(Config.imagesPath, devicePath, "status", "net_mode.gif");
            statusImage.net_mode_communication = Path.Combine(Config.imagesPath, devicePath, "status", "net_mode_kommunikation.gif");
            statusImage.constant_current_mode = Path.Combine(Config.imagesPath, devicePath, "status", "constantCurrentMode.gif");
            statusImage.buffer_onlyMaster = Path.Combine(Config.imagesPath, devicePath, "status", "buffer_mode_onlyMaster.gif");
            statusImage.buffer_mode = Path.Combine(Config.imagesPath, devicePath, "status", "buffer_mode.gif");
            statusImage.noOperation = Path.Combine(Config.imagesPath, devicePath, "status", "off_operation.gif");
            statusImage.hiccup_only_master = Path.Combine(Config.imagesPath, devicePath, "status", "hiccup_mode_only_master.gif");

            overloadImage.topBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "top.png"));
            overloadImage.powerBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "power.png"));
            overloadImage.topPowerBoost = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "topPower.png"));
            overloadImage.overCurrent = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "overCurrent.png"));
            overloadImage.fuseMode = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "fuse.png"));
            overloadImage.hiccupMode = AppData.LoadImage(Path.Combine(Config.imagesPath, devicePath, "overload", "Hicup.png"));
        }
		

		/// <summary>
		/// Storage images come from a fixed folder under Config.imagesPath rather than from
		/// devicePath, and InitSlaves sets them up.
		/// </summary>
		protected virtual void InitStorageImages()
        {
            var storagePath = "company\\block\\capacitor";
			storageImage.capEntladen = Path.Combine(Config.imagesPath, storagePath, "Elko_entladen.gif");
            storageImage.capLaden = Path.Combine(Config.imagesPath, storagePath, "Elko_laden.gif");
            storageImage.capVoll = Path.Combine(Config.imagesPath, storagePath, "Elko_voll.png");
			storageImage.cap85Prozent = Path.Combine(Config.imagesPath, storagePath, "Elko_85prozent.png");
			storageImage.capAchtung = Path.Combine(Config.imagesPath, storagePath, "Elko_Achtung.png");
			storageImage.capLeer = Path.Combine(Config.imagesPath, storagePath, "Elko_leer.png");
        }

		/// <summary>
		/// Arrow images likewise ignore devicePath. UpdateValues places them between sub-module
		/// storage images.
		/// </summary>
		protected virtual void InitArrowsImages()
        {
            var arrowFilepath = "pfeile";
			arrowImages.communicationArrow = Path.Combine(Config.imagesPath, arrowFilepath, "kommunikation.gif");
			arrowImages.leftArrow = Path.Combine(Config.imagesPath, arrowFilepath, "pfeilNachLinks.png");
			arrowImages.rightArrow = Path.Combine(Config.imagesPath, arrowFilepath, "pfeilNachRechts.png");
		}

		/// <summary>
		/// Exactly six positions are loaded, and PotiDecoder indexes into this list. The list is
		/// static, so it is cleared first and a repeated call loads the new model's six entries.
		/// </summary>
		protected virtual void InitPotiImages()
        {
            var potiFilePath = "poti";
			potiImages.Clear();
			potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "1.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "2.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "3.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "4.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "5.png"));
            potiImages.Add(Path.Combine(Config.imagesPath, devicePath, potiFilePath, "6.png"));
			// Shows the first position until PotiDecoder supplies one from the device.
			VisuBuffer.potiImage = potiImages[0];
        }

		protected virtual void InitLedImages()
        {
            // The names are copied as strings for the language active at this moment. Unlike the
            // labelText delegates used elsewhere, they do not follow a later language switch
            // unless initialisation runs again.
            VisuBuffer.ledAlarmName = AppData.languageItem[Config.langaugeActive].redLedName;
			VisuBuffer.ledChargerName = AppData.languageItem[Config.langaugeActive].yellowLedName;
			VisuBuffer.ledDcOkName = AppData.languageItem[Config.langaugeActive].greenLedName;
		}

		protected virtual void InitRelaisImages()
        {
            // Entries 0 and 1 name the two relays that Init_Signals and SignalRelays handle, and
            // entry 2 is left blank; switchName must already hold at least three entries.
            VisuBuffer.switchName[0] = AppData.languageItem[Config.langaugeActive].signal14_Name;
            VisuBuffer.switchName[1] = AppData.languageItem[Config.langaugeActive].signal24_Name;
            VisuBuffer.switchName[2] = "";
        }

		// Overload Behavior
		protected virtual bool SetDeviceControlOverload(int pos)
        {
            // pos is the index in overloadCheckBox as built by Init_OverloadBehavior: 0 top boost,
            // 1 power boost, 2 overcurrent, 3 fuse mode, 4 hiccup. Out-of-range or hidden entries
            // return false without touching the control word. Otherwise the change is written into
            // ReceiveFromDevice.controlMessage.intVal, which ControlDecoder reads back on the next
            // refresh.
            if (pos >= VisuBuffer.overloadCheckBox.Count) return false;
            if (VisuBuffer.overloadCheckBox[pos].visibility == false) return false;

            uint tmpVal = 0;

            // Fuse mode and hiccup are two views of one fuse bit. Checking fuse at pos 3 writes
            // the bit from the checkbox state and sets the hiccup box at pos + 1 to the opposite
            // state.
            if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)ControlMessageBits.fuseModeBit)
            {
                tmpVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos].eventNm, VisuBuffer.overloadCheckBox[pos].isChecked);
                ReceiveFromDevice.controlMessage.intVal = tmpVal;
                VisuBuffer.overloadCheckBox[pos + 1].isChecked = !VisuBuffer.overloadCheckBox[pos].isChecked;
            }
            else if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)OverloadDummyBits.fuseHiccup)
            {
                // Hiccup at pos 4 has no bit of its own. The fuse box at pos - 1 is set to the
                // opposite of hiccup, and the fuse bit is written from it. Example: checking
                // hiccup unchecks the fuse box and passes false for bit 1.
                VisuBuffer.overloadCheckBox[pos - 1].isChecked = !VisuBuffer.overloadCheckBox[pos].isChecked;
                tmpVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos - 1].eventNm, VisuBuffer.overloadCheckBox[pos - 1].isChecked);
                ReceiveFromDevice.controlMessage.intVal = tmpVal;
                return true;
            }
            else if (VisuBuffer.overloadCheckBox[pos].eventNm == (int)OverloadDummyBits.overcurrent)
            {
                // Checking overcurrent unchecks both boost boxes, indices 0 and 1, and writes both
                // boost bits in one update. Unchecking it returns false and changes nothing, and
                // ControlDecoder shows it checked again on the next refresh.
                if (VisuBuffer.overloadCheckBox[pos].isChecked == true)
                {
                    VisuBuffer.overloadCheckBox[0].isChecked = false;
                    tmpVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[0].eventNm, VisuBuffer.overloadCheckBox[0].isChecked);
                    VisuBuffer.overloadCheckBox[1].isChecked = false;
                    tmpVal = AppData.SetBit(tmpVal, VisuBuffer.overloadCheckBox[1].eventNm, VisuBuffer.overloadCheckBox[1].isChecked);
                    ReceiveFromDevice.controlMessage.intVal = tmpVal;
                    return true;
                }

                return false;
            }
            else
            {
                // Top boost and power boost map one-to-one onto their own bits, taken from the
                // checkbox's eventNm.
                tmpVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos].eventNm, VisuBuffer.overloadCheckBox[pos].isChecked);
                ReceiveFromDevice.controlMessage.intVal = tmpVal;
            }
            return true;
        }

		protected virtual string OverloadToolTipsText()
		{
			// Tooltip for the first info image, chosen from the boost bits that ControlDecoder
			// last decoded: both set, top only, or power only each have a text. With neither set,
			// the code falls through to the infinity sign.
			if (controlMessage.enable_topBoostMode)
			{
				if (controlMessage.enable_powerBoostMode)
				{
					return "t1 = 55ms \nt2 = 5s";
				}
				else
				{
					return "t1 = 55ms";
				}
			}
			else
			{
				if (controlMessage.enable_powerBoostMode)
				{
					return "t1 = 5s";
				}
			}
			return "∞";
		}

		protected virtual string RestartToolTipsText()
		{
			// The fuse bit chooses between texts with a single time and variants that add a second
			// restart time. Within each group, both boosts, top boost only, and the remaining
			// cases (power boost or no boost) each select the first time.
			if (controlMessage.fuseMode)
			{
				if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
				{
					return "t1 = 5s + 55ms";
				}
				else if(controlMessage.enable_topBoostMode)
				{
					return "t1 = 55ms";
				}
				else
				{
					return "t1 = 5s";
				}
			}
			else
			{
				if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
				{
					return "t1 = 5s + 55ms \nt2 = 20s";
				}
				else if (controlMessage.enable_topBoostMode)
				{
					return "t1 = 55ms \nt2 = 20s";
				}
				else
				{
					return "t1 = 5s \nt2 = 20s";
				}
			}
		}

		protected virtual string SetTopBoostLabel()
		{
			// Label delegates are stored in parameters and called by the view, so each call reads
			// the active language; the ampere figure is fixed text.
			return AppData.languageItem[Config.langaugeActive].topBoost + " 100 A";
		}

		protected virtual string SetPowerBoostLabel()
		{
			return AppData.languageItem[Config.langaugeActive].powerBoost + " 60 A";
		}

		protected virtual string SetOverCurrentLabel()
		{
			return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 44 A";
		}

		private string SetFuseModeLabel()
		{
			return AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
		}

		protected virtual string SetHiccupModeLabel()
		{
			return AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;
		}

		protected virtual void Init_OverloadBehavior()
        {
            // The order of these five adds fixes the indices 0 to 4 that SetDeviceControlOverload
            // and ControlDecoder use directly. All entries start disabled until ControlDecoder
            // sets isEnabled.
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter { eventNm = (int)ControlMessageBits.topBoostBit, labelText = SetTopBoostLabel, isEnabled = false, SetParameterFunction = SetDeviceControlOverload });
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter { eventNm = (int)ControlMessageBits.powerBoostBit, labelText = SetPowerBoostLabel, isEnabled = false, SetParameterFunction = SetDeviceControlOverload });
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter { eventNm = (int)OverloadDummyBits.overcurrent, labelText = SetOverCurrentLabel, isEnabled = false, SetParameterFunction = SetDeviceControlOverload });
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter { eventNm = (int)ControlMessageBits.fuseModeBit, labelText = SetFuseModeLabel, isEnabled = false, SetParameterFunction = SetDeviceControlOverload });
            VisuBuffer.overloadCheckBox.Add(new CheckBoxParameter { eventNm = (int)OverloadDummyBits.fuseHiccup, labelText = SetHiccupModeLabel, isEnabled = false, SetParameterFunction = SetDeviceControlOverload });
            // Both info images share one loaded bitmap, and their tooltips are delegates, so they
            // follow the control word at display time. The two overloadImage entries start with
            // the info symbol; ControlDecoder replaces them on each refresh.
            var infoSymbol = AppData.LoadImage(Config.infoSymbolImage);
            VisuBuffer.overloadInfoImage.Add(new ImageParameter { image = infoSymbol, toolTipsText = OverloadToolTipsText });
            VisuBuffer.overloadInfoImage.Add(new ImageParameter { image = infoSymbol, toolTipsText = RestartToolTipsText });
            VisuBuffer.overloadImage.Add(new ImageParameter { image = infoSymbol });
            VisuBuffer.overloadImage.Add(new ImageParameter { image = infoSymbol });
        }

		// Storage Management
		protected virtual string BufferModeThresholdVoltageLabel()
		{
			return AppData.languageItem[Config.langaugeActive].bufferThreshold;
		}

		protected virtual void InitBufferModeThresholdVoltage()
		{
			var limitValues = new List<string>();
			// Builds 22 choices from 17.5V to 28.0V in 0.5 V steps. Because 0.5 is exact in
			// binary, the double loop reaches 28.0 without drift. ToString("F1") uses the current
			// culture, so the decimal separator may be a comma.
			for (var value = 17.5; value <= 28.0; value = value + 0.5)
			{
				limitValues.Add(value.ToString("F1") + "V");
			}
			// Pre-incrementing keeps this row directly after the title that
			// Init_Limits_and_Thresholds added.
			rowNmLeft++;
			VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
			{
				guiRowNm = rowNmLeft,
				labelText = BufferModeThresholdVoltageLabel,
				limitType = "combobox",
				limitValues = limitValues,
				SetParameterFunction = TxPrepare.SetBufferModeThresholdVoltage,
				GetParameterFunction = RxToVisuAllocation.GetBufferModeThresholdVoltage
			});
		}

		protected virtual string MaxBufferTimeLabel()
		{
			return AppData.languageItem[Config.langaugeActive].maxBufferTime_Label + " [s]";
		}

		protected virtual void InitMaxBufferTime()
		{
			// Textbox parameter; the empty limit list means no preset choices are offered.
			var limitValues = new List<string>();
			rowNmLeft++;
			VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
			{
				guiRowNm = rowNmLeft,
				labelText = MaxBufferTimeLabel,
				limitType = "textbox",
				limitValues = limitValues,
				SetParameterFunction = TxPrepare.SetMaxBufferTime,
				GetParameterFunction = RxToVisuAllocation.GetMaxBufferTime
			});
		}

		protected virtual string SetMainStoragemanagerLabel()
		{
			return AppData.languageItem[Config.langaugeActive].storageManagement;
		}

		protected virtual void Init_Limits_and_Thresholds()
        {
            // Traced from the reset in InitDevice: title on row 1, buffer threshold on row 2, max
            // buffer time on row 3. InitStorageManager later continues from 3.
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft, 
                labelText = SetMainStoragemanagerLabel
            });
			InitBufferModeThresholdVoltage();
			InitMaxBufferTime();
		}

		// Signalschnittstelle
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

		protected virtual string SetSignalContactInvert()
		{
			return AppData.languageItem[Config.langaugeActive].signalInverted_Label;
		}

		protected virtual string SetSignalContactInvert_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact1()
		{
			return AppData.languageItem[Config.langaugeActive].signalMainOperation_Label;
		}

		protected virtual string SetSignalContact1_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact2()
		{
			return AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label;
		}

		protected virtual string SetSignalContact2_toolTips()
		{
			return AppData.languageItem[Config.langaugeActive].see + " " + AppData.languageItem[Config.langaugeActive].ipcSettungsSystem_Button;
		}

		protected virtual string SetSignalContact3()
		{
			return AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label;
		}
		protected virtual string SetSignalContact3_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact4()
		{
			return AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
		}
		protected virtual string SetSignalContact4_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact5()
		{
			return AppData.languageItem[Config.langaugeActive].signalBufferModeNotPossible_Label;
		}
		protected virtual string SetSignalContact5_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact6()
		{
			return AppData.languageItem[Config.langaugeActive].signalOutputIsOff_Label;
		}
		protected virtual string SetSignalContact6_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact7()
		{
			return AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label;
		}
		protected virtual string SetSignalContact7_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact8()
		{
			return AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label;
		}
		protected virtual string SetSignalContact8_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact9()
		{
			return AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
		}
		protected virtual string SetSignalContact9_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact10()
		{
			return AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;
		}

		private string SetSignalContact10_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact11()
		{
			return AppData.languageItem[Config.langaugeActive].signalLiftimeWarningStorage_Label;
		}
		protected virtual string SetSignalContact11_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact12()
		{
			return AppData.languageItem[Config.langaugeActive].constantCurrentMode;
		}

		protected virtual string SetSignalContact12_toolTips()
		{
			return String.Empty;
		}

		protected virtual string SetSignalContact13()
		{
			return AppData.languageItem[Config.langaugeActive].signalStateOfCharging_Label;
		}

		protected virtual string SetSignalContact13_toolTips()
		{
			return String.Empty;
		}

		protected virtual void Init_Signals()
        {
            // The right column restarts here regardless of InitDevice. The title goes on row 2,
            // and with eventsCount at 13 the event rows follow on rows 3 to 16.
            rowNmRight = 0;
            rowNmRight++;
            rowNmRight++;
            VisuBuffer.parameterGeneralPageTitleRight.Add(new Parameters
            {
                guiRowNm = rowNmRight, 
                relayNm = VisuBuffer.signalRelaysCount, 
                labelText = SetSignalContactLabel,
                subLabelText = new List<Func<string>> { SetSignalContactSubLabel14, SetSignalContactSubLabel24 }
            });

			// Tells the view that row 0 is the inverted-logic checkbox and row 2 is the IPC
			// shutdown signal, matching case 0 and case 2 below.
			VisuBuffer.invertedLogicPos = 0;
			VisuBuffer.relaySignalIpcPos = 2;

			Parameters.LabelEventFunction labelText = null;
			Parameters.LabelEventFunction toolTipsText = null;
			// Runs eventsCount + 1 times, 0 to 13 for the value set in InitDevice, with one row
			// per pass; any index above 13 would leave both delegates null.
			for (var i = 0; i <= eventsCount; i++)
            {
				labelText = null;
				switch (i)
				{
					case 0:
						labelText = SetSignalContactInvert;
						break;
					case 1:
                            labelText = SetSignalContact1;
						break;
					case 2:
                            labelText = SetSignalContact2;
						break;
					case 3:
                            labelText = SetSignalContact3;
						break;
					case 4:
                            labelText = SetSignalContact4;
						break;
					case 5:
                            labelText = SetSignalContact5;
						break;
					case 6:
                            labelText = SetSignalContact6;
						break;
					case 7:
                            labelText = SetSignalContact7;
						break;
					case 8:
                            labelText = SetSignalContact8;
						break;
					case 9:
                            labelText = SetSignalContact9;
						break;
					case 10:
                            labelText = SetSignalContact10;
						break;
					case 11:
                            labelText = SetSignalContact11;
						break;
					case 12:
                            labelText = SetSignalContact12;
						break;
					case 13:
						labelText = SetSignalContact13;
						break;
				}

				toolTipsText = null;
				switch (i)
				{
					case 0:
						toolTipsText = SetSignalContactInvert_toolTips;
						break;
					case 1:
						toolTipsText = SetSignalContact1_toolTips;
						break;
					case 2:
						toolTipsText = SetSignalContact2_toolTips;
						break;
					case 3:
						toolTipsText = SetSignalContact3_toolTips;
						break;
					case 4:
						toolTipsText = SetSignalContact4_toolTips;
						break;
					case 5:
						toolTipsText = SetSignalContact5_toolTips;
						break;
					case 6:
						toolTipsText = SetSignalContact6_toolTips;
						break;
					case 7:
						toolTipsText = SetSignalContact7_toolTips;
						break;
					case 8:
						toolTipsText = SetSignalContact8_toolTips;
						break;
					case 9:
						toolTipsText = SetSignalContact9_toolTips;
						break;
					case 10:
						toolTipsText = SetSignalContact10_toolTips;
						break;
					case 11:
						toolTipsText = SetSignalContact11_toolTips;
						break;
					case 12:
						toolTipsText = SetSignalContact12_toolTips;
						break;
					case 13:
						toolTipsText = SetSignalContact13_toolTips;
						break;
				}

				// signalEvents gets one shared row per event, while relaySignal gets one checkbox
				// per relay for that row, so relaySignal[r][i] lines up with signalEvents[i].
				rowNmRight++;
				VisuBuffer.signalEvents.Add(new Parameters
                {
                    guiRowNm = rowNmRight, relayNm = VisuBuffer.signalRelaysCount, limitType = "checkbox", labelText = labelText, toolTipsText = toolTipsText
                });

					// Row 0 carries bit 15 (InvertedLogic), and row i carries event bit i - 1; for
					// example, row 3 maps to bit 2, BufferMode. relaySignal[relayNm] must already
					// be allocated, which InitDevice does before InitMaster.
					int index = 0;
					for (var relayNm = 0; relayNm < VisuBuffer.signalRelaysCount; relayNm++)
                    {
						if (i == 0)
						{
							index = 15;
						}
						else if(i > 0)
						{
							index = i - 1;
						}

						VisuBuffer.relaySignal[relayNm].Add(new CheckBoxParameter
                        {
                            isEnabled = true,
                            isChecked = false,
                            visibility = true,
							eventNm = index
                        });
                    }
            }
		}

		// Ipc
		protected virtual bool SetDeviceControlIpc()
        {
            // Copies the view's IPC flag into bit ipc[0].eventNm, which is ipcModeBit (2), of the
            // received control word. ControlDecoder reads enable_ipcMode back into
            // VisuBuffer.ipcMode on the next refresh, so both directions use the same bit.
            ReceiveFromDevice.controlMessage.intVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.ipc[0].eventNm, VisuBuffer.ipcMode);
            return true;
        }

		protected virtual void Init_Ipc()
        {
            VisuBuffer.ipc.Add(new IpcParameter { eventNm = (int)ControlMessageBits.ipcModeBit, SetParameterFunction = SetDeviceControlIpc });
        }

		// Storage Manager
		protected virtual string ChargeCurrentSettingsLabel()
		{
			return AppData.languageItem[Config.langaugeActive].chargeCurrent;
		}

		protected virtual void InitChargeCurrent()
		{
			var limitValues = new List<string>();
			// Six choices, 0.5A to 3.0A, with the same culture-dependent formatting as the
			// threshold list.
			for (var value = 0.5; value <= 3.0; value = value + 0.5)
			{
				limitValues.Add(value.ToString("F1") + "A");
			}
			rowNmLeft++;
			VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
			{
				guiRowNm = rowNmLeft,
				labelText = ChargeCurrentSettingsLabel,
				limitType = "combobox",
				limitValues = limitValues,
				SetParameterFunction = TxPrepare.SetChargeCurrentSettings,
				GetParameterFunction = RxToVisuAllocation.GetChargeCurrentSettings,
				GetActualValueFunction = RxToVisuAllocation.GetChargeCurrentValue
			});
		}

		protected virtual string SliderTextValueLabel()
		{
			// The raw value is divided by 100 and rounded to one decimal; for example, 270 becomes
			// 2.7 and the label ends in " 2.7 V". A zero reading leaves the bare label.
			double value = ReceiveFromDevice.cellVoltage1.intVal;
			var labelText = AppData.languageItem[Config.langaugeActive].endOfChargeVoltagePerCell;
			value = value / 100;
			value = Math.Round(value, 1);
			if (value > 0)
				labelText = labelText + " " + value.ToString("F1") + " V";
			return labelText;
		}

		protected virtual string SliderTextLeftLabel()
		{
			return AppData.languageItem[Config.langaugeActive].lifetimeVoltagePerCell;
		}

		protected virtual string SliderTextRightLabel()
		{
			return AppData.languageItem[Config.langaugeActive].buffertimeVoltagePerCell;
		}

		protected virtual void GetCellVoltage1(System.Windows.UIElement control)
		{
			// Called as the slider parameter's GetParameterFunction with its control; controls of
			// any other type are ignored.
			if (control is Slider slider)
			{
				// Only a changed raw value moves the slider. The index is found by exact
				// comparison with limitDoubleValues: raw 240 gives 2.4 and index 4 in the 2.0 to
				// 2.8 list. A value with no match leaves the slider where it is but is still
				// cached.
				if (cellVoltage1 != ReceiveFromDevice.cellVoltage1.intVal)
				{
					double value = ReceiveFromDevice.cellVoltage1.intVal;
					value = value / 100;
					value = Math.Round(value, 1);
					// The row index is parsed from the control name, so "sliderName_Left7" gives
					// 7. Convert.ToInt16 throws on a non-numeric remainder, and a negative result
					// returns before the cache is updated.
					var pos = Convert.ToInt16(slider.Name.Replace("sliderName_Left", ""));
					if (pos < 0)
						return;
					for (var i = 0; i < VisuBuffer.parameterGeneralPageLeft[pos].limitDoubleValues.Count; i++)
					{
						if (VisuBuffer.parameterGeneralPageLeft[pos].limitDoubleValues[i] == value)
						{
							slider.Value = i;
							break;
						}
					}
					cellVoltage1 = ReceiveFromDevice.cellVoltage1.intVal;
				}
				// The slider is enabled on every call, whether or not the value changed.
				slider.IsEnabled = true;
			}
		}

		protected virtual void InitCellVoltage1()
		{
			var limitValues = new List<double>();
			// Decimal keeps the 0.1 steps exact, so the loop ends at 2.8 and yields nine values
			// from 2.0 to 2.8, converted to double for the slider.
			for (var value = 2.0m; value <= 2.8m; value = value + 0.1m)
			{
				limitValues.Add((double)value);
			}
			// The two increments leave an empty row above the slider, and the increment after it
			// leaves one below. Trace: title on 5, charge current on 6, slider on 8, counter left
			// at 9.
			rowNmLeft++;
			rowNmLeft++;
			VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
			{
				guiRowNm = rowNmLeft,
				limitType = "slider",
				limitDoubleValues = limitValues,
				sliderTextValue = SliderTextValueLabel,
				sliderTextLeft = SliderTextLeftLabel,
				sliderTextRight = SliderTextRightLabel,
				SetParameterFunction = TxPrepare.SetCellVoltage1,
				GetParameterFunction = GetCellVoltage1
			});
			rowNmLeft++;
		}

		protected virtual string SetMainLimitLabel()
		{
			return AppData.languageItem[Config.langaugeActive].limitsAndThresholdValues;
		}

		protected virtual void InitStorageManager()
        {
            // The two increments leave a gap after the threshold rows, so the title lands on row 5
            // when Init_Limits_and_Thresholds ended at row 3.
            rowNmLeft++;
            rowNmLeft++;
            VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
            {
                guiRowNm = rowNmLeft, 
                labelText = SetMainLimitLabel
            });
			InitChargeCurrent();
			InitCellVoltage1();
		}

		// Device initialisieren
		protected virtual void InitDevice()
        {
            // The backup buffer is set up first; the IPC and parameter-protection flags are then
            // reset before the row lists are rebuilt.
            InitBackupBuffer();
            VisuBuffer.ipcMode = false;
            VisuBuffer.ipcModeCanEnable = true;
            VisuBuffer.maxBufferTimeEnable = true;
            VisuBuffer.ipcModeViaButtonClick = true;
            VisuBuffer.protectParameterChanging = true;

            // Every list the Init methods append to is emptied here, so initialising again for
            // another device does not leave duplicate rows.
            VisuBuffer.parameterGeneralPageLeft.Clear();
            VisuBuffer.parameterGeneralPageTitleLeft.Clear();
            VisuBuffer.signalEvents.Clear();
            VisuBuffer.parameterGeneralPageTitleRight.Clear();
            VisuBuffer.overloadCheckBox.Clear();
            VisuBuffer.overloadImage.Clear();
            VisuBuffer.overloadInfoImage.Clear();
            VisuBuffer.parameterGeneralPageTitleRight.Clear();
            rowNmLeft = 0;
            rowNmRight = 0;
            // eventsCount and signalRelaysCount must be set before InitMaster, because
            // Init_Signals sizes its rows and its per-relay checkboxes from them.
            eventsCount = 13;
			VisuBuffer.signalRelaysCount = 2;
			
			// Array.Resize keeps the lists in slots that survive and leaves new slots null. The
			// loop then allocates the null slots and clears the reused ones, so each relay starts
			// empty.
			Array.Resize(ref VisuBuffer.relaySignal, VisuBuffer.signalRelaysCount);
            for (int i = 0; i < VisuBuffer.signalRelaysCount; i++)
            {
                if (VisuBuffer.relaySignal[i] == null)
                {
                    VisuBuffer.relaySignal[i] = new List<CheckBoxParameter>();
                }
				else
                {
                    VisuBuffer.relaySignal[i].Clear();
                }
            }

			minNoiseCurrent = 50;

			// Blocklink
			BlocklinkIndex.deviceBlockLinkList.Clear();
			// The device block-link list is rebuilt from the common list's entries.
			BlocklinkIndex.deviceBlockLinkList.AddRange(BlocklinkIndex.commonBlockLinkList);

			VisuBuffer.deviceSymbolImage = String.Empty;

			// InitMaster builds the master rows and InitSlaves the storage rows. slaveModulVersion
			// is set in between, so it is already in place while the storage rows are built.
			InitMaster();

            VisuBuffer.slaveModulVersion = VisuBuffer.DEVICE_CAP_SLAVE;
			InitSlaves();

			VisuBuffer.moveLeft_deviceStorageLabel = false;
            VisuBuffer.moveCenter_deviceStorageLabel = false;

			CommonUpsClass.bufferCapacityLess85Percent = false;
		}

		// Rückmeldungen vom MasterModul
		protected virtual string EventMessageDecoder(uint val)
        {
            // Builds the footer text in three stages. A priority chain picks one main text:
            // over-cell-voltage gives empty text, then input error, IPC idle, net mode, buffer
            // mode, fuse, hiccup. A standby override may replace it, then bracketed suffixes are
            // added. Example: val 5 sets bits 0 and 2, so NetMode wins the chain and
            // pcShutdownActive becomes true through BufferMode.
            var eventText = String.Empty;
            // standby is recomputed on every call and set back to true only by the override below.
            standby = false;
            this.eventMessage.eventValue = val;

            if (this.eventMessage.OverCellVoltage)
            {
                eventText = "";
            }
			else if (this.eventMessage.InputVoltageError)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
			}
			else if (this.eventMessage.IpcShutdownIdleMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].ipcIdleMode;
			}
			else if (this.eventMessage.NetMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalMainOperation_Label;
			}
			else if (this.eventMessage.BufferMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label;
			}
			else if (this.eventMessage.FuseMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].overloadBehavior_FuseMode;
			}
			else if (this.eventMessage.HiccupMode)
			{
				eventText = AppData.languageItem[Config.langaugeActive].overloadBehavior_HiccupMode;
			}

			Config.pcShutdownActive = this.eventMessage.IpcShutdownIdleMode | this.eventMessage.BufferMode;


			// val == 32 means bit 5, OutputIsOff, is the only bit set; any other bit alongside it
			// skips this path.
			bool checkIfOutputIsOff = this.eventMessage.OutputIsOff && val == 32;

            if (maintenanceMode || checkIfOutputIsOff || VisuBuffer.offlineMode)
            {
                // eventValue is unsigned, so <= 0 means exactly zero. Example: with val 32 neither
                // NetMode nor BufferMode is set, so the text becomes standby and the flag is set.
                if (this.eventMessage.eventValue <= 0 || (!this.eventMessage.NetMode && !this.eventMessage.BufferMode) || VisuBuffer.offlineMode == true)
                {
                    eventText = AppData.languageItem[Config.langaugeActive].standby;
                    standby = true;//rote LED anzeigen
                }
            }

			// Constant Current Mode
			if (this.eventMessage.ConstantCurrentMode)
			{
				// The constant-current and IPC-active suffixes exclude each other, with constant
				// current checked first; the delay-mode suffix below is added independently.
				eventText = eventText + " [" + AppData.languageItem[Config.langaugeActive].constantCurrentMode + "]";
			}
			else if (this.eventMessage.IpcShutdownActive)
			{
				eventText = eventText + " [" + AppData.languageItem[Config.langaugeActive].ipcSettungsSystem_Button + "]";
			}
			if (this.eventMessage.IpcShutdownDelayMode)
			{
				eventText = eventText + " [" + AppData.languageItem[Config.langaugeActive].ipcDelayMode + "]";
			}

			// VisuBuffer.eventMessage receives the text before the develop-mode suffix is added,
			// so only the returned footer shows the raw event number.
			VisuBuffer.eventMessage = eventText;

            if (Config.developMode)
            {
                eventText = eventText + " [Event=" + val.ToString() + "]";
            }
            return eventText;
        }

		protected virtual void StatusDecoder(uint val)
        {
            // statusValue is replaced on each call, and then the two writable bits are overridden.
            // The eventMessage read here comes from the previous EventMessageDecoder call, because
            // UpdateValues decodes events later.
            statusMessage.statusValue = val;

            // With no event bits set, this bit disables the boost checkboxes when ControlDecoder
            // applies it.
            if (eventMessage.eventValue <= 0)
            {
                statusMessage.topBoostPowerBoost_canEnable = false;
            }

            // discharging is taken from the event BufferMode bit rather than from the device's own
            // bit 12.
            statusMessage.discharging = eventMessage.BufferMode;

            if (ReceiveFromDevice.fw[0].intVal == 104)//Backup Buffer ist aktiv wenn BufferModus aktiv
            {
                statusMessage.discharging |= eventMessage.BufferMode;
            }
        }

		protected virtual void ControlDecoder(uint val)
        {
            // Returns early until Init_OverloadBehavior has filled the lists; the indices 0 to 4
            // below follow its add order.
            if (VisuBuffer.overloadCheckBox.Count < 1 || VisuBuffer.overloadImage.Count < 1) return;

            controlMessage.controlValue = val;

            // Offline mode enables the boost boxes regardless of device status. This relies on
            // StatusDecoder having loaded statusMessage just before, as UpdateValues does.
            if (VisuBuffer.offlineMode) statusMessage.topBoostPowerBoost_canEnable = true;

            VisuBuffer.overloadImage[0].image = null;
            VisuBuffer.overloadImage[1].image = null;

            VisuBuffer.overloadCheckBox[0].isChecked = controlMessage.enable_topBoostMode;
            VisuBuffer.overloadCheckBox[0].isEnabled = statusMessage.topBoostPowerBoost_canEnable;
            VisuBuffer.overloadCheckBox[0].visibility = true;
            VisuBuffer.overloadCheckBox[1].isChecked = controlMessage.enable_powerBoostMode;
            VisuBuffer.overloadCheckBox[1].isEnabled = statusMessage.topBoostPowerBoost_canEnable;
            VisuBuffer.overloadCheckBox[1].visibility = true;
            // The overcurrent box is always shown checked, and fuse and hiccup are always shown
            // opposite each other, mirroring the single fuse bit.
            VisuBuffer.overloadCheckBox[2].isChecked = true;
            VisuBuffer.overloadCheckBox[2].isEnabled = true;
            VisuBuffer.overloadCheckBox[2].visibility = true;
            VisuBuffer.overloadCheckBox[3].isChecked = controlMessage.fuseMode;
            VisuBuffer.overloadCheckBox[3].isEnabled = true;
            VisuBuffer.overloadCheckBox[3].visibility = true;
            VisuBuffer.overloadCheckBox[4].isChecked = !controlMessage.fuseMode;
            VisuBuffer.overloadCheckBox[4].isEnabled = true;
            VisuBuffer.overloadCheckBox[4].visibility = true;

            //links
            if (VisuBuffer.overloadCheckBox[0].isChecked == true)
            {
                // Left image from the boost bits: both give topPowerBoost, top only gives
                // topBoost, power only gives powerBoost, neither gives overCurrent. The right
                // image is fuseMode when the fuse bit is set and hiccupMode otherwise.
                if (VisuBuffer.overloadCheckBox[1].isChecked == true)
                {
                    VisuBuffer.overloadImage[0].image = overloadImage.topPowerBoost;
                }
                else
                {
                    VisuBuffer.overloadImage[0].image = overloadImage.topBoost;
                }
            }
            else
            {
                if (VisuBuffer.overloadCheckBox[1].isChecked == true)
                {
                    VisuBuffer.overloadImage[0].image = overloadImage.powerBoost;
                }
                else
                {
                    VisuBuffer.overloadImage[0].image = overloadImage.overCurrent;
                }
            }

            //rechts
            if (VisuBuffer.overloadCheckBox[3].isChecked == true)
            {
                VisuBuffer.overloadImage[1].image = overloadImage.fuseMode;
            }
            else
            {
                VisuBuffer.overloadImage[1].image = overloadImage.hiccupMode;
            }

            // Feeds the IPC bit back to the view, closing the loop that SetDeviceControlIpc
            // starts.
            VisuBuffer.ipcMode = controlMessage.enable_ipcMode;
        }

		protected virtual string PotiDecoder(uint potiState)
        {
			// Maintenance is tested on the raw position, before the shift. Positions 1 to 6 map to
			// images 0 to 5, so 4 selects 4.png and maintenance; 0 also maps to image 0, and 7 or
			// more gives an empty path.
			maintenanceMode = potiState == 4;

            if (potiState > 0)
			{
				potiState = potiState - 1;
			}

			// The bound is the list count, so with an empty list, before InitPotiImages has run,
			// every position returns an empty path.
			if (potiState >= (uint)potiImages.Count)
			{
				return "";
			}
			return potiImages[(int)potiState];
        }

		protected virtual void ManageLedRed()
        {
            bool enableLed = false;
            string text = String.Empty;

            // With no event bits at all, the LED is blanked with an empty image and empty text
            // instead of being shown grey.
            if (this.eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledAlarmImage = String.Empty;
                VisuBuffer.ledAlarmText = String.Empty;
                return;
            }

			// Each matching condition appends a line and overwrites the tact, so the last match in
			// this order wins: lifetime 2, open bridge 0, oversize 0, constant current 2 in buffer
			// mode else 0, hiccup 2, fuse 8, maintenance 0. Example: lifetime expired plus fuse
			// gives two lines and tact 8. IPC idle and over-cell-voltage add text without changing
			// the tact.
			Config.ledRedImageTact = 0;

			if (this.eventMessage.LifetimeExpired)
			{
				Config.ledRedImageTact = 2;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].signalLiftimeWarningStorage_Label;
				enableLed = true;
			}
			// The bridge warning fires when the r1_r2_bridge bit is clear. Both this and the
			// oversize warning are suppressed while an input voltage error is present.
			if (statusMessage.r1_r2_bridge == false & this.eventMessage.InputVoltageError == false)
			{
				Config.ledRedImageTact = 0;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].remoute_r1_r2_open;
				enableLed = true;
			}

			if (statusMessage.capacityOversizeWarning == true & this.eventMessage.InputVoltageError == false)
			{
				Config.ledRedImageTact = 0;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].storageOversizeWarning;
				enableLed = true;
			}

			if (this.eventMessage.ConstantCurrentMode)
			{
				Config.ledRedImageTact = (uint)(this.eventMessage.BufferMode ? 2 : 0);
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].constantCurrentMode;
				enableLed = true;
			}
			if (this.eventMessage.HiccupMode)
			{
				Config.ledRedImageTact = 2;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label;
				enableLed = true;

			}
			if (this.eventMessage.FuseMode)
			{
				Config.ledRedImageTact = 8;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].signalFuseMode_Label;
				enableLed = true;
			}
			if (maintenanceMode)
			{
				Config.ledRedImageTact = 0;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].maintenanceMode;
				enableLed = true;
			}

			if (this.eventMessage.IpcShutdownIdleMode)
			{
				text = text + AppData.languageItem[Config.langaugeActive].ipcIdleMode;
				enableLed = true;
			}

			if (this.eventMessage.OverCellVoltage)
			{
				text = text + AppData.languageItem[Config.langaugeActive].overCellVoltage;
				enableLed = true;
			}

			// The grey image means the event word is set but no red condition matched.
			VisuBuffer.ledAlarmImage = (enableLed ? Config.ledRedImage : Config.ledGreyImage);
			VisuBuffer.ledAlarmText = text;
		}

		protected virtual void ManageLedYellow()
        {
            bool enableLed = false;
            string text = String.Empty;

            if (this.eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledChargerImage = String.Empty;
                VisuBuffer.ledChargerText = String.Empty;
                return;
            }

			// The branches are exclusive, in this order: buffer mode, maintenance, under 85
			// percent, charging together with the yellow status bit. Inside buffer mode, constant
			// current keeps tact 2; otherwise a low buffer voltage sets tact 8 and adds its line.
			Config.ledYellowImageTact = 0;

			if (this.eventMessage.BufferMode)
			{
				Config.ledYellowImageTact = 2;
				enableLed = true;
				if (statusMessage.discharging == true)
				{
					text = AppData.languageItem[Config.langaugeActive].discharging;
				}

				if (this.eventMessage.ConstantCurrentMode == true)
				{
					Config.ledYellowImageTact = 2;
					enableLed = true;
				}
				else if (this.eventMessage.BufferVoltageLow)
				{
					Config.ledYellowImageTact = 8;
					enableLed = true;
					if (text != "")
						text = text + "\n";
					text = text + AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label;
				}
			}
			else if (maintenanceMode)
			{
				// Maintenance forces the yellow LED off even when capacity or charging flags are
				// set.
				enableLed = false;
				text = "";
			}
			else if (this.eventMessage.BufferCapacityLess85Percent)
			{
				enableLed = true;
				if (text != "")
					text = text + "\n";
				text = text + AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label;
			}
			else if (statusMessage.ledYellow && statusMessage.charging)
			{
				enableLed = true;
				text = AppData.languageItem[Config.langaugeActive].charging;
			}

			VisuBuffer.ledChargerImage = (enableLed ? Config.ledYellowImage : Config.ledGreyImage);
			VisuBuffer.ledChargerText = text;
		}

		protected virtual void ManageLedGreen()
        {
			// The green LED follows the device's own ledGreen bit, and an input voltage error
			// forces it on with tact 2 and the error text.
			bool enableLed = this.statusMessage.ledGreen;
			string text = String.Empty;

            if (this.eventMessage.eventValue <= 0)
            {
                VisuBuffer.ledDcOkImage = String.Empty;
                VisuBuffer.ledDcOkText = String.Empty;
                return;
            }

            Config.ledGreenImageTact = 0;

            if (this.eventMessage.InputVoltageError)
            {
                Config.ledGreenImageTact = 2;
                enableLed = true;
                if (text != "")
                    text = text + "\n";
                text = text + AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
            }

            VisuBuffer.ledDcOkImage = (enableLed ? Config.ledGreenImage : Config.ledGreyImage);
			VisuBuffer.ledDcOkText = text;
		}

		protected virtual void SignalRelayDecoder(int portNm, uint portValue, bool relayContactClosed, ref string switchImage, ref string switchText)
        {
            // portValue is this relay's event mask, decoded with the same bit layout as the live
            // event word.
            EventMessage signalMessage = new EventMessage { eventValue = portValue };
            bool relayClosed = relayContactClosed;
            string reasons = string.Empty;
            byte lastTextIndex = 0;
			// The switch picture shows the physical contact state, while inverted logic flips
			// relayClosed only for the reason texts.
			switchImage = (relayContactClosed ? Config.switchOnImage : Config.switchOffImage);
			if (signalMessage.InvertedLogic == true)
			{
				relayClosed = !relayClosed;
			}

            // A reason is listed only when the relay counts as closed and the event bit is set
            // both in this relay's mask and in the current event word. lastTextIndex is passed by
            // reference across the calls, and reasons takes each returned string, so switchText is
            // the value from the last matching call.
            if (relayClosed && signalMessage.NetMode && this.eventMessage.NetMode)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalMainOperation_Label);
            }
            if (relayClosed && signalMessage.IpcShutdownActive && this.eventMessage.IpcShutdownActive)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label);
            }
            if (relayClosed && signalMessage.BufferMode && this.eventMessage.BufferMode)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalBufferOperation_Label);
            }
            if (relayClosed && signalMessage.InputVoltageError && this.eventMessage.InputVoltageError)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label);
            }
            if (relayClosed && signalMessage.BufferModeNotPossible && this.eventMessage.BufferModeNotPossible)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalBufferModeNotPossible_Label);
            }
            if (relayClosed && signalMessage.OutputIsOff && this.eventMessage.OutputIsOff)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalOutputIsOff_Label);
            }
            if (relayClosed && signalMessage.BufferVoltageLow && this.eventMessage.BufferVoltageLow)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalStorageVoltageLow_Label);
            }
            if (relayClosed && signalMessage.BufferCapacityLess85Percent && this.eventMessage.BufferCapacityLess85Percent)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalStorageLess85Percent_Label);
            }
            if (relayClosed && signalMessage.FuseMode && this.eventMessage.FuseMode)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalFuseMode_Label);
            }
            if (relayClosed && signalMessage.HiccupMode && this.eventMessage.HiccupMode)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalHiccupMode_Label);
            }
            if (relayClosed && signalMessage.LifetimeExpired && this.eventMessage.LifetimeExpired)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalLiftimeWarningStorage_Label);
            }
            if (relayClosed && signalMessage.ConstantCurrentMode && this.eventMessage.ConstantCurrentMode)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].constantCurrentMode);
            }
            if (relayClosed && signalMessage.StateOfChargeMonitoring && this.eventMessage.StateOfChargeMonitoring)
            {
                reasons = AppData.SignalRelayTextFootArea(ref lastTextIndex, AppData.languageItem[Config.langaugeActive].signalStateOfCharging_Label);
            }
            switchText = reasons;

			// Refreshes this relay's checkboxes from its mask: row 0 from bit 15, rows 1 to
			// eventsCount from bits 0 to eventsCount - 1, the mapping Init_Signals set up. The
			// bounds check skips rows that were never created.
			VisuBuffer.relaySignal[portNm][0].isChecked = signalMessage.InvertedLogic;
			for (var i = 0; i < eventsCount; i++)
            {
				if (portNm >= 0 && portNm < VisuBuffer.relaySignal.Length && i >= 0 && (i + 1) < VisuBuffer.relaySignal[portNm].Count)
				{
					// Sicherer Zugriff
					VisuBuffer.relaySignal[portNm][i + 1].isChecked = (signalMessage.eventValue & (1 << i)) != 0;
				}
			}

			// Run Program
			for (var i = 1; i <= VisuBuffer.signalEvents.Count; i++)
			{
				// Run-program masks are offset by one from event bits: mask bit i tests event bit
				// i - 1, so mask bit 3 fires on BufferMode (bit 2). A match sets runProgram for
				// relay 0 or 1 to true, and nothing here resets it. The test uses the live event
				// word, not this relay's mask, and repeats for every port.
				for (int usedRelay = 0; usedRelay < 2; usedRelay++)
				{
					if ((Config.runProgramEvents[usedRelay] & (uint)(1 << i)) > 0)
					{
						if ((this.eventMessage.eventValue & (uint)(1 << i - 1)) > 0)
						{
							Config.runProgram[usedRelay] = true;
						}
					}
				}
			}
		}

		protected virtual void SignalRelays()
        {
            var contactClosed = false;
            // Port 0 reads contact bit 5 and port 1 reads bit 6; any port above 1 would reuse the
            // last value, since contactClosed is not reset. Images and texts are written straight
            // into the VisuBuffer arrays by reference.
            for (var portNm = 0; portNm < VisuBuffer.signalRelaysCount; portNm++)
            {
                if (portNm == 0)
                {
                    contactClosed = statusMessage.relay_13_14_contactClosed;
                }
                else if (portNm == 1)
                {
                    contactClosed = statusMessage.relay_13_24_contactClosed;
                }
                SignalRelayDecoder(portNm, ReceiveFromDevice.relayPort[portNm].intVal, contactClosed, ref VisuBuffer.switchImage[portNm], ref VisuBuffer.switchText[portNm]);
            }
        }

		// Devices
		protected virtual void InitMaster()
        {
            // This order builds the right column through Init_Signals and left rows 1 to 3 through
            // Init_Limits_and_Thresholds. InitSlaves then continues the left column, so moving
            // these calls changes row numbers.
            InitDeviceImages();
            Init_Limits_and_Thresholds();
            Init_Signals();
            Init_Ipc();
            InitPotiImages();
            InitLedImages();
            InitRelaisImages();
            Init_OverloadBehavior();
        }

		protected virtual void InitSlaves()
        {
            // The storage and arrow images are set here, together with the storage-manager rows
            // that continue the left column.
            InitStorageImages();
			InitArrowsImages();
			InitStorageManager();
		}

		/// <summary>
		/// Refresh path: reads the raw words from ReceiveFromDevice and writes display state into
		/// VisuBuffer, Config and CommonUpsClass. It is not virtual, so subclasses change its
		/// behaviour only through the virtual steps it calls.
		/// </summary>
		public void UpdateValues()
        {
			// standby comes from the previous EventMessageDecoder call, because the decoders below
			// run after this copy is made.
			VisuBuffer.standby = standby;
			CommonUpsClass.ClearPreviousValues();
			CommonUpsClass.CheckRestoreParameters();

			// Parameter changes are blocked while IPC shutdown is active or idle.
			VisuBuffer.protectParameterChanging = this.eventMessage.IpcShutdownActive | this.eventMessage.IpcShutdownIdleMode;

			// Four or more reported sub-modules are treated as none, so no sub-module images or
			// arrows are drawn. For example, 2 keeps two extra storage images, while 4 gives 0.
			var numberOfAdditionalModules = ReceiveFromDevice.numberOfSubModules;
			if (ReceiveFromDevice.numberOfSubModules >= 4)
			{
				numberOfAdditionalModules = 0;
			}

			// The LED managers run before StatusDecoder and EventMessageDecoder, so they use the
			// messages decoded in the previous call. The image logic further down uses the
			// messages decoded in this call.
			ManageLedRed();
            ManageLedYellow();
            ManageLedGreen();

            StatusDecoder(ReceiveFromDevice.statusMessage.intVal);
            ControlDecoder(ReceiveFromDevice.controlMessage.intVal);

            SignalRelays();

            VisuBuffer.potiImage = PotiDecoder(ReceiveFromDevice.poti.intVal);
            VisuBuffer.footerStatus1 = EventMessageDecoder(ReceiveFromDevice.eventMessage.intVal);

			CommonUpsClass.bufferCapacityLess85Percent = this.eventMessage.BufferCapacityLess85Percent;

            // footerStatus2 is assigned only when buffer time remains; otherwise it keeps its
            // earlier value, and the warning lines below are appended to that value.
            if (ReceiveFromDevice.remainingCurrentBufferTime.intVal > 0)
            {
                VisuBuffer.footerStatus2 = AppData.TimeConverter(ReceiveFromDevice.remainingCurrentBufferTime.intVal, AppData.languageItem[Config.langaugeActive].expectedBufferTime);
            }

			VisuBuffer.deviceTemperaturLabel = CommonUpsClass.TemperaturConverter(ReceiveFromDevice.temperatur[0].intVal, Config.temperatureUnitActive);
			
			VisuBuffer.deviceInfoSymbolImage[0] = Config.infoSymbolImage;

			// Symbol selection in priority order: standby; no event or IPC idle; constant current;
			// input error, fuse or hiccup; net mode; buffer mode. Standby changes only the device
			// symbol and leaves the storage image as it is.
			if (maintenanceMode & standby || standby)
            {
                VisuBuffer.deviceSymbolImage = statusImage.noOperation;
            }
            else if (this.eventMessage.eventValue == 0 || this.eventMessage.IpcShutdownIdleMode)
            {
                VisuBuffer.deviceSymbolImage = statusImage.noOperation;
                VisuBuffer.storageSymbolImage[0] = storageImage.capLeer;
            }
			else if (this.eventMessage.ConstantCurrentMode)
			{
				VisuBuffer.deviceSymbolImage = statusImage.constant_current_mode;
				VisuBuffer.storageSymbolImage[0] = storageImage.capLeer;
			}
			else if (this.eventMessage.InputVoltageError
				|| this.eventMessage.FuseMode
				|| this.eventMessage.HiccupMode
				)//kein Anschluss am Eingang oder FireMode/Hicup Mode aktiv
			{
				VisuBuffer.deviceSymbolImage = statusImage.hiccup_only_master;
				VisuBuffer.storageSymbolImage[0] = storageImage.capLeer;
			}
			else if (this.eventMessage.NetMode)
			{
				// In net mode the device symbol distinguishes communication with a sub-device from
				// a master with or without extra modules.
				if (statusMessage.communicationWithSubDevice)
				{
					VisuBuffer.deviceSymbolImage = statusImage.net_mode_communication;
				}
				else
				{
					if (numberOfAdditionalModules > 0)
					{
						VisuBuffer.deviceSymbolImage = statusImage.net_mode;
					}
					else
					{
						VisuBuffer.deviceSymbolImage = statusImage.net_mode_onlyMaster;
					}
				}

				if (statusMessage.charging)
				{
					VisuBuffer.storageSymbolImage[0] = storageImage.capLaden;
				}
				else
				{
					// A cleared under-85% bit shows the full image and a set bit shows the 85%
					// image.
					if (!this.eventMessage.BufferCapacityLess85Percent)
					{
						VisuBuffer.storageSymbolImage[0] = storageImage.capVoll;
					}
					else
					{
						VisuBuffer.storageSymbolImage[0] = storageImage.cap85Prozent;
					}
				}

				// The storage label is assigned only when charging; otherwise the state of charge
				// and charger current are appended to its existing text. Example: state of charge
				// 80 and a raw iCharger of 120, above 50, add "80 %" and a line with the current
				// text and " A".
				if (statusMessage.charging)
				{
					VisuBuffer.deviceStorageLabel = AppData.languageItem[Config.langaugeActive].charging + "\n";
				}
				VisuBuffer.deviceStorageLabel += (ReceiveFromDevice.stateOfCharge.intVal > 0 ? ReceiveFromDevice.stateOfCharge.intVal.ToString() + " %" : "");
				VisuBuffer.deviceStorageLabel += (ReceiveFromDevice.iCharger.intVal > minNoiseCurrent ? "\n" + ReceiveFromDevice.iCharger.textVal + " A" : "");
			}
            else if (this.eventMessage.BufferMode)
            {
                if (numberOfAdditionalModules > 0)
                {
					VisuBuffer.deviceSymbolImage = statusImage.buffer_mode;
				}
                else
                {
					VisuBuffer.deviceSymbolImage = statusImage.buffer_onlyMaster;
				}

				// discharging was set by StatusDecoder from the BufferMode bit of the previous
				// event word, so on the first refresh in buffer mode the full or 85% image can
				// appear instead.
				if (statusMessage.discharging)
				{
					VisuBuffer.storageSymbolImage[0] = storageImage.capEntladen;
				}
				else
                {
					if (!this.eventMessage.BufferCapacityLess85Percent)
					{
						VisuBuffer.storageSymbolImage[0] = storageImage.capVoll;
					}
					else
					{
						VisuBuffer.storageSymbolImage[0] = storageImage.cap85Prozent;
					}
				}

				if (statusMessage.discharging)
				{
					VisuBuffer.deviceStorageLabel = AppData.languageItem[Config.langaugeActive].discharging + "\n";
				}
				VisuBuffer.deviceStorageLabel += (ReceiveFromDevice.stateOfCharge.intVal > 0 ? ReceiveFromDevice.stateOfCharge.intVal.ToString() + " %" : "");
            }

			// Any path that left the storage image empty falls back to the empty-capacitor image.
			if (VisuBuffer.storageSymbolImage[0] == String.Empty)
			{
				VisuBuffer.storageSymbolImage[0] = storageImage.capLeer;
			}

            if (Config.developMode | VisuBuffer.fwUpdate_isRunning)
            {
                // In develop mode or during a firmware update the charger voltage is also shown,
                // using the same raw threshold as the current.
                VisuBuffer.deviceStorageLabel += (ReceiveFromDevice.uCharger.intVal > minNoiseCurrent ? "\n" + ReceiveFromDevice.uCharger.textVal + " V" : "");
            }

			VisuBuffer.moveLeft_deviceStorageLabel = this.eventMessage.NetMode;

			// Warnings are appended line by line to footerStatus2; IPC delay mode then clears all
			// of it.
			if (this.eventMessage.OverCellVoltage)
			{
				if (VisuBuffer.footerStatus2 != "")
				{
					VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + "\n";
				}
				VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + AppData.languageItem[Config.langaugeActive].overCellVoltage;
            }

			if (this.statusMessage.chargerTemperatureDerating)
			{
				if (VisuBuffer.footerStatus2 != "")
				{
					VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + "\n";
				}
				VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + AppData.languageItem[Config.langaugeActive].chargerTemperatureDerating;
            }

			if (this.statusMessage.chargerUndervoltageDerating)
			{
				if (VisuBuffer.footerStatus2 != "")
				{
					VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + "\n";
				}
				VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + AppData.languageItem[Config.langaugeActive].chargerUndervoltageDerating;
            }

			if (this.statusMessage.chargerCycleLock)
			{
				if (VisuBuffer.footerStatus2 != "")
				{
					VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + "\n";
				}
				VisuBuffer.footerStatus2 = VisuBuffer.footerStatus2 + AppData.languageItem[Config.langaugeActive].chargerCycleLock;
			}

			if (this.eventMessage.IpcShutdownDelayMode)
			{
				VisuBuffer.footerStatus2 = "";
			}

			// The master warning image needs both the lifetime flag and a remaining lifetime of
			// zero or less for module 0.
			if (this.eventMessage.LifetimeExpired)
            {
				if (ReceiveFromDevice.remainingLifeTime[0].intVal <= 0)
				{
					VisuBuffer.storageSymbolImage[0] = storageImage.capAchtung;
				}
			}

            CommonUpsClass.LoadDeviceDetails();

			// Sub-module images are set only when the master storage image is not the empty one
			// and extra modules exist.
			if (VisuBuffer.storageSymbolImage[0] != storageImage.capLeer && numberOfAdditionalModules > 0)
			{
				// Row 0 is the master, so storage images go to rows 1 to n. A module with id 0
				// gets the warning image; any other module copies the master image unless its own
				// lifetime is used up. Arrows go to rows 0 to n - 2: with n = 3, storage rows are
				// 1 to 3 and arrows are 0 and 1.
				for (var Row = 0; Row <= numberOfAdditionalModules; Row++)
				{
					if (Row > 0 && Row < ReceiveFromDevice.id.Length && Row < VisuBuffer.storageSymbolImage.Length)
                    {
						if (ReceiveFromDevice.id[Row].intVal > 0)
						{
							if (ReceiveFromDevice.remainingLifeTime[Row].intVal <= 0 && this.eventMessage.LifetimeExpired)
							{
								VisuBuffer.storageSymbolImage[Row] = storageImage.capAchtung;
							}
							else
							{
								VisuBuffer.storageSymbolImage[Row] = VisuBuffer.storageSymbolImage[0];
							}
						}
						else
						{
							VisuBuffer.storageSymbolImage[Row] = storageImage.capAchtung;
						}
					}
					if (Row < VisuBuffer.subStorageArrowSymbolImage.Length && Row < numberOfAdditionalModules - 1)
					{
						// In net mode the arrow points right, or is the communication arrow when
						// the device symbol is the communication image; outside net mode it points
						// left.
						if (this.eventMessage.NetMode)
						{
							if (VisuBuffer.deviceSymbolImage == statusImage.net_mode_communication)
							{
								VisuBuffer.subStorageArrowSymbolImage[Row] = arrowImages.communicationArrow;
							}
							else
							{
								VisuBuffer.subStorageArrowSymbolImage[Row] = arrowImages.rightArrow;
							}
						}
						else
						{
							VisuBuffer.subStorageArrowSymbolImage[Row] = arrowImages.leftArrow;
                        }
					}
				}
			}
			CommonUpsClass.LoadSlaveDetails();
        }
    }
}
