/*
 * Builds, sends and decodes Blocklink frames on a serial port. The constructor reads
 * BlocklinkIndex.commonBlockLinkList as a flat table of four-cell rows: name, index number,
 * write-byte count and read-byte count. From it, the constructor fills four parallel collections
 * that map an index number to a decode handler and its byte counts. SendNewData packs up to
 * MAX_KENNUNGEN names from indexText, with writeValue on write frames, into one frame and
 * transmits it. When the port layer reports a complete frame, AllDataReceived validates it,
 * FrameDecoder walks its index/value pairs through GetValue_forIndex and the handlers, and the
 * result goes into the static rxDecoder and out through NewDataReceivedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace UpsControl.Communication.BlockLink
{
    /// <summary>
    /// Raised with each decoded response frame.
    /// </summary>
    public delegate void RxDecoded(Blocklink_Master.DataDecoder data);

    /// <summary>
    /// One instance owns one Blocklink_Comport and one BlocklinkFrame. The decode tables it builds
    /// depend on commonBlockLinkList being filled before the constructor runs, because a name
    /// missing from the table yields index 0 and is not registered. Calibration state is static, so
    /// all instances share it.
    /// </summary>
    public class Blocklink_Master
    {
        /// <summary>
        /// Counts frames for which hardware.SendFrame reported success in SendNewData.
        /// </summary>
        public int tx;
        /// <summary>
        /// Counts received frames that passed IsRxBufferValid and decoded, with their event raised,
        /// without an exception in AllDataReceived.
        /// </summary>
        public int rx;
        /// <summary>
        /// SendNewData sets this to false after each frame it builds; no code in this class sets it
        /// back to true.
        /// </summary>
        public bool rxOk = true;
        /// <summary>
        /// Parameter names for the next frame, one per slot. Slot 0 must name a table entry with a
        /// nonzero index number or SendNewData returns null; later null or unknown slots are
        /// skipped.
        /// </summary>
        public string[] indexText = new string[MAX_KENNUNGEN];
        /// <summary>
        /// Value for the matching indexText slot. It is sent with the width from the name's
        /// write-byte column, and only when writeCmd is set or the name is DEVICE_POS.
        /// </summary>
        public uint[] writeValue = new uint[MAX_KENNUNGEN];

        /// <summary>
        /// Header bytes for the next frame. SendNewData copies both into the frame buffer and then
        /// clears them to 0, so each setting applies to one call only.
        /// </summary>
        public byte configByte1;
        public byte configByte2;

        /// <summary>
        /// Number of name slots per outgoing frame, and the length of indexText and writeValue.
        /// </summary>
        public const byte MAX_KENNUNGEN = 11;
        /// <summary>
        /// Raised from AllDataReceived with the decoded frame. An exception thrown by a subscriber
        /// is swallowed there, and that frame is then not counted in rx.
        /// </summary>
        public event RxDecoded NewDataReceivedEvent;
        /// <summary>
        /// Mirrors the RW bit of configByte1 through Config1_Decoder. When true, SendNewData
        /// attaches writeValue data to each index; it is reset after every send.
        /// </summary>
        public bool writeCmd;
        /// <summary>
        /// Last decoded frame, static and so shared by every instance. AllDataReceived overwrites
        /// its frame text and passes it back through FrameDecoder, which clears the previous
        /// results first.
        /// </summary>
        public static DataDecoder rxDecoder;
        /// <summary>
        /// Buffer that collects calibration words between a start and an end marker. Between words,
        /// pos equals the number of stored words, so val[pos] right after each Add is the word just
        /// read.
        /// </summary>
        private static Calibration calibrationRx = new Calibration { val = new List<ushort>() };
        /// <summary>
        /// Last complete calibration sequence handed over by CalibrationValues: val ends with the
        /// end marker and pos counts the words before it. Until the first sequence completes, val
        /// is the default null.
        /// </summary>
        public static Calibration calibration;
        /// <summary>
        /// Slave address copied into each outgoing frame, set through SetDeviceAdr or SetDeviceID.
        /// </summary>
        private byte deviceID;
        

        /// <summary>
        /// Serial port wrapper. Its AllDataReceivedEvent is the route by which received frames
        /// reach this class, through the subscription in the constructor.
        /// </summary>
        private Blocklink_Comport hardware = new Blocklink_Comport();
        /// <summary>
        /// Frame builder and transfer buffer. Its handler_is_finished flag is written by
        /// OpenComport and by AllDataReceived.
        /// </summary>
        private BlocklinkFrame blocklink = new BlocklinkFrame();
        /// <summary>
        /// Handler signature. A handler reads a value starting one byte after val.pos, which points
        /// at the low byte of the index, and returns val with pos on the last byte it consumed and
        /// data set to value plus one, or 0 for no value.
        /// </summary>
        private delegate Kennung FunctionPointer(byte[] rxString, Kennung val, byte readBytes); 
        /// <summary>
        /// Handlers kept in step with the three lists below, all sharing one slot number. The
        /// constructor resizes this array to exactly the registered count, so the initial length of
        /// 10 does not survive.
        /// </summary>
        private FunctionPointer[] functionPointer = new FunctionPointer[10];
        
        /// <summary>
        /// Index number for each slot. GetValue_forIndex maps an index to a slot with FindIndex, so
        /// if two names share a number, the first registered slot wins.
        /// </summary>
        private List<ushort> functionPointerIndex = new List<ushort>();
        /// <summary>
        /// Read-byte count per slot, passed to the handler as the value width.
        /// </summary>
        private List<ushort> functionPointerIndexReadCol = new List<ushort>();
        /// <summary>
        /// Write-byte count per slot. In GetValue_forIndex, a count of 0 means a REQUEST_ID_1 frame
        /// carries no value for that index.
        /// </summary>
        private List<ushort> functionPointerIndexWriteCol = new List<ushort>();

        /// <summary>
        /// Registers one slot per known parameter name. The block order sets slot numbers but does
        /// not affect decoding, because lookups go by index number.
        /// </summary>
        public Blocklink_Master()
        {
            // Index number of the name being registered. GetIndex returns 0 for a name absent from
            // the table, and such names are skipped.
            int pointerIndex = 0;
            // Next free slot. After every block it equals the length of functionPointer and the
            // count of each of the three lists.
            int indexOFFunction = 0;

            // Subscribed before the port can be opened, so every frame the wrapper reports is
            // routed to AllDataReceived.
            hardware.AllDataReceivedEvent += new RxCompleted(AllDataReceived);

            // Slot 0 is a placeholder with a null handler and index 0. GetValue_forIndex only
            // dispatches slots above 0, so an index number of 0 never reaches a handler.
            Array.Resize(ref functionPointer, indexOFFunction + 1);
            functionPointerIndexReadCol.Add(0);
            functionPointerIndexWriteCol.Add(0);
            functionPointerIndex.Add((ushort)indexOFFunction++);

            // Each block repeats one pattern: when the name has a positive index number, grow the
            // handler array by one and append the handler, index number, read-byte count and
            // write-byte count at the same slot. Example: a row DEVICE_ID, 1, 0, 2 becomes slot 1
            // with index 1, write count 0 and read count 2.
            pointerIndex = GetIndex("DEVICE_ID");
            if (pointerIndex > 0)             
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Device_ID;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_ID"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_ID"));
            }

            pointerIndex = GetIndex("DEVICE_FW");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Device_FW;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_FW"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_FW"));
            }

            pointerIndex = GetIndex("DEVICE_FA");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Device_FA;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_FA"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_FA"));
            }

            pointerIndex = GetIndex("DEVICE_SERIAL");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Device_Serial;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_SERIAL"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_SERIAL"));
            }

            pointerIndex = GetIndex("NUMBER_OF_SUB_DEVICES");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Number_of_Subdevices;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("NUMBER_OF_SUB_DEVICES"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("NUMBER_OF_SUB_DEVICES"));
            }

            // DEVICE_POS is also treated specially by SendNewData, which always attaches its
            // writeValue, even without writeCmd.
            pointerIndex = GetIndex("DEVICE_POS");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Select_Device_Sub_pos;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_POS"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_POS"));
            }

            pointerIndex = GetIndex("SET_FACTORY_SETTINGS");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Restore_Factory_Settings;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("SET_FACTORY_SETTINGS"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("SET_FACTORY_SETTINGS"));
            }

            pointerIndex = GetIndex("DEVICE_HW_ID");
            if (pointerIndex > 0)             {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Device_Hardware_ID;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_HW_ID"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_HW_ID"));
            }

            pointerIndex = GetIndex("SELECT_VALUE_FORMAT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Select_valueFormat;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("SELECT_VALUE_FORMAT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("SELECT_VALUE_FORMAT"));
            }

            pointerIndex = GetIndex("SELECT_DEVICE_UNIT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Select_deviceUnit;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("SELECT_DEVICE_UNIT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("SELECT_DEVICE_UNIT"));
            }

            pointerIndex = GetIndex("DEVICE_CALIBRATION_VALUES");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                // DEVICE_CALIBRATION_VALUES gets the one handler that does not go through
                // Save_dataByte. That handler ignores the read-byte count stored for this slot.
                functionPointer[indexOFFunction++] = CalibrationValues;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_CALIBRATION_VALUES"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_CALIBRATION_VALUES"));
            }

            pointerIndex = GetIndex("DEVICE_CALIBRATION");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = DeviceCalibration;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_CALIBRATION"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_CALIBRATION"));
            }

            pointerIndex = GetIndex("DEVICE_STORE_DATA");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Store_Data;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEVICE_STORE_DATA"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEVICE_STORE_DATA"));
            }

            pointerIndex = GetIndex("INPUT_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Input_Voltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_VOLTAGE"));
            }

            pointerIndex = GetIndex("OUTPUT_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Output_Voltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_VOLTAGE"));
            }

            pointerIndex = GetIndex("STORAGE_VOLTAGE");
            if (pointerIndex > 0) {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Storage_Voltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("STORAGE_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("STORAGE_VOLTAGE"));
            }

            pointerIndex = GetIndex("CHARGING_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                // CHARGING_VOLTAGE is registered with the Storage_Voltage handler. Every handler
                // other than CalibrationValues calls Save_dataByte the same way, so the decoded
                // value depends only on this slot's read-byte count.
                functionPointer[indexOFFunction++] = Storage_Voltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CHARGING_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CHARGING_VOLTAGE"));
            }

            pointerIndex = GetIndex("MAX_CHARGE_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Charge_Voltage_Setting;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("MAX_CHARGE_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("MAX_CHARGE_VOLTAGE"));
            }

            pointerIndex = GetIndex("AUXILIARY_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Support_Voltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("AUXILIARY_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("AUXILIARY_VOLTAGE"));
            }

            pointerIndex = GetIndex("BUFFER_MODE_THRESHOLD_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Buffer_Threshold;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("BUFFER_MODE_THRESHOLD_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("BUFFER_MODE_THRESHOLD_VOLTAGE"));
            }

            pointerIndex = GetIndex("CELL_VOLTAGE_1");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Response_getCellVoltage1;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CELL_VOLTAGE_1"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CELL_VOLTAGE_1"));
            }

            pointerIndex = GetIndex("CELL_VOLTAGE_2");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Response_getCellVoltage2;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CELL_VOLTAGE_2"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CELL_VOLTAGE_2"));
            }

            pointerIndex = GetIndex("DEEP_DISCHARGE_PROTECTION");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Deep_dischargeProtection;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("DEEP_DISCHARGE_PROTECTION"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("DEEP_DISCHARGE_PROTECTION"));
            }

            pointerIndex = GetIndex("OUTPUT_REFERENCE_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = OutputReferenceVoltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_REFERENCE_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_REFERENCE_VOLTAGE"));
            }

            pointerIndex = GetIndex("INPUT_MIN_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MinInputVoltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_MIN_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_MIN_VOLTAGE"));
            }

            pointerIndex = GetIndex("INPUT_MAX_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MaxInputVoltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_MAX_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_MAX_VOLTAGE"));
            }

            pointerIndex = GetIndex("OUTPUT_MAX_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MaxOutputVoltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_MAX_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_MAX_VOLTAGE"));
            }

            pointerIndex = GetIndex("OUTPUT_MIN_VOLTAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MinOutputVoltage;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_MIN_VOLTAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_MIN_VOLTAGE"));
            }

            pointerIndex = GetIndex("INPUT_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Input_Current;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_CURRENT"));
            }

            pointerIndex = GetIndex("OUTPUT_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Output_Current;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_CURRENT"));
            }

            pointerIndex = GetIndex("INPUT_NOMINAL_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Input_Nominal_Current;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_NOMINAL_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_NOMINAL_CURRENT"));
            }

            pointerIndex = GetIndex("OUTPUT_NOMINAL_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Output_Nominal_Current;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_NOMINAL_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_NOMINAL_CURRENT"));
            }

            pointerIndex = GetIndex("CHARGE_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Charge_Current;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CHARGE_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CHARGE_CURRENT"));
            }

            pointerIndex = GetIndex("CURRENT_LIMIT_STARTUP");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Turn_On_Current_Limit;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CURRENT_LIMIT_STARTUP"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CURRENT_LIMIT_STARTUP"));
            }

            pointerIndex = GetIndex("CURRENT_LIMIT_BUFFER_MODE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Buffer_Current_Limit;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CURRENT_LIMIT_BUFFER_MODE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CURRENT_LIMIT_BUFFER_MODE"));
            }

            pointerIndex = GetIndex("CHARGE_CURRENT_SETTING");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Charge_Current_Setting;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CHARGE_CURRENT_SETTING"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CHARGE_CURRENT_SETTING"));
            }

            pointerIndex = GetIndex("INPUT_MAX_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MaxInputCurrent;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("INPUT_MAX_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("INPUT_MAX_CURRENT"));
            }

            pointerIndex = GetIndex("OUTPUT_MAX_CURRENT");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = MaxOutputCurrent;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("OUTPUT_MAX_CURRENT"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("OUTPUT_MAX_CURRENT"));
            }

            pointerIndex = GetIndex("STATE_OF_CHARGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = State_Of_Charge;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("STATE_OF_CHARGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("STATE_OF_CHARGE"));
            }

            pointerIndex = GetIndex("STATE_OF_CHARGE_MONITOR_LEVEL_1");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = State_Of_Charge_Monitor_Level_1;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("STATE_OF_CHARGE_MONITOR_LEVEL_1"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("STATE_OF_CHARGE_MONITOR_LEVEL_1"));
            }

            pointerIndex = GetIndex("STATE_OF_CHARGE_MONITOR_LEVEL_2");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = State_Of_Charge_Monitor_Level_2;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("STATE_OF_CHARGE_MONITOR_LEVEL_2"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("STATE_OF_CHARGE_MONITOR_LEVEL_2"));
            }

            pointerIndex = GetIndex("EVENT_MESSAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Event_Message;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("EVENT_MESSAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("EVENT_MESSAGE"));
            }

            pointerIndex = GetIndex("STATUS_MESSAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Status_Message;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("STATUS_MESSAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("STATUS_MESSAGE"));
            }

            pointerIndex = GetIndex("CONTROL_MESSAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Control_Message;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CONTROL_MESSAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CONTROL_MESSAGE"));
            }

            pointerIndex = GetIndex("POTI_STATUS");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Poti_Status;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("POTI_STATUS"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("POTI_STATUS"));
            }

            pointerIndex = GetIndex("PORT_14_CONFIG");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Port_14_Config;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("PORT_14_CONFIG"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("PORT_14_CONFIG"));
            }

            pointerIndex = GetIndex("PORT_24_CONFIG");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Port_24_Config;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("PORT_24_CONFIG"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("PORT_24_CONFIG"));
            }

            pointerIndex = GetIndex("PORT_34_CONFIG");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Port_34_Config;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("PORT_34_CONFIG"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("PORT_34_CONFIG"));
            }

            pointerIndex = GetIndex("MASTER_STATUS_MESSAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Master_Status_Message;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("MASTER_STATUS_MESSAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("MASTER_STATUS_MESSAGE"));
            }

            pointerIndex = GetIndex("HARDWARE_ERROR_MESSAGE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Hardware_Status;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("HARDWARE_ERROR_MESSAGE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("HARDWARE_ERROR_MESSAGE"));
            }

            pointerIndex = GetIndex("TEMPERATURE");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = DeviceTemperature;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("TEMPERATURE"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("TEMPERATURE"));
            }

            pointerIndex = GetIndex("ELAPSED_OPERATING_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = OperatingHours;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("ELAPSED_OPERATING_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("ELAPSED_OPERATING_TIME"));
            }

            pointerIndex = GetIndex("ELAPSED_BUFFER_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Elapsed_Buffer_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("ELAPSED_BUFFER_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("ELAPSED_BUFFER_TIME"));
            }

            pointerIndex = GetIndex("MIN_BUFFER_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Min_Buffer_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("MIN_BUFFER_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("MIN_BUFFER_TIME"));
            }

            pointerIndex = GetIndex("MAX_BUFFER_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Max_Buffer_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("MAX_BUFFER_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("MAX_BUFFER_TIME"));
            }

            pointerIndex = GetIndex("IPC_SHUT_DOWN_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = IPC_Shut_Down_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("IPC_SHUT_DOWN_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("IPC_SHUT_DOWN_TIME"));
            }

            pointerIndex = GetIndex("IPC_DELAY_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = IPC_Delay_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("IPC_DELAY_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("IPC_DELAY_TIME"));
            }

            pointerIndex = GetIndex("IPC_IDLE_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = IPC_Idle_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("IPC_IDLE_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("IPC_IDLE_TIME"));
            }

            pointerIndex = GetIndex("CONSTANT_CURRENT_BUFFER_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                // CONSTANT_CURRENT_BUFFER_TIME is registered with the DeviceTemperature handler,
                // which decodes through Save_dataByte like the other plain handlers.
                functionPointer[indexOFFunction++] = DeviceTemperature;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("CONSTANT_CURRENT_BUFFER_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("CONSTANT_CURRENT_BUFFER_TIME"));
            }

            pointerIndex = GetIndex("REMAINING_BUFFER_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Remaining_Buffer_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("REMAINING_BUFFER_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("REMAINING_BUFFER_TIME"));
            }            

            pointerIndex = GetIndex("REMAINING_LIFE_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Remaining_Life_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("REMAINING_LIFE_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("REMAINING_LIFE_TIME"));
            }

            pointerIndex = GetIndex("MAX_LIFE_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Max_Lifetime;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("MAX_LIFE_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("MAX_LIFE_TIME"));
            }

            pointerIndex = GetIndex("REMAINING_COOL_DOWN_TIME");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Remaining_Cool_Down_Time;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("REMAINING_COOL_DOWN_TIME"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("REMAINING_COOL_DOWN_TIME"));
            }

            pointerIndex = GetIndex("REMAINING_BUFFER_TIME_LONG");
            if (pointerIndex > 0)
            {
                Array.Resize(ref functionPointer, indexOFFunction + 1);
                functionPointer[indexOFFunction++] = Remaining_Buffer_Time_Long;
                functionPointerIndex.Add((ushort)pointerIndex);
                functionPointerIndexReadCol.Add(GetIndex_readBytes("REMAINING_BUFFER_TIME_LONG"));
                functionPointerIndexWriteCol.Add(GetIndex_writeBytes("REMAINING_BUFFER_TIME_LONG"));
            }

        }
        /// <summary>
        /// Reverse of GetIndex. It scans the index column of commonBlockLinkList, starting at cell
        /// 1 and stepping by the row width of 4, and returns the name in the cell before the first
        /// match. It returns an empty string when no row matches or the name cell is not a string.
        /// </summary>
        public string GetIndexName(int indexValue)
        {
            int wertBlock = BlocklinkIndexCount();
            int indixListen = (int)GetIndexListCoilsNum();
            // Only cells boxed as int can match the pattern below, so an index stored as another
            // numeric type is never found.
            for (int pos = 1; pos < wertBlock; pos += indixListen)
            {
                var value = BlocklinkIndex.commonBlockLinkList[pos];
                if (value is int valueInt)
                {
                    if (valueInt == indexValue)
                    {
                        return BlocklinkIndex.commonBlockLinkList[pos - 1] as string ?? string.Empty;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads byteNum bytes big-endian, starting one byte after val.pos, and returns the value
        /// plus one so that 0 can mean no value. pos is left on the last byte read, so the caller's
        /// loop increment reaches the next index. Example: byteNum 2 with bytes 0x01 0x2C gives
        /// 0x012C = 300, stored as 301; FrameDecoder subtracts the 1 again.
        /// </summary>
        private static Kennung Save_dataByte(byte byteNum, byte[] rxString, Kennung val)
        {
            val.data = 0;
            // With a width of 0, nothing is read: pos stays on the index's low byte and data stays
            // 0, which FrameDecoder treats as no value.
            if (byteNum < 1)
            {
                return val;
            }

            // Moves from the index's low byte to the first value byte.
            val.pos++;
            if (byteNum > 1)
            {
                // Each byte before the last is ORed in and then shifted left by 8, so the first
                // byte ends up most significant. The last byte is added below without a shift.
                // Widths over 4 shift the earliest bytes out of the 32-bit result.
                for (int i = 1; i < byteNum; ++i)
                {
                    val.data |= rxString[val.pos++];
                    val.data <<= 8;
                }
            }
            val.data |= rxString[val.pos];
            // The +1 keeps a real value of 0 apart from no value. A four-byte 0xFFFFFFFF wraps to
            // 0 here and then counts as no value.
            val.data++;

            return val;
        }

        /// <summary>
        /// This handler and every other one apart from CalibrationValues only call Save_dataByte
        /// with the read-byte count from their slot. They differ solely in which index they are
        /// registered for.
        /// </summary>
        public static Kennung Device_ID(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);
        }

        public static Kennung Device_FW(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Device_FA(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Device_Serial(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Number_of_Subdevices(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Select_Device_Sub_pos(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung StartAutoaddressResponse(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung AutoaddressAcknowledgeResponse(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }
        /// <summary>
        /// Word list plus position counter. The same shape serves the buffer being filled and the
        /// finished sequence.
        /// </summary>
        public struct Calibration
        {
            public List<ushort> val;
            /// <summary>
            /// While collecting, the number of stored words; in a finished sequence, the number of
            /// words before the end marker.
            /// </summary>
            public short pos;
        }

        public static Kennung Restore_Factory_Settings(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Device_Hardware_ID(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Select_valueFormat(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Select_deviceUnit(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        /// <summary>
        /// Collects calibration words across several frames into calibrationRx and hands a
        /// complete sequence over to calibration. Each call reads 16 big-endian 16-bit words, i.e.
        /// 32 bytes, after the index.
        /// </summary>
        public static Kennung CalibrationValues(byte[] rxString, Kennung val, byte readBytes)
        {
            bool foundEndMarker = false;
            ushort tempData = 0;

            // Skips the index's low byte, so reading starts at the first value byte.
            val.pos++;
            // The frame must hold 32 bytes after the index unless an end marker comes first.
            // Otherwise indexing past the array throws, AllDataReceived catches the exception, and
            // the words read so far stay in calibrationRx.
            for (short i = 0; i < 16; i++)
            {
                tempData = rxString[val.pos++];
                tempData <<= 8;
                tempData |= rxString[val.pos++];
                // Before this Add, pos equals the stored count, so afterwards val[pos] is the word
                // just read.
                calibrationRx.val.Add(tempData);
                // 0xAAAA marks the start of a calibration sequence, and buffer position 700 is the
                // upper bound. Either one empties the buffer and restarts the position at 0.
                if ((calibrationRx.val[calibrationRx.pos] == 0xAAAA) || (calibrationRx.pos >= 700))
                {
                    calibrationRx.pos = 0;
                    calibrationRx.val.Clear();
                }
                else if (calibrationRx.val[calibrationRx.pos] == 0xBBBB)
                {
                    // Stops at the end marker; words after it in the same frame are not read.
                    foundEndMarker = true;
                    break;
                }
                else
                {
                    // Keeps pos equal to the stored count for the next word.
                    calibrationRx.pos++;
                }
            }
            // On completion the collected words (end marker last, pos = number of values) become
            // calibration, and calibrationRx starts a new list for the next sequence.
            if (foundEndMarker)
            {
                calibration.pos = calibrationRx.pos;
                calibration.val = calibrationRx.val;
                calibrationRx.pos = 0;
                // A new list rather than Clear, because calibration.val now refers to the old
                // list.
                calibrationRx.val = new List<ushort>();
            }
            // Steps back onto the last byte read, matching the Save_dataByte convention. data
            // stays as passed in, which FrameDecoder sets to 0, so in a response frame the payload
            // loop stops after this index.
            val.pos--;
            return val;
        }

        public static Kennung DeviceCalibration(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Store_Data(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);   
        }

        public static Kennung Input_Voltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Output_Voltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Storage_Voltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Charge_Voltage_Setting(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Support_Voltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Buffer_Threshold(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Response_getCellVoltage1(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Response_getCellVoltage2(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Deep_dischargeProtection(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung OutputReferenceVoltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MinInputVoltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MaxInputVoltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MaxOutputVoltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MinOutputVoltage(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Input_Current(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Output_Current(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Input_Nominal_Current(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Output_Nominal_Current(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Charge_Current(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Turn_On_Current_Limit(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Buffer_Current_Limit(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Charge_Current_Setting(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MaxInputCurrent(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung MaxOutputCurrent(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung State_Of_Charge(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung State_Of_Charge_Monitor_Level_1(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung State_Of_Charge_Monitor_Level_2(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Event_Message(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Status_Message(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Control_Message(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Poti_Status(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Port_14_Config(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Port_24_Config(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Port_34_Config(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Master_Status_Message(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Hardware_Status(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Elapsed_Buffer_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung OperatingHours(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Min_Buffer_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Max_Buffer_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung IPC_Shut_Down_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung IPC_Delay_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung IPC_Idle_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Remaining_Buffer_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Remaining_Life_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Max_Lifetime(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung DeviceTemperature(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Remaining_Cool_Down_Time(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        public static Kennung Remaining_Buffer_Time_Long(byte[] rxString, Kennung val, byte readBytes)
        {
            return Save_dataByte(readBytes, rxString, val);            
        }

        /// <summary>
        /// Finds the handler slot for an index number and runs it. An index that is not in the
        /// active list, or has no registered slot, moves pos to the footer and returns data 0,
        /// which ends decoding of a response.
        /// </summary>
        Kennung GetValue_forIndex(int index, byte[] dataIN, Kennung val)
        {
            // FindIndex gives -1 for an unregistered index and 0 for index number 0; the check
            // below rejects both.
            int kennungIndex = functionPointerIndex.FindIndex(x => x == index);
            bool bFoundIndex = false;

            // When a device-specific list is loaded, it alone decides which indices are accepted.
            // The common list is used only while the device list is null or empty.
            if (BlocklinkIndex.deviceBlockLinkList != null && BlocklinkIndex.deviceBlockLinkList.Count > 0)
            {
                bFoundIndex = BlocklinkIndex.deviceBlockLinkList.Contains(index);
            }
            else if (BlocklinkIndex.commonBlockLinkList.Count > 0)
            {
                bFoundIndex = BlocklinkIndex.commonBlockLinkList.Contains(index);
            }
            
            // kennungIndex must be above the placeholder slot and inside functionPointer. The
            // array and the lists have equal length after construction, so the same slot is valid
            // in all of them.
            if (bFoundIndex && kennungIndex > 0 && kennungIndex < functionPointer.Length)
            {
                // In a REQUEST_ID_1 frame, an index whose write-byte count is 0 carries no value.
                // data is 0 and pos stays on the index's low byte, so the next index follows
                // directly.
                if ((dataIN[0] == BlocklinkDefines.REQUEST_ID_1) && ((byte)functionPointerIndexWriteCol[kennungIndex] < 1)) 
                {
                    val.data = 0;
                    return val;
                }
                // The handler receives the read-byte count as the value width.
                val = functionPointer[kennungIndex](dataIN, val, (byte)functionPointerIndexReadCol[kennungIndex]);
            }
            else
            {
                val.pos = (ushort)(dataIN.Length - BlocklinkDefines.BLOCK_LINK_FOOTER); //Last 3 Values ar Start/Stop-Code & CRC(cyclic redundancy check)
                // data 0 tells FrameDecoder that no value was read.
                val.data = 0;
            }

            return val;
        }

        /// <summary>
        /// Parses val.frame into header fields, index/value pairs and footer. The layout read here
        /// is two start bytes, id, config1, config2 and a payload length byte, then pairs of a
        /// two-byte big-endian index and its value. At the end come a CRC byte at BLOCK_LINK_FOOTER
        /// from the end and two stop bytes. An empty frame throws on the first read, which
        /// AllDataReceived catches.
        /// </summary>
        public DataDecoder FrameDecoder(DataDecoder val)
        {
            Kennung kennung = new Kennung();
            ushort dataPos = 0;
            // Each char becomes one byte. With the Latin1 string from AllDataReceived, this gives
            // back the received bytes unchanged.
            byte[] values = val.frame.Select(i => (byte)i).ToArray();

            // Clears the previous frame's results, because rxDecoder is reused for every frame.
            // The arrays start again from null, so arrays already handed to subscribers are not
            // modified.
            val.indexVal = null;
            val.dataVal = null;
            val.startVal = val.idVal = val.config1Val = val.config2Val = val.payloadsNumVal = val.indexPos = val.crcVal = val.stopVal = 0;
            // The start code is big-endian: bytes 0xDC 0xBA give 0xDCBA.
            val.startVal = (ushort)((values[dataPos++] << 8) | values[dataPos++]);
            val.idVal = values[dataPos++];
            val.config1Val = values[dataPos++];
            val.config2Val = values[dataPos++];
            val.payloadsNumVal = values[dataPos++];
            // The bound is a byte position: pairs are read until dataPos reaches payloadsNumVal
            // bytes past the six-byte header. The loop's dataPos++ moves from the last byte of one
            // pair to the next index.
            for (ushort payloadEnd = (ushort)(val.payloadsNumVal + dataPos); dataPos < payloadEnd; dataPos++)
            {
                // Both arrays grow to one more than the current position, so a spare slot always
                // follows the pair being filled.
                Array.Resize(ref val.indexVal, val.indexPos + 2);
                Array.Resize(ref val.dataVal, val.indexPos + 2);
                // The high byte is read first, and dataPos then stays on the low byte, which is
                // where handlers expect pos.
                val.indexVal[val.indexPos] = (ushort)((values[dataPos++] <<8) | values[dataPos]);
                kennung.data = 0;
                kennung.pos = dataPos;
                // Values are decoded only when the first frame byte equals RESPONSE_ID_1; in other
                // frames data stays 0.
                if (values[0] == BlocklinkDefines.RESPONSE_ID_1)
                {
                    kennung.error = 0;
                    // Bit 15 of a response index flags an error and is stripped before the lookup.
                    // For example, 0x8012 becomes index 0x0012 with error 1.
                    if (val.indexVal[val.indexPos] >= 0x8000)
                    {
                        val.indexVal[val.indexPos] &= 0x7FFF;
                        kennung.error = 1;
                    }
                    kennung = GetValue_forIndex(val.indexVal[val.indexPos], values, kennung);
                }
                // A nonzero data means a value was read. The 1 added by Save_dataByte is removed
                // before the value is stored.
                if (kennung.data >= 1)
                {
                    kennung.data--;
                    val.dataVal[val.indexPos] = kennung.data;
                    // dataPos moves to the last value byte, and the loop increment then steps to
                    // the next index.
                    dataPos = kennung.pos;
                }
                else 
                {
                    // A REQUEST_ID_1 frame continues with the next index right after this one,
                    // storing no value. In any other frame, a missing value ends the loop without
                    // counting this index in indexPos.
                    if (values[0] == BlocklinkDefines.REQUEST_ID_1)
                    {
                        dataPos = kennung.pos;
                    }
                    else
                    {
                        break;
                    }
                }
                // indexPos counts accepted indices. The clamp keeps it inside the arrays.
                if (++val.indexPos >= val.indexVal.Count())
                {
                    val.indexPos = (ushort)(val.indexVal.Count() - 1);
                }
            }
            // Footer fields are read from the end of the frame, regardless of where the payload
            // loop stopped.
            val.crcVal = values[(values.Length - BlocklinkDefines.BLOCK_LINK_FOOTER)];
            val.stopVal = (ushort)((values[(values.Length - 2)] << 8) + values[(values.Length - 1)]);

            // Six plus the accepted index count plus one. For example, three accepted pairs give 3
            // + 6 + 1 = 10.
            val.frameLenght = (ushort)(val.indexPos + 6);
            val.frameLenght += 1;

            return val;
        }

        /// <summary>
        /// Callback from the port layer with one complete received frame. Every exception here,
        /// whether from validation, decoding or an event subscriber, is caught and dropped, so a
        /// bad frame leaves rx unchanged and raises nothing.
        /// </summary>
        void AllDataReceived(byte[] dataIN)
        {
            try
            {
                // Set before validation, so the flag is set even when the frame is rejected or
                // decoding throws.
                blocklink.transfer.buffer.handler_is_finished = true;
                if (blocklink.IsRxBufferValid(dataIN))
                {
                    // Latin1 maps each byte from 0 to 255 to one char, so FrameDecoder can recover
                    // the exact bytes from the string.
                    rxDecoder.frame = Encoding.Latin1.GetString(dataIN);
                    rxDecoder = FrameDecoder(rxDecoder);
                    // Subscribers receive a copy of the struct, holding the same arrays as
                    // rxDecoder. The next decode allocates new arrays instead of changing these.
                    NewDataReceivedEvent?.Invoke(rxDecoder);
                    rx++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the index number stored one cell after the name's first occurrence in
        /// commonBlockLinkList. It returns 0 when the name is absent or sits in the last cell. The
        /// cell must hold a boxed int, otherwise the cast throws InvalidCastException.
        /// </summary>
        public int GetIndex(string indexText)
        {
            int value = 0;
            int indexNum = BlocklinkIndex.commonBlockLinkList.IndexOf(indexText);

            if ((indexNum >= 0) && ((indexNum + 1) < BlocklinkIndex.commonBlockLinkList.Count))
            {
                value = (int)BlocklinkIndex.commonBlockLinkList[indexNum + 1];
            }
            return value;
        }

        /// <summary>
        /// Write-byte count from the third cell of the name's row, or 0 for an unknown name. A name
        /// within two cells of the list's end makes the lookup throw ArgumentOutOfRangeException.
        /// </summary>
        public ushort GetIndex_writeBytes(string indexText)
        {
            if (BlocklinkIndex.commonBlockLinkList.Contains(indexText))
            {
                return Convert.ToUInt16(BlocklinkIndex.commonBlockLinkList[BlocklinkIndex.commonBlockLinkList.IndexOf(indexText) + 2]);
            }
            return 0;
        }

        /// <summary>
        /// Read-byte count from the fourth cell of the name's row, under the same rules as
        /// GetIndex_writeBytes.
        /// </summary>
        public ushort  GetIndex_readBytes(string indexText)
        {
            if (BlocklinkIndex.commonBlockLinkList.Contains(indexText))
            {
                return Convert.ToUInt16(BlocklinkIndex.commonBlockLinkList[BlocklinkIndex.commonBlockLinkList.IndexOf(indexText) + 3]);
            }
            return 0;
        }

        public string GetComPortName()
        {
            return hardware.comPort.PortName;
        }

        /// <summary>
        /// Counts cells, not rows; one row spans GetIndexListCoilsNum cells.
        /// </summary>
        public int BlocklinkIndexCount()
        {
            return BlocklinkIndex.commonBlockLinkList.Count;
        }

        public void SetDeviceAdr(byte val)
        {
            deviceID = val;
        }

        /// <summary>
        /// The open result is both returned and written to handler_is_finished, the same flag
        /// AllDataReceived sets for each received frame.
        /// </summary>
        public bool OpenComport()
        {
            blocklink.transfer.buffer.handler_is_finished = hardware.Open_comPort();
            return blocklink.transfer.buffer.handler_is_finished;
        }

        public void CloseComport()
        {
            hardware.Close_comPort();
        }

        /// <summary>
        /// Closes and reopens the port. Unlike OpenComport, it ignores the open result and leaves
        /// handler_is_finished unchanged.
        /// </summary>
        public void ClearSerialErrors()
        {
            hardware.Close_comPort();
            hardware.Open_comPort();
        }

        /// <summary>
        /// Returns the cell at pos from the device list when that list is loaded, else from the
        /// common list, or null past the end. The cell must be a string, so in the common list pos
        /// must be a multiple of 4 to land on a name cell. A number cell makes the cast throw, and
        /// so does a negative pos.
        /// </summary>
        public string GetKennungList(int pos)
        {
            if (BlocklinkIndex.deviceBlockLinkList != null && BlocklinkIndex.deviceBlockLinkList.Count > 0)
            {
                if (pos >= BlocklinkIndex.deviceBlockLinkList.Count)
                {
                    return null;
                }
                return (string)BlocklinkIndex.deviceBlockLinkList[pos];
            }
            else
            {
                if (pos >= BlocklinkIndex.commonBlockLinkList.Count)
                {
                    return null;
                }
                return (string)BlocklinkIndex.commonBlockLinkList[pos];
            }
        }

        /// <summary>
        /// This setter and the four after it only store a value in the wrapper's field; this class
        /// applies none of them itself.
        /// </summary>
        public void SetComporNum(string val)
        {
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

        /// <summary>
        /// writeCmd follows the RW bit of the given byte; configByte1 itself is not changed.
        /// </summary>
        public void Config1_Decoder(byte val)
        {
            writeCmd = (val & BlocklinkDefines.RW_BIT) > 0;
        }

        /// <summary>
        /// Sets the RW bit in the next frame's first config byte and sets writeCmd. SendNewData
        /// clears both, so a write needs this call before every frame.
        /// </summary>
        public void Set_writeCMD()
        {
            configByte1 |= BlocklinkDefines.RW_BIT;
            Config1_Decoder(configByte1);
        }

        /// <summary>
        /// Replaces configByte1 entirely, RW bit included, without updating writeCmd.
        /// </summary>
        public void Set_Conftig1(byte val)
        {
            configByte1 = val;
        }

        public void Set_Conftig2(byte val)
        {
            configByte2 = val;
        }

        /// <summary>
        /// True only for the start code 0xDCBA, which matches the big-endian startVal that
        /// FrameDecoder builds.
        /// </summary>
        public bool IsResponceStartCondition(ushort val)
        {
            return val == 0xDCBA;
        }

        /// <summary>
        /// Compares with DEVICE_ID's index number. When that name is absent, GetIndex gives 0, so a
        /// value of 0 then matches.
        /// </summary>
        public bool IsResponceDeviceID(ushort val)
        {
            return GetIndex("DEVICE_ID") == val;
        }

        public bool IsResponceDeviceFW(ushort val)
        {
            return GetIndex("DEVICE_FW") == val;
        }

        public string[] GetComportList()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Returns false only for empty text. Non-numeric text throws FormatException, and null
        /// text throws NullReferenceException on Length. A number above 255 keeps only its low
        /// eight bits in the default unchecked context, for example 300 becomes 44.
        /// </summary>
        public bool SetDeviceID(string txt)
        {
            if (txt.Length > 0)
            {
                SetDeviceAdr((byte)Convert.ToInt32(txt));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Row width of commonBlockLinkList: name, index number, write-byte count, read-byte count.
        /// </summary>
        public uint GetIndexListCoilsNum()
        {
            return 4;
        }

        /// <summary>
        /// Busy while any byte waits to be sent or read, so SendNewData does not start a frame
        /// while output is pending or received bytes are still unread.
        /// </summary>
        public bool  ComPortBusy()
        {
            if (hardware.comPort.BytesToWrite > 0)
            {
                return true;
            }
            if (hardware.comPort.BytesToRead > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one frame from indexText, writeValue and the pending header bytes, sends it and
        /// returns a copy of the frame bytes. It returns null without sending when the port is
        /// closed or busy, or when slot 0 does not name a usable index. The copy is returned even
        /// when SendFrame reports failure; in that case tx is not counted.
        /// </summary>
        public byte[] SendNewData()
        {
            int index = 0;
            byte[] value_Return;

            if (!hardware.comPort.IsOpen)
            {
                // Prints a console prompt to choose a COM port.
                System.Console.WriteLine("Bitte COM-PORT auswählen");
                return null;
            }
            if (true == ComPortBusy())
            {
                return null;
            }

            // Frame building restarts at position 0 with the current address and header bytes.
            blocklink.transfer.buffer.temp.pos = 0;
            blocklink.transfer.buffer.temp.slaveID = deviceID;
            blocklink.transfer.buffer.temp.configByte1 = configByte1;
            blocklink.transfer.buffer.temp.configByte2 = configByte2;
            // The header bytes apply to this call only, including a call that later returns null
            // at slot 0.
            configByte1 = configByte2 = 0;
            for (int i = 0; i < MAX_KENNUNGEN; i++)
            {
                // Only names present in the common list are sent; a null or unknown name fails
                // this test.
                if (BlocklinkIndex.commonBlockLinkList.Contains(indexText[i]))
                {
                    // Index number from the cell after the name; Convert.ToInt32 accepts any
                    // numeric cell type.
                    index = Convert.ToInt32(BlocklinkIndex.commonBlockLinkList[BlocklinkIndex.commonBlockLinkList.IndexOf(indexText[i]) + 1]);
                    if (index != 0)
                    {
                        blocklink.PrepareFrameBody_Index(blocklink.transfer.buffer.temp.pos, (uint)index);
                        // DEVICE_POS always carries its value, while other indices carry one only
                        // on a write frame. The width comes from the name's write-byte column.
                        if (indexText[i] == "DEVICE_POS")
                        {
                            blocklink.PrepareFrameBody_setData(blocklink.transfer.buffer.temp.pos, writeValue[i], GetIndex_writeBytes(indexText[i]));
                        }
                        else if (writeCmd)
                        {
                            blocklink.PrepareFrameBody_setData(blocklink.transfer.buffer.temp.pos, writeValue[i], GetIndex_writeBytes(indexText[i]));
                        }
                    }
                    else
                    {
                        // Only slot 0 is mandatory; an unusable later slot is simply skipped.
                        if (i == 0)
                        {
                            return null;
                        }
                    }
                }
                else 
                {
                    if (i == 0)
                    {
                        return null;
                    }
                }
            }
            // After this call, blocklink.transfer.buffer.tx.frame holds the bytes to send.
            blocklink.Blocklink_Prepare_Frame();

            if (hardware.SendFrame(blocklink.transfer.buffer.tx.frame, blocklink.transfer.buffer.tx.frame.Length))
            {
                tx++;
            }
            // A copy is needed because the tx buffer is emptied right below.
            value_Return = new byte[blocklink.transfer.buffer.tx.frame.Length];
            Array.Copy(blocklink.transfer.buffer.tx.frame, value_Return, value_Return.Length);
            Array.Resize(ref blocklink.transfer.buffer.tx.frame, 0);
            // Marks a response as pending and ends the write, so the next frame is a read unless
            // Set_writeCMD is called again.
            rxOk = false;
            writeCmd = false;
            return value_Return;
        }

        /// <summary>
        /// Cursor and result passed between FrameDecoder, GetValue_forIndex and the handlers.
        /// </summary>
        public struct Kennung
        {
            /// <summary>
            /// Frame position: on entry the index's low byte, on return the last byte consumed.
            /// </summary>
            public ushort pos;
            /// <summary>
            /// Decoded value plus one; 0 means no value was read.
            /// </summary>
            public uint data;
            /// <summary>
            /// 1 when bit 15 of the response index was set, otherwise 0.
            /// </summary>
            public uint error;
        }

        /// <summary>
        /// Decoded frame together with its raw text. AllDataReceived fills frame, and FrameDecoder
        /// fills every other field.
        /// </summary>
        public struct DataDecoder
        {
            public ushort startVal;
            public ushort idVal;
            public ushort config1Val;
            public ushort config2Val;
            public ushort payloadsNumVal;  //no of indizes+value pais in this frame
            /// <summary>
            /// Index numbers in frame order with bit 15 removed. The array always has at least one
            /// slot more than indexPos.
            /// </summary>
            public ushort[] indexVal;
            /// <summary>
            /// Values aligned with indexVal; a slot stays 0 when its index carried no value.
            /// </summary>
            public uint[] dataVal;
            /// <summary>
            /// After decoding, the number of indices accepted before the loop ended.
            /// </summary>
            public ushort indexPos;
            public ushort crcVal;
            public ushort stopVal;
            /// <summary>
            /// Received bytes as Latin1 characters, one char per byte.
            /// </summary>
            public string frame;
            /// <summary>
            /// indexPos plus 7, set by FrameDecoder.
            /// </summary>
            public ushort frameLenght;
        }

    }
}
