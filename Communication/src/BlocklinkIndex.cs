/*
 * Holds the parameter table and the flag and name constants that go with it. Liste is a flat list
 * in which every four entries form one row: a name string, a numeric index, and the values under
 * WRITE_COL and READ_COL. The name constants repeat the row names, so a lookup can match
 * INDEX_TEXT_COL against a constant instead of a literal. Every index in Liste fits in 16 bits,
 * the width PrepareFrameBody_Index writes.
 */
using System.Collections;

namespace Communication
{
    public class BlocklinkIndex
    {
        /*
         * bibliotheksfunktionen
         */
        public const uint STORE_FACTORY_DATA = 0x0a;
        /// <summary>
        /// These four values are single, distinct bits. They also differ from CONFIG_WRITE 0x80 and
        /// TELEGRAMM_NUR_FUER_TESTER 0x02, so any of them can be ORed into one config byte without
        /// overlap. Being uint, they need a cast before going into a byte field such as
        /// temp.configByte1.
        /// </summary>
        public const uint CONF_BYTE1_WRITE_TO_EEPROM = 0x04;
        public const uint CONF_BYTE1_CALIBRATION = 0x08;
        public const uint CONF_BYTE1_USER_CONFIGURATION = 0x10;
        public const uint CONF_BYTE1_SPEZIAL_SETTING = 0x20;
        /// <summary>
        /// Fits in two bytes: PrepareFrameBody_setData with byteNums 2 writes 0xAA, 0xAA. This
        /// matches the 2 in the SET_FACTORY_SETTINGS row.
        /// </summary>
        public const uint SET_FACTORY_SETTINGS_VALUE = 0xAAAA;
        /// <summary>
        /// These three take the values 0, 1 and 2, all different from one another.
        /// </summary>
        public const uint CALC_TO_PHYSICAL = 0x00;
        public const uint ADC_MAX_TO_PHYSICAL = 0x01;
        public const uint SHOW_ADC_VALUE = 0x02;
        /// <summary>
        /// Has the same value as ADC_MAX_TO_PHYSICAL, so the two cannot be told apart by value
        /// alone.
        /// </summary>
        public const uint SET_OFFSET = 0x01;

        /// <summary>
        /// This is the top bit of a 16-bit word. Every index in Liste is at most 0x520, so the bit
        /// is clear in each listed index.
        /// </summary>
        public const uint ERROR_MASK = 0x8000;

        /// <summary>
        /// Equal to the index of the DEVICE_ID row, so this value alone does not show which of the
        /// two is meant.
        /// </summary>
        public const uint UNKNOWN_INDEX = 0x01;
        /// <summary>
        /// No row in Liste uses index 0; the lowest is 0x01.
        /// </summary>
        public const uint INVALID_INDEX = 0x00;
        /// <summary>
        /// Row r, column c is at r * LISTE_COLS + c. DEVICE_FW is row 1, so its index sits at 1 * 4
        /// + 1 = 5 and is 0x02.
        /// </summary>
        public const uint LISTE_COLS = 4;
        /// <summary>
        /// INDEX_TEXT_COL holds the string and the other three columns hold ints.
        /// </summary>
        public const uint INDEX_TEXT_COL = 0;
        public const uint INDEX_COL = 1;
        public const uint WRITE_COL = 2;
        public const uint READ_COL = 3;

