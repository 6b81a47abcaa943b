/*
 * Turns raw numeric readings from a UPS device and its sub-modules into display strings, and
 * builds them into paired label and value text blocks held in VisuBuffer. The decoders format
 * temperature, six- and five-digit numbers, firmware and operating time. LoadDeviceDetails and
 * LoadSlaveDetails call these decoders and keep the label and value columns row-aligned by running
 * SyncLineCount after each appended entry. Backup parameters are staged in Parameters.ToBackup,
 * and CheckRestoreParameters acts on them only when the device id matches the first FromBackup
 * entry. CalcDeviceStorageValue_NetMode estimates a charge percentage and holds its shown value
 * steady across calls through static fields.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;
using System.Windows.Controls;
using System.Windows.Interop;
using UpsControl.Communication;

namespace UpsControl
{
  public class CommonUpsClass
  {
        /// <summary>
        /// One shared instance, used by SetBackupParameters for every restored entry.
        /// </summary>
        private static readonly UpsCommunication upsCommunication = new UpsCommunication();

        /// <summary>
        /// rxVal is in tenths of a degree, so 235 becomes 23.5. Zero returns an empty string, so a
        /// missing reading shows nothing. With bit 0x8000 set, the 16 bit reading is bitwise
        /// complemented before scaling, and the flag tells the converter the value was inverted.
        /// </summary>
        public static string TemperaturConverter(uint rxVal, string deviceTemperatureUnit)
        {
            bool tempVal_inverted = false;

            if (rxVal < 1)
            {
                return "";
            }

            if ((rxVal & 0x8000) != 0)
            {
                // ~ flips all 32 bits and the mask keeps the low 16. Example: 0xFFF6 becomes
                // 0x0009, which is passed on as 0.9 with the inverted flag set.
                rxVal = ~rxVal & 0xFFFF;
                tempVal_inverted = true;
            }
            return AppData.TemperaturToCelsiusOrFahrenheit((double)rxVal / 10, deviceTemperatureUnit, tempVal_inverted);
        }

        /// <summary>
        /// Returns exactly six digits. Shorter numbers are left-padded with zeros and longer ones
        /// keep only their last six digits: 1234 gives "001234" and 12345678 gives "345678". Zero
        /// gives an empty string, as does any value that becomes negative when cast to int.
        /// </summary>
        public static string FaDecoder(uint fa)
        {
            int tempValue = (int)fa;

            if (tempValue <= 0)
            {
                return string.Empty;
            }

            string res = string.Format("{0}", tempValue);
            char[] tempArr = "000000".ToCharArray();

            for (int i = 0; i < res.Length; i++)
            {
                if (i < 6)
                {
                    // i counts digits from the least significant end, so each digit is copied into
                    // the matching slot from the right.
                    tempArr[tempArr.Length - i - 1] = res[res.Length - i - 1];
                }
            }
            return new string(tempArr);
        }

        /// <summary>
        /// Same scheme as FaDecoder but with five digits: 42 gives "00042" and 123456 gives
        /// "23456".
        /// </summary>
        public static string SnDecoder(uint sn)
        {
            int tempValue = (int)sn;

            if (tempValue <= 0)
            {
                return string.Empty;
            }

            string res = string.Format("{0}", tempValue);
            char[] tempArr = "00000".ToCharArray();

            for (int i = 0; i < res.Length; i++)
            {
                if (i < 5)
                {
                    tempArr[tempArr.Length - i - 1] = res[res.Length - i - 1];
                }
            }
            return new string(tempArr);
        }

        /// <summary>
        /// The raw value is in hundredths, so 123 gives "1.23". InvariantCulture keeps the decimal
        /// point a dot in every locale. Zero gives "0.00" rather than an empty string.
        /// </summary>
        public static string FwDecoder(uint fw)
        {
            double tempValue = fw;

            if (tempValue <= 0)
            {
                return "0.00";
            }

            tempValue /= 100;
            return tempValue.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Input is in tenths of an hour. Years are counted as 366 days (8784 h) and weeks as 168
        /// h. Example: 100000 becomes 10000 h, which is 1 year, leaving 1216 h, which is 7 weeks
        /// (1176 h), leaving 40 h, so the result is "1a 7w 40h ". Weeks are shown as 0 when years
        /// are present, and the result keeps a trailing space.
        /// </summary>
        public static string OperatingTimeDecoder(uint hours)
        {
            string res = string.Empty;
            UInt16 years, weeks;

            hours /= 10;

            years = (UInt16)(hours / (24 * 366));
            weeks = (UInt16)((hours - (years * (24 * 366))) / (24 * 7));
            hours = (UInt16)(hours - (weeks * (24 * 7)) - (years * (24 * 366)));

            if (years > 0)
            {
                res = string.Format("{0}a {1}w {2}h ", years, weeks, hours); ;
            }
            else if (weeks > 0)
            {
                res = string.Format("{0}w {1}h ", weeks, hours); ;
            }
            else if (hours > 0)
            {
                res = string.Format("{0}h ", hours); ;
            }

            // Reached when the input is below 10 (less than one whole hour), which yields "0h ".
            if (res == string.Empty)
            {
                res = string.Format("{0}h ", 0); ;
            }

            return res;
        }

        /// <summary>
        /// The value is already in weeks. Unlike OperatingTimeDecoder, the result has no trailing
        /// space.
        /// </summary>
        public static string OperatingTimeDecoder_oldBat(ushort weeks)
        {
            return string.Format("{0}w", weeks);
        }

        /// <summary>
        /// Upsert keyed by newCmd: an existing entry gets the new value, otherwise a new entry with
        /// deviceNum 0 is appended. Convert.ToUInt16 throws OverflowException for values above
        /// 65535.
        /// </summary>
        public static void Prepare_newParametersForBackup(string kennung, uint val)
        {
            UpsParametersBackup foundParameter = Parameters.ToBackup.FirstOrDefault(p => p.newCmd == kennung);

            if (foundParameter != null)
            {
                foundParameter.newValue = Convert.ToUInt16(val);
            }
            else
            {
                Parameters.ToBackup.Add(new UpsParametersBackup
                {
                    newCmd = kennung,
                    newValue = Convert.ToUInt16(val),
                    deviceNum = 0
                });
            }
        }

        /// <summary>
        /// Starts at index 1 because entry 0 holds the value that CheckRestoreParameters compares
        /// with the device id. Each remaining command and value pair is passed to upsCommunication
        /// in list order.
        /// </summary>
        private static void SetBackupParameters()
        {
            if (Parameters.FromBackup.Count < 1)
            {
                return;
            }

            for (int i = 1; i < Parameters.FromBackup.Count; i++)
            {
                UpsParametersBackup param = Parameters.FromBackup[i];
                upsCommunication.GetAbsoluteValues(0, param.newCmd, (UInt16)param.newValue);
            }
        }

        /// <summary>
        /// In offline mode the first staged value is copied into the device id. The comparison
        /// below then succeeds when ToBackup and FromBackup begin with the same value. Nothing is
        /// restored when FromBackup is empty or the ids differ.
        /// </summary>
        public static void CheckRestoreParameters()
        {
            if (VisuBuffer.offlineMode && Parameters.ToBackup.Count > 0)
            {
                ReceiveFromDevice.id[0].intVal = Parameters.ToBackup[0].newValue;
            }

            if (Parameters.FromBackup.Count > 0)
            {
                if (ReceiveFromDevice.id[0].intVal == Parameters.FromBackup[0].newValue)
                {
                    if (VisuBuffer.offlineMode)
                    {
                        // The per-parameter calls happen only offline.
                        // SendAndCleanupBackupParameters runs in both modes once the ids match.
                        SetBackupParameters();
                    }
                    TxPrepare.SendAndCleanupBackupParameters();
                }
            }
        }

        /// <summary>
        /// Resets the display strings. The switch loop is bounded by signalRelaysCount rather than
        /// by array length, so switchImage and switchText must hold at least that many entries.
        /// </summary>
        public static void ClearPreviousValues()
        {
            for(uint i = 0; i < VisuBuffer.storageSymbolImage.Length; i++)
            {
                VisuBuffer.storageSymbolImage[i] = string.Empty;
            }

            for (uint i = 0; i < VisuBuffer.subStorageArrowSymbolImage.Length; i++)
            {
                VisuBuffer.subStorageArrowSymbolImage[i] = string.Empty;
            }

            for (uint i = 0; i < VisuBuffer.deviceInfoSymbolImage.Length; i++)
            {
                VisuBuffer.deviceInfoSymbolImage[i] = string.Empty;
            }

            VisuBuffer.deviceSymbolImage= string.Empty;
            VisuBuffer.deviceStorageLabel= string.Empty;

            VisuBuffer.footerStatus1=string.Empty;
            VisuBuffer.footerStatus2 = string.Empty;
            VisuBuffer.deviceTemperaturLabel = string.Empty;

            for(int i=0;i< VisuBuffer.signalRelaysCount;i++)
            {
                VisuBuffer.switchImage[i] = string.Empty;
                VisuBuffer.switchText[i] = string.Empty;
            }
        }

        /// <summary>
        /// Chooses the band for the shown charge: true keeps it at 84 or below, false keeps it at
        /// 85 or above.
        /// </summary>
        public static bool bufferCapacityLess85Percent = false;
        /// <summary>
        /// While true, the shown charge is capped at 99.
        /// </summary>
        public static bool chargeActiv = false;
        /// <summary>
        /// Last charge percentage actually shown. It starts at 0 and persists between calls.
        /// </summary>
        public static int ladeProzentGanz_old = 0;
        /// <summary>
        /// Debounce counter for CalcDeviceStorageValue_NetMode. It rises on readings that differ
        /// from the shown value and falls on matching ones.
        /// </summary>
        public static uint wrongValue_count = 0;

    /// <summary>
    /// A line count here is the number of "\n"-separated segments, so "" counts 1 and "\nA" counts
    /// 2. The shorter string gets trailing newlines. Example: label "\nName:" (2) and value
    /// "\nA\nB" (3) give the label one extra "\n", so the next entry starts on the same row in both
    /// columns.
    /// </summary>
    public static void SyncLineCount(ref string label, ref string value)
    {
        // Ensure properties are not null
        if (label == null)
        {
            label = string.Empty;
        }

        if (value == null)
        {
            value = string.Empty;
        }

        // Split the properties by newline and count the number of lines
        int labelLines = label.Split(new[] { "\n" }, StringSplitOptions.None).Length;
        int valueLines = value.Split(new[] { "\n" }, StringSplitOptions.None).Length;

        // Synchronize the line counts by adding newline characters as needed
        if (labelLines > valueLines)
        {
            // Add padding newlines to valueLines
            int diff = labelLines - valueLines;
            value += string.Concat(Enumerable.Repeat("\n", diff));
        }
        else if (valueLines > labelLines)
        {
            // Add padding newlines to labelLines
            int diff = valueLines - labelLines;
            label += string.Concat(Enumerable.Repeat("\n", diff));
        }
    }

    /// <summary>
    /// Adds nothing when GetDeviceInfo returns null or empty, so positions without information
    /// leave no blank row.
    /// </summary>
    public static void AppendDeviceInfo(uint value, int pos, string labelText,
                                        ref string masterDeviceDetailsLabel, ref string masterDeviceDetailsValues)
    {
        string info = Block_UpsDevices.GetDeviceInfo(value, pos);
        if (!string.IsNullOrEmpty(info))
        {
            masterDeviceDetailsLabel += "\n" + labelText + ":";
            masterDeviceDetailsValues += "\n" + info;
            SyncLineCount(ref masterDeviceDetailsLabel, ref masterDeviceDetailsValues); // per item
        }
    }

    /// <summary>
    /// Builds the master device block in order: name, spacer, the four device info rows, spacer,
    /// then operating time, fa, sn and fw. Each is added only when its reading is positive, and a
    /// sync after each keeps both columns aligned.
    /// </summary>
    public static void LoadDeviceDetails()
    {
      VisuBuffer.deviceInfoTitel = AppData.languageItem[Config.langaugeActive].deviceInformation;
      VisuBuffer.masterDeviceDetailsLabel = "\n" + AppData.languageItem[Config.langaugeActive].deviceName + ":";
      VisuBuffer.masterDeviceDetailsValues = "\n" + VisuBuffer.upsSelectedName;

            // Sync name and spacer so that the following labels stay aligned with their values
            SyncLineCount (ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);
            VisuBuffer.masterDeviceDetailsLabel += "\n";
            VisuBuffer.masterDeviceDetailsValues += "\n";

            // Read once so that all four info rows use the same id.
            uint id = ReceiveFromDevice.id[0].intVal;
            AppendDeviceInfo(id, Block_UpsDevices.DEVICE_INPOWER, AppData.languageItem[Config.langaugeActive].input,
               ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);
            AppendDeviceInfo(id, Block_UpsDevices.DEVICE_OUTPOWER, AppData.languageItem[Config.langaugeActive].output,
        ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);
            AppendDeviceInfo(id, Block_UpsDevices.DEVICE_AMB_TEMP, AppData.languageItem[Config.langaugeActive].amb_Temp,
               ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);
            AppendDeviceInfo(id, Block_UpsDevices.DEVICE_ENERGY, AppData.languageItem[Config.langaugeActive].energyContent,
               ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);

            // Blank spacer before operating time block
            VisuBuffer.masterDeviceDetailsLabel += "\n";
            VisuBuffer.masterDeviceDetailsValues += "\n";

            // Zero hours omit the row entirely rather than showing "0h ".
            if (ReceiveFromDevice.operatingHours[0].intVal > 0)
      {
        string temp = OperatingTimeDecoder(ReceiveFromDevice.operatingHours[0].intVal);
        if (!string.IsNullOrEmpty(temp))
        {
          VisuBuffer.masterDeviceDetailsLabel += "\n" + AppData.languageItem[Config.langaugeActive].operatingTime + ":";
          VisuBuffer.masterDeviceDetailsValues += "\n" + temp;
        }
      }
            // When nothing was appended the counts are already equal and this sync changes
            // nothing.
            SyncLineCount (ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);

            if (ReceiveFromDevice.fa[0].intVal > 0)
      {
        string temp = CommonUpsClass.FaDecoder(ReceiveFromDevice.fa[0].intVal);
        if (!string.IsNullOrEmpty(temp))
        {
          VisuBuffer.masterDeviceDetailsLabel += "\n" + AppData.languageItem[Config.langaugeActive].fa + ":";
          VisuBuffer.masterDeviceDetailsValues += "\n" + temp;
        }
      }
            SyncLineCount (ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);

            if (ReceiveFromDevice.sn[0].intVal > 0)
      {
        string temp = CommonUpsClass.SnDecoder(ReceiveFromDevice.sn[0].intVal);
        if (!string.IsNullOrEmpty(temp))
        {
          VisuBuffer.masterDeviceDetailsLabel += "\n" + AppData.languageItem[Config.langaugeActive].sn + ":";
          VisuBuffer.masterDeviceDetailsValues += "\n" + temp;
        }
      }
            SyncLineCount (ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);

            if (ReceiveFromDevice.fw[0].intVal > 0)
      {
        string temp = CommonUpsClass.FwDecoder(ReceiveFromDevice.fw[0].intVal);
        if (!string.IsNullOrEmpty(temp))
        {
          VisuBuffer.masterDeviceDetailsLabel += "\n" + AppData.languageItem[Config.langaugeActive].fw + ":";
          VisuBuffer.masterDeviceDetailsValues += "\n" + temp;
        }
      }
            SyncLineCount (ref VisuBuffer.masterDeviceDetailsLabel, ref VisuBuffer.masterDeviceDetailsValues);
        }

        /// <summary>
        /// Same pattern as AppendDeviceInfo but uses the sub-device lookup. Empty results add no
        /// row.
        /// </summary>
        public static void AppendSlaveInfo(uint id, int pos, string labelText,
                                   ref string label, ref string value)
    {
        string info = Block_UpsDevices.GetSubDeviceInfo(id, pos);
        if (!string.IsNullOrEmpty(info))
        {
            label += "\n" + labelText + ":";
            value += "\n" + info;

            SyncLineCount(ref label, ref value);
        }
    }




        /// <summary>
        /// Last seen id per sub-module slot 1 to 3, compared on each LoadSlaveDetails call to spot
        /// a swapped module. Slot 0 is not written there.
        /// </summary>
        public static uint[] id = new uint[4];

        /// <summary>
        /// Slots 1 to 3 are cleared first, so slots above numberOfSubModules stay empty. Each
        /// present module then gets a short value text and a detail block with header, name, fa,
        /// sn, fw, info rows and operating time.
        /// </summary>
        public static void LoadSlaveDetails()
    {
      for (int i = 1; i < 4; i++)
      {
        VisuBuffer.slaveDeviceName[i] = string.Empty;
        VisuBuffer.slaveDeviceValues[i] = string.Empty;
        VisuBuffer.slaveDeviceDetailsLabel[i] = string.Empty;
        VisuBuffer.slaveDeviceDetailsValues[i] = string.Empty;
      }

      for (int i = 1; i <= ReceiveFromDevice.numberOfSubModules; i++)
      {
        // Caps processing at slot 3, matching the four-entry arrays.
        if (i >= 4) break;

        uint newId = ReceiveFromDevice.id[i].intVal;

        // detect device change
        if (id[i] != newId)
        {
            // Because id starts at 0, this also fires on the first call for any module with a
            // nonzero id.
            VisuBuffer.refreshText_parameterPage = true;   // new device → refresh parameters
        }

        id[i] = newId;

        // A zero id shows the storageUnknown text instead of the reported name.
        VisuBuffer.slaveDeviceName[i] = (newId > 0)
            ? ReceiveFromDevice.id[i].textVal
            : AppData.languageItem[Config.langaugeActive].storageUnknown;


        // Without a positive temperature this string stays empty from the clearing loop above.
        if (ReceiveFromDevice.temperatur[i].intVal > 0)
        {
            VisuBuffer.slaveDeviceValues[i] = TemperaturConverter(ReceiveFromDevice.temperatur[i].intVal, Config.temperatureUnitActive);
        }

                // The threshold is checked on intVal, but textVal is what gets shown. The newline
                // is added only when a temperature precedes it.
                if (ReceiveFromDevice.uStorage[i].intVal > 50)
                {
                    if (!string.IsNullOrEmpty(VisuBuffer.slaveDeviceValues[i]))
                        VisuBuffer.slaveDeviceValues[i] += "\n";

                    VisuBuffer.slaveDeviceValues[i] += ReceiveFromDevice.uStorage[i].textVal + " V";
                }

                VisuBuffer.slaveDeviceDetailsLabel[i] = "\n" + AppData.languageItem[Config.langaugeActive].deviceInformation + ":";
        // The header value shows the slot number, for example " [2]".
        VisuBuffer.slaveDeviceDetailsValues[i] = "\n [" + i.ToString() + "]";
                SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);

                // Blank spacer after section header
                VisuBuffer.slaveDeviceDetailsLabel[i] += "\n";
        VisuBuffer.slaveDeviceDetailsValues[i] += "\n";

        VisuBuffer.slaveDeviceDetailsLabel[i] += "\n" + AppData.languageItem[Config.langaugeActive].deviceName + ":";
        VisuBuffer.slaveDeviceDetailsValues[i] += "\n" + ReceiveFromDevice.id[i].textVal;
                SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);

                // Blank spacer after device name
                VisuBuffer.slaveDeviceDetailsLabel[i] += "\n";
        VisuBuffer.slaveDeviceDetailsValues[i] += "\n";

        // fa, sn and fw rows are added only for positive readings. The sync after each one keeps
        // the columns aligned even when a row is skipped.
        if (ReceiveFromDevice.fa[i].intVal > 0)
        {
          VisuBuffer.slaveDeviceDetailsLabel[i] += "\n" + AppData.languageItem[Config.langaugeActive].fa + ":";
          VisuBuffer.slaveDeviceDetailsValues[i] += "\n" + CommonUpsClass.FaDecoder(ReceiveFromDevice.fa[i].intVal);
        }

                    SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);


                    if (ReceiveFromDevice.sn[i].intVal > 0)
        {
          VisuBuffer.slaveDeviceDetailsLabel[i] += "\n" + AppData.languageItem[Config.langaugeActive].sn + ":";
          VisuBuffer.slaveDeviceDetailsValues[i] += "\n" + CommonUpsClass.SnDecoder(ReceiveFromDevice.sn[i].intVal);
        }

                    SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);


                    if (ReceiveFromDevice.fw[i].intVal > 0)
        {
          VisuBuffer.slaveDeviceDetailsLabel[i] += "\n" + AppData.languageItem[Config.langaugeActive].fw + ":";
          VisuBuffer.slaveDeviceDetailsValues[i] += "\n" + CommonUpsClass.FwDecoder(ReceiveFromDevice.fw[i].intVal);
        }
                    SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);


                    // Uses id[i], which was just updated to the current reading.
                    AppendSlaveInfo(id[i], Block_UpsDevices.DEVICE_INPOWER, AppData.languageItem[Config.langaugeActive].storageVoltageText, ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);
        AppendSlaveInfo(id[i], Block_UpsDevices.DEVICE_OUTPOWER, AppData.languageItem[Config.langaugeActive].storageCurrentText, ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);
        AppendSlaveInfo(id[i], Block_UpsDevices.DEVICE_AMB_TEMP, AppData.languageItem[Config.langaugeActive].amb_Temp, ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);

        AppendSlaveInfo(id[i], Block_UpsDevices.DEVICE_ENERGY, AppData.languageItem[Config.langaugeActive].energyContent, ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);




        if (ReceiveFromDevice.operatingHours[i].intVal > 0)
        {
                    VisuBuffer.slaveDeviceDetailsLabel[i] += "\n\n"; // Blank spacer line
                    VisuBuffer.slaveDeviceDetailsValues[i] += "\n\n";

                    // slaveModulVersion is a single value, so all sub-modules use the same
                    // decoder. The ushort cast keeps only the low 16 bits.
                    if (VisuBuffer.slaveModulVersion == VisuBuffer.DEVICE_BAT_SLAVE)
          {
            VisuBuffer.slaveDeviceDetailsLabel[i] += AppData.languageItem[Config.langaugeActive].operatingWeeks + ":";
            VisuBuffer.slaveDeviceDetailsValues[i] += CommonUpsClass.OperatingTimeDecoder_oldBat((ushort)ReceiveFromDevice.operatingHours[i].intVal);
          }
          else
          {
            VisuBuffer.slaveDeviceDetailsLabel[i] += AppData.languageItem[Config.langaugeActive].operatingTime + ":";
            VisuBuffer.slaveDeviceDetailsValues[i] += CommonUpsClass.OperatingTimeDecoder(ReceiveFromDevice.operatingHours[i].intVal);
          }
        }


        SyncLineCount(ref VisuBuffer.slaveDeviceDetailsLabel[i], ref VisuBuffer.slaveDeviceDetailsValues[i]);
      }
    }

    /// <summary>
    /// When both charger voltages are positive and the device voltage is below the parameter, the
    /// estimate is the percentage ratio; a device voltage at or above the parameter gives 99. At 99
    /// or more the value is scaled to 85% and the current term adds up to 25. Example: 99 becomes
    /// 84.15; iCharger 8 with setting 10 adds (1-0.8)*100*0.25 = 5, giving 89.15, which rounds to
    /// 89.
    /// </summary>
    public static string CalcDeviceStorageValue_NetMode()
    {
            double calcVal = 0;

            if ((ReceiveFromDevice.parameter.uCharger.intVal > 0) && (ReceiveFromDevice.uCharger.intVal > 0))
            {
                double paramU = ReceiveFromDevice.parameter.uCharger.intVal;
                double deviceU = ReceiveFromDevice.uCharger.intVal;

                if (paramU > deviceU)
                {
                    calcVal = (deviceU / paramU) * 100;
                }
                else
                {
                    calcVal = 99;
                }
            }

            if (calcVal >= 99.0)
            {
                double iCalcVal = 0;
                calcVal *= 0.85;

                if (ReceiveFromDevice.iCharger.intVal < ReceiveFromDevice.chargeCurrentSettings.intVal)
                {
                    double paramI = ReceiveFromDevice.chargeCurrentSettings.intVal;
                    double deviceI = ReceiveFromDevice.iCharger.intVal;
                    // Leaves the current term at 0 instead of dividing by zero.
                    if (paramI > 0)
                    {
                        iCalcVal = ((1.0 - (deviceI / paramI)) * 100)*0.25;
                    }
                }
                else
                {
                    // Current at or above the setting adds the full 25, so 99*0.85+25 = 109.15,
                    // which the clamp below cuts to 100.
                    iCalcVal = 25;
                }
                calcVal += iCalcVal;
            }


            // Clamped to 0..100 before rounding, so the integer stays in that range before the
            // band rules apply.
            calcVal = Math.Max(0, Math.Min(100,calcVal));
            int tempVal = (int)Math.Round(calcVal);

            if (bufferCapacityLess85Percent)
            {
                if(tempVal >= 85)
                {
                    tempVal = 84;
                }
            }
            else
            {
                if (tempVal < 85)
                {
                    tempVal = 85;
                }
            }

            if (chargeActiv)
            {
                if (tempVal>=100)
                {
                    tempVal = 99;
                }
            }

            // A new value is shown only after the counter reaches 10. Until then the previous
            // value is returned. Example: shown 90, counter 0, and readings of 95 return 90 nine
            // times, then 95 on the tenth call. Each matching reading lowers the counter by one,
            // so mixed readings take longer to switch; a switch starts the count again.
            if(ladeProzentGanz_old != tempVal)
            {
                if((++wrongValue_count)  < 10)
                {
                    // Because the shown value starts at 0, the first nine calls return 0, which
                    // the check below turns into an empty string.
                    tempVal = ladeProzentGanz_old;
                }
                else
                {
                    wrongValue_count = 0;
                    ladeProzentGanz_old = tempVal;
                }
            }
            else
            {
                if (wrongValue_count > 0)
                {
                    wrongValue_count--;
                }
            }

            // With the flag false the value is at least 85, so an empty result comes only from the
            // below-85 band or from the initial held 0. Other results start with a newline, for
            // example "\n89%".
            if (tempVal <= 10)
            {
                return "";
            }
            return "\n" + tempVal.ToString() + "%";
        }
    }
}
