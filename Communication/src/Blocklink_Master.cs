/*
 * Acts as the host side of a serial parameter link: it packs up to four named parameters into a
 * frame and writes it to the port, and turns each validated incoming frame into a DataDecoder of
 * index/value pairs raised through NewDataReceivedEvent. The constructor subscribes to the port
 * layer's completed-frame event, then builds a handler table from the parameter list held by the
 * frame layer, storing a handler and its read and write byte counts for each known name. On
 * receive, AllDataReceived passes the frame to FrameDecoder, which walks the payload and calls
 * GetValue_forIndex for each index; that picks the registered handler, which reads the value bytes
 * and moves a shared read position. The last decoded frame and the calibration buffers are static,
 * so all instances share them and they persist between frames. Sending reads indexText,
 * writeValue, writeCmd, the config bytes and the device address, all set beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Communication
{
    /// <summary>
    /// Raised with each decoded response frame.
    /// </summary>
    public delegate void RxDecoded(Blocklink_Master.DataDecoder data);

    /// <summary>
    /// Master controller for Blocklink serial communication
    /// Handles device communication, parameter exchange, and data decoding
    /// </summary>
    public class Blocklink_Master
    {
        #region Configuration Constants
        
        /// <summary>Maximum number of index/value pairs in a single transmission frame</summary>
        public const byte MAX_KENNUNGEN = 4;
        
        /// <summary>Marker that restarts a calibration value sequence</summary>
        private const ushort CALIBRATION_DELIMITER_HIGH = 0xAAAA;
        
        #endregion
        
        #region Configuration Properties
        
        /// <summary>
        /// Copied unchanged into the header of each frame built by SendNewData.
        /// </summary>
        public byte configByte1;
        public byte configByte2;
        /// <summary>
        /// When true, SendNewData appends each slot's writeValue after its index; set directly or
        /// through Config1_Decoder.
        /// </summary>
        public bool writeCmd;
        public bool writeCmdEnabled;
        
        /// <summary>Parameter names to send with the next frame</summary>
        public string[] indexText = new string[MAX_KENNUNGEN];
        
        /// <summary>Values to write for the parameters in indexText</summary>
        public uint[] writeValue = new uint[MAX_KENNUNGEN];
        
        #endregion
        
        #region Public Data Structures
        
        /// <summary>
        /// Filled by FrameDecoder: indexVal and dataVal are parallel arrays, so entry i pairs an
        /// index with its value.
        /// </summary>
        public struct DataDecoder
        {
            public ushort startVal;        // Frame start marker
            public ushort idVal;           // Device ID
            public ushort config1Val;      // Configuration byte 1
            public ushort config2Val;      // Configuration byte 2
            /// <summary>
            /// FrameDecoder uses this as a byte span after the header, not as a count of pairs.
            /// </summary>
            public ushort payloadsNumVal;  // Number of payloads
            public ushort[] indexVal;      // Parameter indices
            public uint[] dataVal;         // Parameter values
            /// <summary>
            /// After FrameDecoder this counts the stored pairs, and indexVal and dataVal are at
            /// least one entry longer.
            /// </summary>
            public ushort indexPos;        // Lowest available index
            public ushort crcVal;          // CRC checksum
            public ushort stopVal;         // Frame stop marker
            public string frame;           // Raw frame data
            /// <summary>
            /// Set by FrameDecoder to 7 plus the stored pair count, so two pairs give 9.
            /// </summary>
            public ushort frameLenght;     // Total frame length
        }
        
        /// <summary>Helper structure for parsing calibration values from burst transmissions</summary>
        public struct Calibration
        {
            /// <summary>
            /// Once a sequence completes, holds the received words up to and including the end
            /// marker.
            /// </summary>
            public List<ushort> val;       // Accumulated values
            /// <summary>
            /// In calibrationRx this is the index of the newest word; in calibration it is the end
            /// marker's position, which equals the number of values before it.
            /// </summary>
            public short pos;              // Parse position
        }
        
        #endregion
        
        #region Private Fields
        
        /// <summary>
        /// Written by AllDataReceived and fed back into the next FrameDecoder call, carrying the
        /// frame text in; static, so every instance decodes into the same struct.
        /// </summary>
        public static DataDecoder rxDecoder;
        
        // Frame parsing state
        public static Calibration calibration;
        
        /// <summary>Receiver buffer for multi-frame calibration data</summary>
        private static Calibration calibrationRx = new Calibration { val = new List<ushort>() };
        
        // Communication layers
        private readonly Blocklink_Comport hardware = new Blocklink_Comport();
        /// <summary>
        /// Owns kennung.Liste, the parameter table searched by every lookup here, and the transfer
        /// buffers used to build outgoing frames.
        /// </summary>
        private readonly BlocklinkFrame blocklink = new BlocklinkFrame();
        /// <summary>
        /// Slave address placed in each outgoing frame; set by SetDeviceAdr or SetDeviceID.
        /// </summary>
        private byte deviceID;
        
        // Handler table: position in functionPointer matches position in the index lists
        private FunctionPointer[] functionPointer = new FunctionPointer[10];
        /// <summary>
        /// Protocol index per handler position; position 0 holds 0 for the placeholder, so a lookup
        /// result of 0 or -1 both mean there is no handler.
        /// </summary>
        private readonly List<ushort> functionPointerIndex = new List<ushort>();
        /// <summary>
        /// Byte count per handler position, passed to the handler as readBytes.
        /// </summary>
        private readonly List<ushort> functionPointerIndexReadCol = new List<ushort>();
        /// <summary>
        /// Byte count per handler position used when sending values; a 0 here makes request frames
        /// skip that parameter's value.
        /// </summary>
        private readonly List<ushort> functionPointerIndexWriteCol = new List<ushort>();
        
        #endregion

        #region Helper Structures
        
        /// <summary>
        /// Helper structure for extracting data from the receive buffer
        /// </summary>
        public struct Kennung
        {
            /// <summary>
            /// Points at the last byte already consumed; handlers increment it before reading.
            /// </summary>
            public ushort pos;    // Current read position
            /// <summary>
            /// Holds the value plus one, so 0 means nothing was read.
            /// </summary>
            public uint data;     // Extracted data value
        }
        
        /// <summary>Handler that extracts a parameter value from the receive buffer</summary>
        private delegate Kennung FunctionPointer(byte[] rxString, Kennung val, byte readBytes);
        
        #endregion
        
        /// <summary>Event fired when complete frame is received and decoded</summary>
        public event RxDecoded NewDataReceivedEvent;

        #region Constructor

        /// <summary>
        /// Initializes the Master with all available parameters
        /// </summary>
        public Blocklink_Master()
        {
            // Every completed frame from the port layer is handled by AllDataReceived.
            hardware.AllDataReceivedEvent += new RxCompleted(AllDataReceived);
            
            // Field initializers have already created blocklink, whose table the registration
            // looks names up in.
            InitializeParameterHandlers();
        }

        /// <summary>
        /// Registers handler functions for all available parameters
        /// </summary>
        private void InitializeParameterHandlers()
        {
            // Entry 0 is a placeholder, valid handlers start at position 1
            Array.Resize(ref functionPointer, 1);
            // The three lists get a 0 at position 0 so they stay aligned with the placeholder slot
            // in functionPointer.
            functionPointerIndexReadCol.Add(0);
            functionPointerIndexWriteCol.Add(0);
            functionPointerIndex.Add(0);
            
            // Parameter index assignments based on GetIndex() lookups
            // Basic configuration parameters
            RegisterParameter("DEVICE_ID", Device_ID);
            // Registration order only decides handler positions; decoding matches by protocol
            // index, and if two names share an index FindIndex picks the earlier one.
            RegisterParameter("DEVICE_FW", Device_FW);
            RegisterParameter("DEVICE_FA", Device_FA);
            RegisterParameter("DEVICE_SERIAL", Device_Serial);
            RegisterParameter("NUMBER_OF_SUB_DEVICES", Number_of_Subdevices);
            RegisterParameter("DEVICE_POS", Select_Device_Sub_pos);
            RegisterParameter("SET_FACTORY_SETTINGS", Restore_Factory_Settings);
            
            // Hardware and display
            RegisterParameter("DEVICE_HW_ID", Device_Hardware_ID);
            RegisterParameter("SELECT_VALUE_FORMAT", Select_valueFormat);
            RegisterParameter("SELECT_DEVICE_UNIT", Select_deviceUnit);
            
            // Calibration
            RegisterParameter("DEVICE_CALIBRATION_VALUES", CalibrationValues);
            RegisterParameter("DEVICE_CALIBRATION", DeviceCalibration);
            RegisterParameter("DEVICE_STORE_DATA", Store_Data);
            
            // Voltage measurements
            RegisterParameter("INPUT_VOLTAGE", Input_Voltage);
            RegisterParameter("OUTPUT_VOLTAGE", Output_Voltage);
            RegisterParameter("STORAGE_VOLTAGE", Storage_Voltage);
            // Reuses the storage handler; the value read depends only on this name's read-byte
            // count in the table.
            RegisterParameter("CHARGING_VOLTAGE", Storage_Voltage);
            RegisterParameter("MAX_CHARGE_VOLTAGE", Charge_Voltage_Setting);
            RegisterParameter("AUXILIARY_VOLTAGE", Support_Voltage);
            RegisterParameter("BUFFER_MODE_THRESHOLD_VOLTAGE", Buffer_Threshold);
            RegisterParameter("CELL_VOLTAGE_1", Response_getCellVoltage1);
            RegisterParameter("CELL_VOLTAGE_2", Response_getCellVoltage2);
            RegisterParameter("DEEP_DISCHARGE_PROTECTION", Deep_dischargeProtection);
            RegisterParameter("OUTPUT_REFERENCE_VOLTAGE", OutputReferenceVoltage);
            RegisterParameter("INPUT_MIN_VOLTAGE", MinInputVoltage);
            RegisterParameter("INPUT_MAX_VOLTAGE", MaxInputVoltage);
            RegisterParameter("OUTPUT_MAX_VOLTAGE", MaxOutputVoltage);
            RegisterParameter("OUTPUT_MIN_VOLTAGE", MinOutputVoltage);
            
            // Current measurements
            RegisterParameter("INPUT_CURRENT", Input_Current);
            RegisterParameter("OUTPUT_CURRENT", Output_Current);
            RegisterParameter("INPUT_NOMINAL_CURRENT", Input_Nominal_Current);
            RegisterParameter("OUTPUT_NOMINAL_CURRENT", Output_Nominal_Current);
            RegisterParameter("CHARGE_CURRENT", Charge_Current);
            RegisterParameter("CURRENT_LIMIT_STARTUP", Turn_On_Current_Limit);
            RegisterParameter("CURRENT_LIMIT_BUFFER_MODE", Buffer_Current_Limit);
            RegisterParameter("CHARGE_CURRENT_SETTING", Charge_Current_Setting);
            RegisterParameter("INPUT_MAX_CURRENT", MaxInputCurrent);
            RegisterParameter("OUTPUT_MAX_CURRENT", MaxOutputCurrent);
            
            // State of charge
            RegisterParameter("STATE_OF_CHARGE", State_Of_Charge);
            RegisterParameter("STATE_OF_CHARGE_MONITOR_LEVEL_1", State_Of_Charge_Monitor_Level_1);
            RegisterParameter("STATE_OF_CHARGE_MONITOR_LEVEL_2", State_Of_Charge_Monitor_Level_2);
            
            // Status and control messages
            RegisterParameter("EVENT_MESSAGE", Event_Message);
            RegisterParameter("STATUS_MESSAGE", Status_Message);
            RegisterParameter("CONTROL_MESSAGE", Control_Message);
            RegisterParameter("POTI_STATUS", Poti_Status);
            
            // Port configuration
            RegisterParameter("PORT_14_CONFIG", Port_14_Config);
            RegisterParameter("PORT_24_CONFIG", Port_24_Config);
            RegisterParameter("PORT_34_CONFIG", Port_34_Config);
            
            // Master-specific status
            RegisterParameter("MASTER_STATUS_MESSAGE", Master_Status_Message);
            RegisterParameter("HARDWARE_ERROR_MESSAGE", Hardware_Status);
            
            // Timing and temperature
            RegisterParameter("TEMPERATURE", DeviceTemperature);
            RegisterParameter("ELAPSED_OPERATING_TIME", OperatingHours);
            RegisterParameter("ELAPSED_BUFFER_TIME", Elapsed_Buffer_Time);
            RegisterParameter("MIN_BUFFER_TIME", Min_Buffer_Time);
            RegisterParameter("MAX_BUFFER_TIME", Max_Buffer_Time);
            RegisterParameter("IPC_SHUT_DOWN_TIME", IPC_Shut_Down_Time);
            RegisterParameter("IPC_DELAY_TIME", IPC_Delay_Time);
            RegisterParameter("IPC_IDLE_TIME", IPC_Idle_Time);
            // Reuses the temperature handler; the width read comes from this name's own read-byte
            // count.
            RegisterParameter("CONSTANT_CURRENT_BUFFER_TIME", DeviceTemperature);
            RegisterParameter("REMAINING_BUFFER_TIME", Remaining_Buffer_Time);
            RegisterParameter("REMAINING_LIFE_TIME", Remaining_Life_Time);
            RegisterParameter("MAX_LIFE_TIME", Max_Lifetime);
            RegisterParameter("REMAINING_COOL_DOWN_TIME", Remaining_Cool_Down_Time);
            RegisterParameter("REMAINING_BUFFER_TIME_LONG", Remaining_Buffer_Time_Long);
        }
        
        /// <summary>
        /// Registers a parameter handler if the parameter exists in the device's index table
        /// </summary>
        private void RegisterParameter(string indexName, FunctionPointer handler)
        {
            // A result of 0 means the name is absent or its index column holds 0; such names get
            // no slot, and frames carrying them take the unknown-index path.
            int index = GetIndex(indexName);
            if (index > 0)
            {
                // Each accepted name grows all four tables by one, so position i of each list
                // describes functionPointer[i].
                Array.Resize(ref functionPointer, functionPointer.Length + 1);
                functionPointer[functionPointer.Length - 1] = handler;
                functionPointerIndex.Add((ushort)index);
                functionPointerIndexReadCol.Add(GetIndex_readBytes(indexName));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes(indexName));
            }
        }
        
        #endregion

        #region Parameter Handler Functions
        
        // These functions extract specific parameter values from the received frame
        // They follow a common pattern: Save_dataByte() extracts a specific byte count
        
        #region Basic Configuration Parameters
        
        public static Kennung Device_ID(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        /// <summary>
        /// Every handler here except CalibrationValues reads one fixed-width value through
        /// Save_dataByte; the width comes from the table's read column, not from the handler.
        /// </summary>
        public static Kennung Device_FW(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Device_FA(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Device_Serial(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Number_of_Subdevices(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Select_Device_Sub_pos(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung StartAutoaddressResponse(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung AutoaddressAcknowledgeResponse(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Restore_Factory_Settings(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Device_Hardware_ID(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Select_valueFormat(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Select_deviceUnit(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Calibration Parameters
        
        /// <summary>
        /// Special handler for calibration values burst responses
        /// These come in variable lengths and need special parsing
        /// </summary>
        public static Kennung CalibrationValues(byte[] rxString, Kennung val, byte readBytes)
        {
            bool foundEndMarker = false;
            ushort value = 0;
            
            // val.pos points at the index's low byte, so this moves to the first data byte; the
            // post-increment reads below leave pos on the next unread byte.
            val.pos++;  // Skip first byte
            
            // Parse up to 16 word (2-byte) values
            for (short wordCount = 0; wordCount < 16; wordCount++)
            {
                // Words are big-endian, so bytes 0x12, 0x34 give 0x1234; at most 32 bytes are read
                // per call.
                value = rxString[val.pos++];
                value <<= 8;
                value |= rxString[val.pos++];
                // calibrationRx is static, so words build up across frames until an end marker
                // arrives.
                calibrationRx.val.Add(value);
                
                // Restart on start marker or when the buffer position overflows: the buffer is
                // emptied, and the frame's word count goes on
                if (calibrationRx.val[calibrationRx.pos] == CALIBRATION_DELIMITER_HIGH || calibrationRx.pos >= 700)
                {
                    // pos always equals the index of the word just added, so both checks test the
                    // newest word; the 700 test fires once 701 words are held. Trace: words
                    // 0xAAAA, 0x0010, 0x0020, 0xBBBB clear the list, keep 0x0010 at 0 and 0x0020
                    // at 1, then stop with the end marker at index 2.
                    calibrationRx.pos = 0;
                    calibrationRx.val.Clear();
                }
                else
                {
                    // The end marker stays in the list as its last element.
                    if (calibrationRx.val[calibrationRx.pos] == 0xBBBB)  // End marker
                    {
                        foundEndMarker = true;
                        break;
                    }
                    
                    calibrationRx.pos++;
                }
            }
            
            // Hand the completed sequence (end marker last, pos = number of values) over to
            // calibration and start a new receive list
            if (foundEndMarker)
            {
                // calibration takes the list itself; calibrationRx then gets a new list so later
                // frames cannot change the handed-over one.
                calibration.pos = calibrationRx.pos;
                calibration.val = calibrationRx.val;
                calibrationRx.pos = 0;
                calibrationRx.val = new List<ushort>();
            }
            
            // Steps back to the last byte read, the same position convention Save_dataByte leaves.
            // val.data stays as passed in (FrameDecoder passes 0), so no value is stored for this
            // pair and, outside request frames, decoding stops after it.
            val.pos--;  // Restore position
            return val;
        }

        /// <summary>
        /// Unlike CalibrationValues, reads one fixed-width value.
        /// </summary>
        public static Kennung DeviceCalibration(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Store_Data(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Voltage Parameters
        
        public static Kennung Input_Voltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Output_Voltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        /// <summary>
        /// Registered for two table names; each gets its own slot, since lookup goes by index
        /// position, not by delegate.
        /// </summary>
        public static Kennung Storage_Voltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Charge_Voltage_Setting(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Support_Voltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Buffer_Threshold(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Response_getCellVoltage1(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Response_getCellVoltage2(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Deep_dischargeProtection(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung OutputReferenceVoltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MinInputVoltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MaxInputVoltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MaxOutputVoltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MinOutputVoltage(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Current Parameters
        
        public static Kennung Input_Current(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Output_Current(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Input_Nominal_Current(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Output_Nominal_Current(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Charge_Current(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Turn_On_Current_Limit(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Buffer_Current_Limit(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Charge_Current_Setting(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MaxInputCurrent(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung MaxOutputCurrent(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region State of Charge Parameters
        
        public static Kennung State_Of_Charge(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung State_Of_Charge_Monitor_Level_1(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung State_Of_Charge_Monitor_Level_2(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Status and Message Parameters
        
        public static Kennung Event_Message(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Status_Message(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Control_Message(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Poti_Status(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Port Configuration Parameters
        
        public static Kennung Port_14_Config(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Port_24_Config(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Port_34_Config(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Master_Status_Message(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Hardware_Status(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #region Timing and Temperature Parameters
        
        public static Kennung Elapsed_Buffer_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung OperatingHours(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Min_Buffer_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Max_Buffer_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung IPC_Shut_Down_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung IPC_Delay_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung IPC_Idle_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Remaining_Buffer_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Remaining_Life_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Max_Lifetime(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        /// <summary>
        /// Also registered for the constant-current buffer time name, with that name's own byte
        /// count.
        /// </summary>
        public static Kennung DeviceTemperature(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Remaining_Cool_Down_Time(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        public static Kennung Remaining_Buffer_Time_Long(byte[] rxString, Kennung val, byte readBytes) => 
            Save_dataByte(readBytes, rxString, val);
        
        #endregion
        
        #endregion

        #region Core Data Extraction
        
        /// <summary>
        /// Extracts byte(s) from receive buffer based on read byte count
        /// This is the core parsing function used by most parameter handlers
        /// </summary>
        /// <param name="byteNum">Number of bytes to extract</param>
        /// <param name="rxString">Received data array</param>
        /// <param name="val">Receive state structure</param>
        /// <returns>Updated state with extracted value</returns>
        private static Kennung Save_dataByte(byte byteNum, byte[] rxString, Kennung val)
        {
            // Reads byteNum bytes big-endian after val.pos. Trace for byteNum 2 at pos p with
            // bytes 0x01, 0x2C: pos becomes p+1, 0x01 is shifted to 0x0100, OR 0x2C gives 0x012C =
            // 300, stored as 301 with pos left at p+2, the last byte read.
            val.data = 0;
            
            // Handle zero-length (no data bytes)
            if (byteNum < 1)
            {
                // pos is not moved, so the caller sees no bytes consumed.
                return val;
            }
            
            val.pos++;
            
            // Shift previous bytes for multi-byte values
            if (byteNum > 1)
            {
                // Each step reads one byte and then shifts, so the last shift makes room for the
                // final byte; more than four bytes push the first ones out of the uint.
                for (int i = 1; i < byteNum; i++)
                {
                    val.data |= rxString[val.pos++];
                    val.data <<= 8;
                }
            }
            
            // Add the last byte
            val.data |= rxString[val.pos];
            // A four-byte 0xFFFFFFFF wraps to 0 here and then reads as no value.
            val.data++;  // Offset by one so that zero means "no value"
            
            return val;
        }
        
        #endregion

        #region Index Lookup

        /// <summary>
        /// Returns the parameter name for an index value, or null if unknown
        /// </summary>
        public string GetIndexName(int indexValue)
        {
            string name = null;
            // Starts at position 1, the first index column, and steps one whole entry at a time;
            // the type check skips non-int entries so the cast cannot fail, and null is returned
            // when nothing matches.
            for (int count = BlocklinkIndexCount(), pos = 1; pos < count; pos += (int)GetIndexListCoilsNum())
            {
                if (blocklink.kennung.Liste[pos].GetType() == typeof(int) && (int)blocklink.kennung.Liste[pos] == indexValue)
                {
                    name = (string)blocklink.kennung.Liste[pos - 1];
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// Calls the registered handler for an index to extract its value
        /// </summary>
        private Kennung GetValue_forIndex(int index, byte[] dataIN, Kennung val)
        {
            // FindIndex gives -1 when the index is absent and 0 for the placeholder; the > 0 test
            // below rejects both.
            int handlerPos = functionPointerIndex.FindIndex((ushort x) => x == index);
            // Contains gets a boxed int, so it only matches int entries of the table.
            if (blocklink.kennung.Liste.Contains(index) && handlerPos > 0 && handlerPos < functionPointer.Length)
            {
                // Request frames skip values of parameters with no write bytes: data is 0 and pos
                // unchanged, so FrameDecoder moves on to the next index.
                if (dataIN[0] == BlocklinkDefines.REQUEST_ID_1 && (byte)functionPointerIndexWriteCol[handlerPos] < 1)
                {
                    val.data = 0;
                    return val;
                }
                // The read-byte count is used for every frame kind, including request frames that
                // pass the check above.
                val = functionPointer[handlerPos](dataIN, val, (byte)functionPointerIndexReadCol[handlerPos]);
            }
            else
            {
                // Unknown index: skip to the footer
                val.pos = (ushort)(dataIN.Length - BlocklinkDefines.BLOCK_LINK_FOOTER);
                val.data = 0;
            }
            return val;
        }

        /// <summary>
        /// Reads the entry right after the name; the cast needs a boxed int there, and unknown
        /// names give 0, which callers treat as not found.
        /// </summary>
        public int GetIndex(string indexText)
        {
            int index = 0;
            if (blocklink.kennung.Liste.Contains(indexText))
            {
                index = (int)blocklink.kennung.Liste[blocklink.kennung.Liste.IndexOf(indexText) + 1];
            }
            return index;
        }

        public ushort GetIndex_writeBytes(string indexText)
        {
            if (blocklink.kennung.Liste.Contains(indexText))
            {
                // Convert.ToUInt16 accepts any numeric entry type, unlike the int cast in
                // GetIndex.
                return Convert.ToUInt16(blocklink.kennung.Liste[blocklink.kennung.Liste.IndexOf(indexText) + 2]);
            }
            return 0;
        }

        public ushort GetIndex_readBytes(string indexText)
        {
            // Unknown names give 0, which makes Save_dataByte read nothing.
            if (blocklink.kennung.Liste.Contains(indexText))
            {
                return Convert.ToUInt16(blocklink.kennung.Liste[blocklink.kennung.Liste.IndexOf(indexText) + 3]);
            }
            return 0;
        }

        /// <summary>
        /// Counts list entries, not parameters; divide by GetIndexListCoilsNum for the parameter
        /// count.
        /// </summary>
        public int BlocklinkIndexCount()
        {
            return blocklink.kennung.Liste.Count;
        }

        public string GetKennungList(int pos)
        {
            // pos has to land on a name entry, since the numeric columns fail the string cast, and
            // a negative pos throws from the list indexer.
            if (pos >= blocklink.kennung.Liste.Count)
            {
                return null;
            }
            return (string)blocklink.kennung.Liste[pos];
        }

        /// <summary>Number of list entries per parameter (name, index, write bytes, read bytes)</summary>
        public uint GetIndexListCoilsNum()
        {
            return BlocklinkIndex.LISTE_COLS;
        }

        #endregion

        #region Frame Parsing Functions
        /// <summary>
        /// Parses received frame and extracts all index-value pairs
        /// </summary>
        public DataDecoder FrameDecoder(DataDecoder val)
        {
            // Carries the read position between the loop and the handlers.
            Kennung kennung = new Kennung();
            ushort dataPos = 0;
            ushort payloadEnd = 0;

            // Clear previous frame data
            val.startVal = 0;
            // Every decoded field is reset so nothing from the previous frame survives; frame
            // itself is kept as the input.
            val.idVal = 0;
            val.config1Val = 0;
            val.config2Val = 0;
            val.payloadsNumVal = 0;
            val.indexVal = null;
            val.dataVal = null;
            val.indexPos = 0;
            val.crcVal = 0;
            val.stopVal = 0;

            // Convert frame string to byte array
            byte[] values = val.frame.Select((char i) => (byte)i).ToArray();
            
            // Extract header (2 bytes start, ID, two config bytes, payload count)
            val.startVal = values[dataPos++];
            // The start marker is combined big-endian, so bytes 0x12, 0x34 give 0x1234, the form
            // IsResponceStartCondition compares against.
            val.startVal <<= 8;
            val.startVal |= values[dataPos++];
            
            val.idVal = values[dataPos++];        // Device ID
            val.config1Val = values[dataPos++];   // Configuration byte 1
            val.config2Val = values[dataPos++];   // Configuration byte 2
            val.payloadsNumVal = values[dataPos++]; // Number of index-value pairs
            
            // Parse index-value pairs
            payloadEnd = (ushort)(val.payloadsNumVal + dataPos);
            // Each pass reads the index, leaving dataPos on its low byte, then the value; the
            // for's dataPos++ steps from the last byte read to the next index.
            for (; dataPos < payloadEnd; dataPos++)
            {
                // Extract index (2 bytes big-endian)
                Array.Resize(ref val.indexVal, val.indexPos + 2);
                // Both arrays are sized indexPos + 2, one past the current slot, so after the loop
                // indexPos counts stored pairs while the arrays keep a spare zero entry.
                Array.Resize(ref val.dataVal, val.indexPos + 2);
                val.indexVal[val.indexPos] = values[dataPos++];
                val.indexVal[val.indexPos] <<= 8;
                val.indexVal[val.indexPos] |= values[dataPos];
                
                // Call appropriate handler to extract value
                kennung.data = 0;
                // Handlers increment before reading, so starting at the index's low byte makes
                // them read the first value byte.
                kennung.pos = dataPos;
                
                // Values are decoded for response frames (0xDC) or write commands
                if (values[0] == BlocklinkDefines.RESPONSE_ID_1 || (val.config1Val & BlocklinkDefines.RW_BIT) == BlocklinkDefines.RW_BIT)
                {
                    // Other frames skip the handler and keep data 0.
                    kennung = GetValue_forIndex(val.indexVal[val.indexPos], values, kennung);
                }
                
                // Save extracted value
                if (kennung.data > 0)
                {
                    // A transmitted value of 0 arrives here as 1 and is kept; only a pair from
                    // which nothing was read gives 0.
                    kennung.data--;  // Remove the offset added by Save_dataByte
                    val.dataVal[val.indexPos] = kennung.data;
                    // Jumps to the last byte of the value, and the loop's dataPos++ then lands on
                    // the next index.
                    dataPos = kennung.pos;
                }
                else
                {
                    // Frames starting with 0xAB continue without a value
                    if (values[0] == BlocklinkDefines.REQUEST_ID_1)
                    {
                        // Request frames may list indices without values; pos is either unchanged
                        // (nothing read) or the footer start after an unknown index.
                        dataPos = kennung.pos;
                    }
                    else
                    {
                        // Any other frame ends decoding at the first pair without a value;
                        // indexVal already holds that pair's index, but indexPos is not advanced.
                        break;
                    }
                }
                
                // Advance to next payload
                if (++val.indexPos >= val.indexVal.Count())
                {
                    val.indexPos = (ushort)(val.indexVal.Count() - 1);
                }
            }
            
            // Extract footer (1 CRC + 2 stop)
            val.crcVal = values[values.Count() - BlocklinkDefines.BLOCK_LINK_FOOTER];
            // The footer is taken from the end of the frame, wherever payload parsing stopped.
            val.stopVal = values[values.Count() - 2];
            val.stopVal <<= 8;
            val.stopVal |= values[values.Count() - 1];
            
            // Frame length from the number of decoded payloads
            val.frameLenght = (ushort)(6 + val.indexPos);
            // Gives 6 plus the pair count plus 1, so two pairs yield 9; it is not taken from the
            // byte length of values.
            val.frameLenght++;
            
            return val;
        }

        /// <summary>
        /// Handles a complete frame from the serial port
        /// </summary>
        private void AllDataReceived(string dataIN)
        {
            try
            {
                // Only frames the frame layer accepts are decoded; the others still reach the
                // finished flag below.
                if (blocklink.IsRxBufferValid(dataIN))
                {
                    // Each decode builds new arrays, so the struct copy handed to subscribers
                    // keeps its own arrays after later frames.
                    rxDecoder.frame = dataIN;
                    rxDecoder = FrameDecoder(rxDecoder);
                    // Throws when nobody has subscribed; that exception, like any decoding
                    // exception, ends in the catch below.
                    NewDataReceivedEvent.Invoke(rxDecoder);
                }
            }
            catch
            {
                // Malformed frames are dropped
            }
            // Set after every frame, whether it was rejected, decoded or threw.
            blocklink.transfer.buffer.handler_is_finished = true;
        }

        public void Config1_Decoder(byte val)
        {
            // SendNewData decides on appending values from writeCmd, not from configByte1, so the
            // two agree only after this is called with that same byte.
            writeCmd = (val & BlocklinkDefines.RW_BIT) > 0;
        }

        public bool IsResponceStartCondition(ushort val)
        {
            // Compares against the big-endian start value that FrameDecoder builds.
            return val == 0xDCBA;
        }

        public bool IsResponceDeviceID(ushort val)
        {
            // Tests whether a decoded index is the DEVICE_ID parameter's index; if that name is
            // missing GetIndex gives 0, so a val of 0 then returns true.
            return GetIndex("DEVICE_ID") == val;
        }

        public bool IsResponceDeviceFW(ushort val)
        {
            return GetIndex("DEVICE_FW") == val;
        }
        
        #endregion

        #region Serial Port

        public bool ComPort_isOpen()
        {
            // Reports the state of the port object inside the hardware layer that the setters
            // below configure.
            return hardware.comPort.IsOpen;
        }

        public bool OpenComport()
        {
            // The open result also sets handler_is_finished, so a failed open leaves it false.
            blocklink.transfer.buffer.handler_is_finished = hardware.Open_comPort();
            return blocklink.transfer.buffer.handler_is_finished;
        }

        public void CloseComport()
        {
            hardware.Close_comPort();
        }

        public void SetComporNum(string val)
        {
            // Only stores the value on the hardware layer.
            hardware.comPortNum = val;
        }

        public void SetBaudrate(int val)
        {
            hardware.baudRate = val;
        }

        public void SetDataBits(int val)
        {
            hardware.dataBits = val;
        }

        public void SetStopBits(StopBits val)
        {
            hardware.stopBits = val;
        }

        public void SetParity(Parity val)
        {
            hardware.parityBits = val;
        }

        public string[] GetComportList()
        {
            // Lists the port names reported by SerialPort.GetPortNames; nothing is opened.
            return SerialPort.GetPortNames();
        }

        #endregion

        #region Sending

        public void SetDeviceAdr(byte val)
        {
            deviceID = val;
        }

        public bool SetDeviceID(string txt)
        {
            // Empty text leaves the address unchanged and returns false; non-numeric text throws
            // FormatException from Convert.ToInt32, and numbers over 255 keep only their low byte,
            // so 300 becomes 44.
            if (txt.Length > 0)
            {
                SetDeviceAdr((byte)Convert.ToInt32(txt));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a frame from indexText/writeValue, sends it and returns the sent bytes
        /// </summary>
        public byte[] SendNewData()
        {
            int index = 0;
            // Returns null without touching any buffer while the port is closed or still has bytes
            // waiting to be written.
            if (!hardware.comPort.IsOpen)
            {
                return null;
            }
            if (hardware.comPort.BytesToWrite > 0)
            {
                return null;
            }
            // The shared temp buffer's position and header fields are reset for each frame.
            blocklink.transfer.buffer.temp.pos = 0;
            blocklink.transfer.buffer.temp.slaveID = deviceID;
            blocklink.transfer.buffer.temp.configByte1 = configByte1;
            blocklink.transfer.buffer.temp.configByte2 = configByte2;
            // Slot 0 must name a known parameter with a nonzero index, or null is returned and
            // nothing is sent; later slots that fail are skipped, so gaps are allowed.
            for (int pos = 0; pos < MAX_KENNUNGEN; pos++)
            {
                if (blocklink.kennung.Liste.Contains(indexText[pos]))
                {
                    index = (int)blocklink.kennung.Liste[blocklink.kennung.Liste.IndexOf(indexText[pos]) + 1];
                    if (index != 0)
                    {
                        blocklink.PrepareFrameBody_Index(blocklink.transfer.buffer.temp.pos, (uint)index);
                        if (writeCmd)
                        {
                            // The data uses the parameter's write-byte count; with writeCmd false
                            // only the indices go into the frame.
                            blocklink.PrepareFrameBody_setData(blocklink.transfer.buffer.temp.pos, writeValue[pos], GetIndex_writeBytes(indexText[pos]));
                        }
                    }
                    else if (pos == 0)
                    {
                        return null;
                    }
                }
                else if (pos == 0)
                {
                    return null;
                }
            }
            // Builds the complete tx frame from the temp buffer.
            blocklink.Blocklink_Prepare_Frame();
            hardware.comPort.Write(blocklink.transfer.buffer.tx.frame, 0, blocklink.transfer.buffer.tx.frame.Length);
            byte[] sentFrame = new byte[blocklink.transfer.buffer.tx.frame.Length];
            // A copy is returned because tx.frame is emptied next, ready for the following call.
            Array.Copy(blocklink.transfer.buffer.tx.frame, sentFrame, sentFrame.Length);
            Array.Resize(ref blocklink.transfer.buffer.tx.frame, 0);
            return sentFrame;
        }

        #endregion
    }
}