        /// <summary>
        /// Each constant's text equals its own identifier and the first column of its row. A
        /// misspelled string would no longer match its row.
        /// </summary>
        public const string DEVICE_ID = "DEVICE_ID";
        public const string DEVICE_FW = "DEVICE_FW";
        public const string DEVICE_FA = "DEVICE_FA";
        public const string DEVICE_SERIAL = "DEVICE_SERIAL";
        public const string NUMBER_OF_SUB_DEVICES = "NUMBER_OF_SUB_DEVICES";
        public const string DEVICE_POS = "DEVICE_POS";
        /// <summary>
        /// Several names have no row in Liste, such as the two auto-address names,
        /// MAX_STORAGE_VOLTAGE and the numbered voltage and current names. A lookup by those names
        /// finds nothing in this table.
        /// </summary>
        public const string DEVICE_AUTOADDRES_START = "DEVICE_AUTOADDRES_START";
        public const string DEVICE_AUTOADDRES_ACKNOWLEDGE = "DEVICE_AUTOADDRES_ACKNOWLEDGE";
        public const string SET_FACTORY_SETTINGS = "SET_FACTORY_SETTINGS";
        public const string DEVICE_HW_ID = "DEVICE_HW_ID";
        public const string SELECT_VALUE_FORMAT = "SELECT_VALUE_FORMAT";
        public const string SELECT_DEVICE_UNIT = "SELECT_DEVICE_UNIT";
        public const string DEVICE_CALIBRATION_VALUES = "DEVICE_CALIBRATION_VALUES";
        public const string DEVICE_CALIBRATION = "DEVICE_CALIBRATION";
        public const string DEVICE_STORE_DATA = "DEVICE_STORE_DATA";
        public const string INPUT_VOLTAGE = "INPUT_VOLTAGE";
        public const string OUTPUT_VOLTAGE = "OUTPUT_VOLTAGE";
        public const string STORAGE_VOLTAGE = "STORAGE_VOLTAGE";
        public const string MAX_STORAGE_VOLTAGE = "MAX_STORAGE_VOLTAGE";
        public const string CHARGING_VOLTAGE = "CHARGING_VOLTAGE";
        public const string MAX_CHARGE_VOLTAGE = "MAX_CHARGE_VOLTAGE";
        public const string AUXILIARY_VOLTAGE = "AUXILIARY_VOLTAGE";
        public const string BUFFER_MODE_THRESHOLD_VOLTAGE = "BUFFER_MODE_THRESHOLD_VOLTAGE";
        public const string CELL_VOLTAGE_1 = "CELL_VOLTAGE_1";
        public const string CELL_VOLTAGE_2 = "CELL_VOLTAGE_2";
        public const string DEEP_DISCHARGE_PROTECTION = "DEEP_DISCHARGE_PROTECTION";
        public const string OUTPUT_REFERENCE_VOLTAGE = "OUTPUT_REFERENCE_VOLTAGE";
        public const string INPUT_MIN_VOLTAGE = "INPUT_MIN_VOLTAGE";
        public const string INPUT_MAX_VOLTAGE = "INPUT_MAX_VOLTAGE";
        public const string OUTPUT_MAX_VOLTAGE = "OUTPUT_MAX_VOLTAGE";
        public const string OUTPUT_MIN_VOLTAGE = "OUTPUT_MIN_VOLTAGE";
        public const string INPUT_VOLTAGE_1 = "INPUT_VOLTAGE_1";
        public const string INPUT_VOLTAGE_2 = "INPUT_VOLTAGE_2";
        public const string INPUT_VOLTAGE_3 = "INPUT_VOLTAGE_3";
        public const string INPUT_VOLTAGE_4 = "INPUT_VOLTAGE_4";
        public const string INPUT_VOLTAGE_5 = "INPUT_VOLTAGE_5";
        public const string INPUT_VOLTAGE_6 = "INPUT_VOLTAGE_6";
        public const string INPUT_VOLTAGE_7 = "INPUT_VOLTAGE_7";
        public const string INPUT_VOLTAGE_8 = "INPUT_VOLTAGE_8";
        public const string OUTPUT_VOLTAGE_1 = "OUTPUT_VOLTAGE_1";
        public const string OUTPUT_VOLTAGE_2 = "OUTPUT_VOLTAGE_2";
        public const string OUTPUT_VOLTAGE_3 = "OUTPUT_VOLTAGE_3";
        public const string OUTPUT_VOLTAGE_4 = "OUTPUT_VOLTAGE_4";
        public const string OUTPUT_VOLTAGE_5 = "OUTPUT_VOLTAGE_5";
        public const string OUTPUT_VOLTAGE_6 = "OUTPUT_VOLTAGE_6";
        public const string OUTPUT_VOLTAGE_7 = "OUTPUT_VOLTAGE_7";
        public const string OUTPUT_VOLTAGE_8 = "OUTPUT_VOLTAGE_8";
        public const string INPUT_CURRENT = "INPUT_CURRENT";
        public const string OUTPUT_CURRENT = "OUTPUT_CURRENT";
        public const string INPUT_NOMINAL_CURRENT = "INPUT_NOMINAL_CURRENT";
        public const string OUTPUT_NOMINAL_CURRENT = "OUTPUT_NOMINAL_CURRENT";
        public const string CHARGE_CURRENT = "CHARGE_CURRENT";
        public const string CURRENT_LIMIT_STARTUP = "CURRENT_LIMIT_STARTUP";
        public const string CURRENT_LIMIT_BUFFER_MODE = "CURRENT_LIMIT_BUFFER_MODE";
        public const string CHARGE_CURRENT_SETTING = "CHARGE_CURRENT_SETTING";
        public const string INPUT_MAX_CURRENT = "INPUT_MAX_CURRENT";
        public const string OUTPUT_MAX_CURRENT = "OUTPUT_MAX_CURRENT";
        public const string INPUT_CURRENT_1 = "INPUT_CURRENT_1";
        public const string INPUT_CURRENT_2 = "INPUT_CURRENT_2";
        public const string INPUT_CURRENT_3 = "INPUT_CURRENT_3";
        public const string INPUT_CURRENT_4 = "INPUT_CURRENT_4";
        public const string INPUT_CURRENT_5 = "INPUT_CURRENT_5";
        public const string INPUT_CURRENT_6 = "INPUT_CURRENT_6";
        public const string INPUT_CURRENT_7 = "INPUT_CURRENT_7";
        public const string INPUT_CURRENT_8 = "INPUT_CURRENT_8";
        public const string OUTPUT_CURRENT_1 = "OUTPUT_CURRENT_1";
        public const string OUTPUT_CURRENT_2 = "OUTPUT_CURRENT_2";
        public const string OUTPUT_CURRENT_3 = "OUTPUT_CURRENT_3";
        public const string OUTPUT_CURRENT_4 = "OUTPUT_CURRENT_4";
        public const string OUTPUT_CURRENT_5 = "OUTPUT_CURRENT_5";
        public const string OUTPUT_CURRENT_6 = "OUTPUT_CURRENT_6";
        public const string OUTPUT_CURRENT_7 = "OUTPUT_CURRENT_7";
        public const string OUTPUT_CURRENT_8 = "OUTPUT_CURRENT_8";
        /// <summary>
        /// The power, capacity, STATISTICS_, PWM_, TEMPERATURE_2 and CONSTANT_CURRENT_BUFFER_TIME
        /// names have no row in Liste either.
        /// </summary>
        public const string INPUT_POWER = "INPUT_POWER";
        public const string OUTPUT_POWER = "OUTPUT_POWER";
        public const string STORAGE_CAPACITY = "STORAGE_CAPACITY";
        public const string STATE_OF_CHARGE = "STATE_OF_CHARGE";
        public const string STATE_OF_CHARGE_MONITOR_LEVEL_1 = "STATE_OF_CHARGE_MONITOR_LEVEL_1";
        public const string STATE_OF_CHARGE_MONITOR_LEVEL_2 = "STATE_OF_CHARGE_MONITOR_LEVEL_2";
        public const string EVENT_MESSAGE = "EVENT_MESSAGE";
        public const string STATUS_MESSAGE = "STATUS_MESSAGE";
        public const string CONTROL_MESSAGE = "CONTROL_MESSAGE";
        public const string POTI_STATUS = "POTI_STATUS";
        public const string PORT_14_CONFIG = "PORT_14_CONFIG";
        public const string PORT_24_CONFIG = "PORT_24_CONFIG";
        public const string PORT_34_CONFIG = "PORT_34_CONFIG";
        public const string MASTER_STATUS_MESSAGE = "MASTER_STATUS_MESSAGE";
        public const string HARDWARE_ERROR_MESSAGE = "HARDWARE_ERROR_MESSAGE";
        public const string STATISTICS_PRIMARY_CURRENT_AVG = "STATISTICS_PRIMARY_CURRENT_AVG";
        public const string STATISTICS_PRIMARY_CURRENT_MAX = "STATISTICS_PRIMARY_CURRENT_MAX";
        public const string STATISTICS_SECONDARY_CURRENT_AVG = "STATISTICS_SECONDARY_CURRENT_AVG";
        public const string STATISTICS_SECONDARY_CURRENT_MAX = "STATISTICS_SECONDARY_CURRENT_MAX";
        public const string STATISTICS_SECONDARY_VOLTAGE_AVG = "STATISTICS_SECONDARY_VOLTAGE_AVG";
        public const string STATISTICS_SECONDARY_VOLTAGE_MAX = "STATISTICS_SECONDARY_VOLTAGE_MAX";
        public const string STATISTICS_TEMPERATURE_AVG = "STATISTICS_TEMPERATURE_AVG";
        public const string STATISTICS_TEMPERATURE_MAX = "STATISTICS_TEMPERATURE_MAX";
        public const string STATISTICS_TEMPERATURE_ERROR_COUNT = "STATISTICS_TEMPERATURE_ERROR_COUNT";
        public const string STATISTICS_PRI_CURRENT_ERROR_COUNT = "STATISTICS_PRI_CURRENT_ERROR_COUNT";
        public const string STATISTICS_SEC_CURRENT_ERROR_COUNT = "STATISTICS_SEC_CURRENT_ERROR_COUNT";
        public const string STATISTICS_PRI_VOLTAGE_ERROR_COUNT = "STATISTICS_PRI_VOLTAGE_ERROR_COUNT";
        public const string STATISTICS_SEC_VOLTAGE_ERROR_COUNT = "STATISTICS_SEC_VOLTAGE_ERROR_COUNT";
        public const string STATISTICS_RESTART_COUNT = "STATISTICS_RESTART_COUNT";
        public const string PWM_PERIOD = "PWM_PERIOD";
        public const string PWM_DUTY_CYCLE = "PWM_DUTY_CYCLE";
        public const string TEMPERATURE = "TEMPERATURE";
        public const string TEMPERATURE_2 = "TEMPERATURE_2";
        public const string ELAPSED_OPERATING_TIME = "ELAPSED_OPERATING_TIME";
        public const string ELAPSED_BUFFER_TIME = "ELAPSED_BUFFER_TIME";
        public const string MIN_BUFFER_TIME = "MIN_BUFFER_TIME";
        public const string MAX_BUFFER_TIME = "MAX_BUFFER_TIME";
        public const string IPC_SHUT_DOWN_TIME = "IPC_SHUT_DOWN_TIME";
        public const string IPC_DELAY_TIME = "IPC_DELAY_TIME";
        public const string IPC_IDLE_TIME = "IPC_IDLE_TIME";
        public const string CONSTANT_CURRENT_BUFFER_TIME = "CONSTANT_CURRENT_BUFFER_TIME";
        public const string REMAINING_BUFFER_TIME = "REMAINING_BUFFER_TIME";
        public const string REMAINING_LIFE_TIME = "REMAINING_LIFE_TIME";
        public const string MAX_LIFE_TIME = "MAX_LIFE_TIME";
        public const string REMAINING_COOL_DOWN_TIME = "REMAINING_COOL_DOWN_TIME";
        public const string REMAINING_BUFFER_TIME_LONG = "REMAINING_BUFFER_TIME_LONG";

        /// <summary>
        /// Liste holds 61 rows and 244 elements in total. The rows are in ascending index order,
        /// from 0x01 to 0x520. ArrayList stores the numbers as boxed int, so reading one back needs
        /// an int cast before any narrowing. Every row must keep exactly four entries; one missing
        /// value shifts all later rows and breaks the r * 4 + c arithmetic. The largest
        /// fourth-column value is 15, in DEVICE_CALIBRATION_VALUES, and the SELECT_ rows have 0
        /// there.
        /// </summary>
        public ArrayList Liste = new ArrayList() { 
            "DEVICE_ID", 0x01, 0x00, 4,/// device
            "DEVICE_FW", 0x02, 0x00, 2,
            "DEVICE_FA", 0x03, 0x04, 4,
            "DEVICE_SERIAL", 0x04, 0x04, 4,
            "NUMBER_OF_SUB_DEVICES", 0x05, 0x00, 1,
            "DEVICE_POS", 0x06, 0x01, 1,
            "SET_FACTORY_SETTINGS", 0x09, 0x02, 2,
            "DEVICE_HW_ID",0x0A,0x00,4,

            "SELECT_VALUE_FORMAT",0x0B,0x01,0x00,
            "SELECT_DEVICE_UNIT",0x0C,0x00,0x00,

            "DEVICE_CALIBRATION_VALUES",0x57,0x00,15,///bibliotheksfunktion
            "DEVICE_CALIBRATION",0x58,0x04,4,
            "DEVICE_STORE_DATA",0x63,0x00,1,

            /// voltages
            "INPUT_VOLTAGE", 0x064, 0x00,2,
            "OUTPUT_VOLTAGE", 0x065, 0x00, 2,
            "STORAGE_VOLTAGE", 0x066, 0x00, 2,
            "CHARGING_VOLTAGE", 0x068, 0x00, 2,
            "MAX_CHARGE_VOLTAGE", 0x069,0x02, 2,
            
            "AUXILIARY_VOLTAGE", 0x06A, 0x00, 2,
            "BUFFER_MODE_THRESHOLD_VOLTAGE", 0x06B, 0x02, 2,
            "CELL_VOLTAGE_1", 0x06C, 0x02, 2,
            "CELL_VOLTAGE_2", 0x06D, 0x02, 2,
            "DEEP_DISCHARGE_PROTECTION", 0x06E, 0x02,2,
            "OUTPUT_REFERENCE_VOLTAGE", 0x06F,0x02,2,
            "INPUT_MIN_VOLTAGE", 0x070,0x02,2,
            "INPUT_MAX_VOLTAGE", 0x071,0x02,2,
            "OUTPUT_MAX_VOLTAGE", 0x072,0x02,2,
            "OUTPUT_MIN_VOLTAGE", 0x073,0x02,2,

            /// currents
            "INPUT_CURRENT", 0x12C, 0x00, 2,
            "OUTPUT_CURRENT", 0x12D, 0x00, 2,
            "CHARGE_CURRENT", 0x130, 0x02, 2,
            "CURRENT_LIMIT_STARTUP", 0x131, 0x02, 2,
            "CURRENT_LIMIT_BUFFER_MODE", 0x132, 0x02, 4,
            "CHARGE_CURRENT_SETTING", 0x133,0x02,2,
            "INPUT_MAX_CURRENT", 0x134,0x02,2,
            "OUTPUT_MAX_CURRENT", 0x135,0x02,2,

            /// battery info
            "STATE_OF_CHARGE", 0x1F7, 0x00,2,
            "STATE_OF_CHARGE_MONITOR_LEVEL_1", 0x1F8, 0x00,2,
            "STATE_OF_CHARGE_MONITOR_LEVEL_2", 0x1F9, 0x00,2,

            /// status info
            "EVENT_MESSAGE", 0x258, 0x00, 4,
            "STATUS_MESSAGE", 0x259, 0x00, 2,
            "CONTROL_MESSAGE", 0x25A, 0x02, 2,
            "POTI_STATUS", 0x25B, 0x00, 1,
            "PORT_14_CONFIG", 0x25C, 0x02, 2,
            "PORT_24_CONFIG", 0x25D, 0x02, 2,
            "PORT_34_CONFIG", 0x25E, 0x02, 2,
            "MASTER_STATUS_MESSAGE", 0x25F, 0x02, 2,

            /// Error info
            "HARDWARE_ERROR_MESSAGE", 0x2BC, 0x00,2,
            
            "TEMPERATURE", 0x44C, 0x00, 2,

            /// times
            "ELAPSED_OPERATING_TIME", 0x514, 0x00, 4,
            "ELAPSED_BUFFER_TIME", 0x515, 0x00, 4,
            "MIN_BUFFER_TIME", 0x516, 0x02, 2,
            "MAX_BUFFER_TIME", 0x517, 0x02, 2,
            "IPC_SHUT_DOWN_TIME", 0x518, 0x02, 2,
            "IPC_DELAY_TIME", 0x519, 0x02, 2,
            "IPC_IDLE_TIME", 0x51A, 0x02, 2,
            "REMAINING_BUFFER_TIME", 0x51C, 0x00, 2,
            "REMAINING_LIFE_TIME", 0x51D, 0x00, 4,
            "MAX_LIFE_TIME", 0x51E, 0x00, 2
           ,"REMAINING_COOL_DOWN_TIME", 0x51F, 0x00, 2
           ,"REMAINING_BUFFER_TIME_LONG", 0x520, 0x00, 4
        };
    }
}
