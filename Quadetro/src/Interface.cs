/*
 * Describes how the program addresses a wrist-worn monitor through the shared WinUsbWrapper base
 * class. It fixes the sizes of the device's 512-byte filesystem blocks and their 8-byte header,
 * numbers its memory areas and log record types, and sets up three separate numbering schemes for
 * device variables: read-only, configuration and manufacturing test. The constructor registers
 * each named, non-spare variable in the inherited variables collection as a pair of variable space
 * and key. VAR_LABELS and VAR_ISFLOAT expose static tables indexed the same way, [space][key],
 * giving each slot's name and whether it holds a decimal value. Four things must stay in step: a
 * key constant, its registration, its label position and its flag position.
 */
using System;
using System.IO.Ports;
using Utils.Logging;
using WinUsbWrapper;

namespace Quadetro
{
    /// <summary>
    /// API for interfacing with the branoren device
    /// </summary>
    public class Interface : WinUsbWrapper.Interface
    {
        /// <summary>
        /// The number of bytes contained in the serial number
        /// </summary>
        public const int SERIAL_NUMBER_SIZE = 13;

        /// <summary>
        /// The amount that the elements of activity data need to be scaled to get the actual
        /// value.
        /// </summary>
        public const float ACTIVITY_SCALE_FACTOR = 256f;
                      
        /// <summary>
        /// The maximum number of bytes you are allowed to write in one transfer. This value was arbitrarily chosen.
        /// </summary>
        /// <remarks>Technically this should be more like 4,096 bytes, but we don't ever really need that many bytes...esp. since
        /// Windows will cap it at 64K and will also limit all writes to the size of the Max Packet Size</remarks>
        public const int MAX_WRITE_SIZE = 4220;
                
        /// <summary>
        /// The size of a filesystem block. No memory accesses smaller than this value are permitted.
        /// </summary>
        public const int BLOCKLEN = 512;
        /// <summary>
        /// Exactly eight bytes of filesystem metadata are attached to the
        /// front of every filesystem block.
        /// </summary>
        public const int METADATA_SIZE = 8;

        /// <summary>
        /// Offsets of filesystem metadata fields.
        /// </summary>
        public const int METADATA_SEQNUM_OFFSET = 0;
        /// <summary>
        /// The metadata fields sit back to back. The 2-byte sequence number fills bytes 0 and 1,
        /// this field starts right after it at 2 and ends at 3, and the 4-byte total length fills
        /// bytes 4 to 7. Moving or resizing any field means changing its offset, every later offset
        /// and METADATA_SIZE together.
        /// </summary>
        public const int METADATA_PAGLEN_OFFSET = 2;
        /// <summary>
        /// The header takes the first 8 bytes of each 512-byte block. Block content therefore
        /// begins at offset 8, and each block has 512 − 8 = 504 bytes left after the header.
        /// </summary>
        public const int METADATA_TOTLEN_OFFSET = 4;

        /// <summary>
        /// Sizes of filesystem metadata fields.
        /// </summary>
        public const int METADATA_SEQNUM_BYTES = 2;
        /// <summary>
        /// Each size equals the gap to the next field's offset: SEQNUM is 2 = 2 − 0 and PAGLEN is 2
        /// = 4 − 2, so reading a field at its offset for its size never runs into the next one.
        /// </summary>
        public const int METADATA_PAGLEN_BYTES = 2;
        /// <summary>
        /// TOTLEN is the last and widest field. Its offset plus its size, 4 + 4 = 8, is exactly
        /// METADATA_SIZE, so nothing in the header is left unassigned.
        /// </summary>
        public const int METADATA_TOTLEN_BYTES = 4;

        /************************/
        /**** ADDRESS SPACES ****/
        /************************/
        /// <summary>
        /// Address space containing device firmware.
        /// </summary>
        public const int LUN_FIRMWARE = 0;

        /// <summary>
        /// Address space containing the device activity log.
        /// </summary>
        public const int LUN_LOG = 1;

        /// <summary>
        /// Address space containing a spare storage area.
        /// </summary>
        public const int LUN_SPARE = 2;

        /// <summary>
        /// Address space containing firmware-readable configuration data.
        /// </summary>
        public const int LUN_SRAM = 3;

        /// <summary>
        /// Address space containing computer-writable configuration data.
        /// </summary>
        public const int LUN_MEMORY = 4;

        /// <summary>
        /// Address space containing the device epoch log.
        /// </summary>
        public const int LUN_EPOCH_LOG = 5;

        /// <summary>
        /// Address space containing FLOG appended records.
        /// </summary>
        public const int LUN_FLOG_APPEND = 6;

        /// <summary>
        /// Address space containing ELOG appended records.
        /// </summary>
        public const int LUN_ELOG_APPEND = 7;

        /*****************************/
        /**** INT-VALUED VARIABLES ***/
        /*****************************/

        /// <summary>
        /// Standard variables that live at a fixed position on all QUADETRO devices.
        /// </summary>

        public const int VAR_ACCEL_X = 0;
        /// <summary>
        /// These read-only keys are registered under space 0 by the constructor and serve as the
        /// second index into VAR_LABELS[0] and VAR_ISFLOAT[0]. The numbers run from 0 to 60 without
        /// gaps, so both inner arrays hold 61 entries, one per key.
        /// </summary>
        public const int VAR_ACCEL_Y = 1;
        public const int VAR_ACCEL_Z = 2;
        public const int VAR_ACTUAL_START_TIME = 3;
        public const int VAR_ACTUAL_STOP_TIME = 4;
        /// <summary>
        /// Spare slots keep their numbers, so the keys after them stay at their fixed positions.
        /// The constructor registers no name for keys 5, 11, 19, 24, 25, 30, 53 or 54, but each
        /// still has a label and a flag. The label table calls this slot SPARE14 rather than
        /// SPARE0, so a label looked up for a spare key reads differently from its constant's name.
        /// </summary>
        public const int VAR_SPARE0 = 5;
        public const int VAR_BATTERY_STATE = 6;
        /// <summary>
        /// This is one of the read-only keys flagged as decimal in VAR_ISFLOAT. The others are
        /// ACCEL_X, Y and Z at 0–2, LUX at 15, the IMU scales at 49–51, ACCEL_SCALE at 55, and the
        /// IMU temperature scale and offset at 57–58. Every other read-only key is flagged as an
        /// integer.
        /// </summary>
        public const int VAR_BATTERY_VOLTAGE = 7;
        public const int VAR_BOARD_REVISION = 8;
        public const int VAR_CALIBRATION_TIME = 9;
        public const int VAR_DEVICE_STATE = 10;
        /// <summary>
        /// Key 11 is a spare, so ERROR_STATE keeps position 12 and the registrations step straight
        /// from DEVICE_STATE at 10 to ERROR_STATE.
        /// </summary>
        public const int VAR_SPARE1 = 11;
        public const int VAR_ERROR_STATE = 12;
        public const int VAR_FIRMWARE_VERSION = 13;
        public const int VAR_LOG_SIZE = 14;
        public const int VAR_LUX = 15;
        public const int VAR_MEMORY_SIZE = 16;
        public const int VAR_REASON_FOR_HALT = 17;
        public const int VAR_SRAM_SIZE = 18;
        public const int VAR_SPARE2 = 19;
        public const int VAR_RTC_EVENT_COUNT = 20;
        public const int VAR_UNEXPECTED_RESETS = 21;
        public const int VAR_HARDFAULT_RESETS = 22;
        public const int VAR_WATCHDOG_RESETS = 23;
        public const int VAR_SPARE3 = 24;
        public const int VAR_SPARE4 = 25;
        public const int VAR_WIRELESS_POPULATED = 26;
        public const int VAR_EPOCH_LOG_SIZE = 27;
        public const int VAR_FEATURE_CAPABILITIES = 28;
        public const int VAR_DISPLAY_CAPABILITIES = 29;
        public const int VAR_SPARE5 = 30;
        public const int VAR_LOG_MAX_ADDRESS = 31;
        public const int VAR_WIRELESS_FIRMWARE_VERSION = 32;
        public const int VAR_MEDIA_BLOCK_SIZE = 33;
        public const int VAR_MEDIA_BLOCK_COUNT = 34;
        public const int VAR_LOG_BLOCK_COUNT = 35;
        public const int VAR_EPOCH_LOG_BLOCK_COUNT = 36;
        public const int VAR_WIRELESS_STATE = 37;
        public const int VAR_WIRELESS_WATCHDOG_RESETS = 38;
        public const int VAR_CAPSENSE_STATE = 39;
        /// <summary>
        /// The raw IMU axis readings at 40–48 are flagged as integers, unlike ACCEL_X, Y and Z at
        /// 0–2. Their scale factors at 49–51 are flagged as decimal.
        /// </summary>
        public const int VAR_IMU_ACCEL_X = 40;
        public const int VAR_IMU_ACCEL_Y = 41;
        public const int VAR_IMU_ACCEL_Z = 42;
        public const int VAR_IMU_GYRO_X = 43;
        public const int VAR_IMU_GYRO_Y = 44;
        public const int VAR_IMU_GYRO_Z = 45;
        public const int VAR_IMU_MAG_X = 46;
        public const int VAR_IMU_MAG_Y = 47;
        public const int VAR_IMU_MAG_Z = 48;
        /// <summary>
        /// From this key onward, the constructor registers read-only variables through these
        /// constants rather than literal numbers. Changing a value from 49 on moves its
        /// registration with it. Changing an earlier read-only constant leaves its registration at
        /// the old literal, and in every case the label and flag tables stay where they are.
        /// </summary>
        public const int VAR_IMU_ACCEL_SCALE = 49;
        public const int VAR_IMU_GYRO_SCALE = 50;
        public const int VAR_IMU_MAG_SCALE = 51;
        public const int VAR_EPOCH_LOG_RECORD_SIZE = 52;
        public const int VAR_SPARE6 = 53; // BLE weirdness
        public const int VAR_SPARE7 = 54; // BLE weirdness
        public const int VAR_ACCEL_SCALE = 55;
        public const int VAR_CAPSENSE_SIG = 56;
        public const int VAR_IMU_TEMP_SCALE = 57;
        public const int VAR_IMU_TEMP_OFFSET = 58;
        public const int VAR_SENSOR_CAPABILITIES = 59;
        /// <summary>
        /// This is the highest read-only key and the last entry of the first inner array in both
        /// tables. A new read-only variable would take 61, be appended to both arrays and get its
        /// own registration.
        /// </summary>
        public const int VAR_BATTERY_LEVEL = 60;

        /// <summary>
        /// Configuration-space variables.
        /// </summary>
        public const int VAR_WIRELESS_MODE = 0;
        /// <summary>
        /// Configuration keys start again at 0, reusing the read-only numbers: VAR_WIRELESS_MODE
        /// and VAR_ACCEL_X are both 0. A key therefore identifies a variable only together with its
        /// space. The constructor registers these under space 1, which selects VAR_LABELS[1] and
        /// VAR_ISFLOAT[1].
        /// </summary>
        public const int VAR_WIRELESS_SERIAL_NUMBER = 1;
        public const int VAR_FEATURE_ENABLE = 2;
        public const int VAR_DISPLAY_CONFIGURATION = 3;
        public const int VAR_NEGATIVE_G_OFFSET_X = 4;
        public const int VAR_NEGATIVE_G_OFFSET_Y = 5;
        public const int VAR_NEGATIVE_G_OFFSET_Z = 6;
        public const int VAR_POSITIVE_G_OFFSET_X = 7;
        public const int VAR_POSITIVE_G_OFFSET_Y = 8;
        public const int VAR_POSITIVE_G_OFFSET_Z = 9;
        public const int VAR_SAMPLE_RATE = 10;
        public const int VAR_SERIAL_NUMBER_ENABLE = 11;
        public const int VAR_TARGET_START_TIME = 12;
        public const int VAR_TARGET_STOP_TIME = 13;
        public const int VAR_TIME_OF_DAY = 14;
        public const int VAR_ZERO_G_OFFSET_X = 15;
        public const int VAR_ZERO_G_OFFSET_Y = 16;
        public const int VAR_ZERO_G_OFFSET_Z = 17;
        /// <summary>
        /// Slot 18 is a spare with no registration, and its label in the configuration table is
        /// SPARE22.
        /// </summary>
        public const int VAR_SPARE8 = 18;
        public const int VAR_INDICATE_COLOR = 19;
        public const int VAR_HRM_SERIAL_NUMBER_H = 20;
        public const int VAR_HRM_SERIAL_NUMBER_L = 21;
        public const int VAR_IMU_ENABLE = 22;
        public const int VAR_IMU_ACCEL_OFFSET_X = 23;
        public const int VAR_IMU_ACCEL_OFFSET_Y = 24;
        public const int VAR_IMU_ACCEL_OFFSET_Z = 25;
        public const int VAR_IMU_GYRO_OFFSET_X = 26;
        public const int VAR_IMU_GYRO_OFFSET_Y = 27;
        public const int VAR_IMU_GYRO_OFFSET_Z = 28;
        public const int VAR_IMU_REGISTER_KEY = 29;
        public const int VAR_IMU_REGISTER_VALUE = 30;
        public const int VAR_MAG_REGISTER_KEY = 31;
        public const int VAR_MAG_REGISTER_VALUE = 32;
        public const int VAR_PROXIMITY_INTERVAL = 33;
        public const int VAR_IMU_NEGATIVE_G_OFFSET_X = 34;
        public const int VAR_IMU_NEGATIVE_G_OFFSET_Y = 35;
        public const int VAR_IMU_NEGATIVE_G_OFFSET_Z = 36;
        public const int VAR_IMU_POSITIVE_G_OFFSET_X = 37;
        public const int VAR_IMU_POSITIVE_G_OFFSET_Y = 38;
        public const int VAR_IMU_POSITIVE_G_OFFSET_Z = 39;
        public const int VAR_UTC_OFFSET = 40;
        public const int VAR_IMU_ZERO_G_OFFSET_X = 41;
        public const int VAR_IMU_ZERO_G_OFFSET_Y = 42;
        public const int VAR_IMU_ZERO_G_OFFSET_Z = 43;
        public const int VAR_SENSOR_CONFIGURATION = 44;
        /// <summary>
        /// Only this key and DAILY_CALORIE_TOTAL at 48 are flagged as decimal in the configuration
        /// space. Every other configuration variable is treated as an integer.
        /// </summary>
        public const int VAR_SUBJECT_BODY_WEIGHT = 45;
        public const int VAR_WEAR_LOCATION = 46;
        public const int VAR_DAILY_STEP_TOTAL = 47;
        /// <summary>
        /// This is the highest configuration key. VAR_LABELS[1] and VAR_ISFLOAT[1] each hold 49
        /// entries, 0 to 48, and must grow together when a key is added.
        /// </summary>
        public const int VAR_DAILY_CALORIE_TOTAL = 48;

        /// <summary>
        /// Variables relevant to manufacturing test procedures.
        /// </summary>
        public const int VAR_ACCEL_POWER = 0;
        /// <summary>
        /// Manufacturing test keys form a third space, again numbered from 0 and registered under
        /// space 2. No variable in it is flagged as decimal.
        /// </summary>
        public const int VAR_ACCEL_SELFTEST = 1;
        public const int VAR_WIRELESS_TEST_FREQUENCY = 2;
        public const int VAR_WIRELESS_TEST_MODE = 3;
        public const int VAR_WIRELESS_TEST_POWER = 4;
        public const int VAR_INDICATE = 5;
        public const int VAR_LUX_POWER = 6; // bit0=LUX power
        /// <summary>
        /// Keys 7, 8 and 11 to 13 are spares. They carry the labels SPARE23 to SPARE27 in the test
        /// table and get no registration.
        /// </summary>
        public const int VAR_SPARE9 = 7; // BLE weirdness
        public const int VAR_SPARE10 = 8; // BLE weirdness
        public const int VAR_RF_CLK = 9;
        public const int VAR_TEST_OUTPUT_2 = 10;
        public const int VAR_SPARE11 = 11; // BLE weirdness
        public const int VAR_SPARE12 = 12; // BLE weirdness
        public const int VAR_SPARE13 = 13; // BLE weirdness
        public const int VAR_ACCEL_CLK = 14;
        public const int VAR_CAPSENSE_MEASURE = 15;
        public const int VAR_CAPSENSE_PERIOD = 16;
        public const int VAR_CAPSENSE_CALIBRATE = 17;
        public const int VAR_IMU_ACCEL_SELFTEST = 18;
        public const int VAR_IMU_GYRO_SELFTEST = 19;
        /// <summary>
        /// This is the highest test key, giving 21 entries in both VAR_LABELS[2] and
        /// VAR_ISFLOAT[2].
        /// </summary>
        public const int VAR_IMU_MAG_SELFTEST = 20;

        /// <summary>
        /// Indexes for manufacturing test LUN
        /// </summary>
        public const int VAR_PSR = 0;
        /// <summary>
        /// This group also starts at 0, so each value equals a test, configuration and read-only
        /// key. The constructor registers none of these, and neither table has a row for them. They
        /// can only be used as raw numbers, never looked up by name or label through this class.
        /// </summary>
        public const int VAR_OSR = 1;
        public const int VAR_IFSR = 2;
        public const int VAR_ODSR = 3;
        public const int VAR_IMR = 4;
        public const int VAR_MDSR = 5;
        public const int VAR_PUSR = 6;
        public const int VAR_ABSR = 7;
        public const int VAR_IFDGSR = 8;

        /// <summary>
        /// Log record types are bytes numbered without gaps from 0 to 26 (LOG_ACTIVITY2).
        /// MAX_LOG_TYPE is 27, one more than the highest, so an array of MAX_LOG_TYPE elements has
        /// a slot for every type. Any value of 27 or more lies outside the known set.
        /// </summary>
        public const byte LOG_ACTIVITY = 0;
        public const byte LOG_ANT_PLUS = 1;
        public const byte LOG_BATTERY = 2;
        public const byte LOG_EVENT = 3;
        public const byte LOG_HEART_RATE_BPM = 4;
        public const byte LOG_LUX = 5;
        public const byte LOG_METADATA = 6;
        public const byte LOG_TAG = 7;
        public const byte LOG_TEMPERATURE = 8;
        public const byte LOG_EPOCH = 9;
        public const byte LOG_DAILY_SUMMARY = 10;
        public const byte LOG_HEART_RATE_ANT = 11;
        public const byte LOG_EPOCH2 = 12;
        public const byte LOG_CAPSENSE = 13;
        public const byte LOG_HEART_RATE_BLE = 14;
        public const byte LOG_EPOCH3 = 15;
        public const byte LOG_EPOCH4 = 16;
        public const byte LOG_IMU_9DOF = 17;
        public const byte LOG_MAGNETOMETER = 18;
        public const byte LOG_FIFO_ERROR = 19;
        public const byte LOG_FIFO_DUMP = 20;
        public const byte LOG_PARAMETERS = 21;
        public const byte LOG_IMU_ACCELEROMETER = 22;
        public const byte LOG_DEBUG = 23;
        public const byte LOG_SENSOR_SCHEMA = 24;
        /// <summary>
        /// A new record type would take 27, after LOG_ACTIVITY2. MAX_LOG_TYPE would then have to
        /// rise to 28 to keep counting every type.
        /// </summary>
        public const byte LOG_SENSOR_DATA = 25;
        /// <summary>
        /// log type number for the activity log. Firmware Version 4.4.0+.
        /// </summary>
        public const byte LOG_ACTIVITY2 = 26;

        /// <summary>
        /// Number of log entry types.
        /// </summary>
        public const int MAX_LOG_TYPE = 27;

        /// <summary>
        /// Log event subtypes.
        /// </summary>
        public const int LOG_EVENT_RTCWATCHDOG = 0;
        /// <summary>
        /// Event subtypes are numbered apart from the record types, so 0 and 1 here do not stand
        /// for LOG_ACTIVITY or LOG_ANT_PLUS.
        /// </summary>
        public const int LOG_EVENT_UNEXPECTEDRESET = 1;

        /// <summary>
        /// Gives the base class this device's name table, indexed [space][key]. Space 0 is
        /// read-only, 1 is configuration and 2 is test, the same numbers the constructor stores in
        /// addressSpace. For example, VAR_LABELS[1][10] is "SAMPLE_RATE".
        /// </summary>
        public override string[][] VAR_LABELS
        {
            get
            {
                // Returns the single static array shared by every instance, not a copy. readonly
                // only fixes the reference, so storing into an element through this property
                // changes the labels that every instance sees.
                return PRIVATE_VAR_LABELS;
            }
        }

        /// <summary>
        /// Runs parallel to VAR_LABELS: VAR_ISFLOAT[s][k] tells whether variable k of space s holds
        /// a decimal value. For example, [0][7] (BATTERY_VOLTAGE) is true and [0][14] (LOG_SIZE) is
        /// false. A key past 60, 48 or 20 in spaces 0, 1 or 2 throws IndexOutOfRangeException.
        /// </summary>
        public override bool[][] VAR_ISFLOAT
        {
            get
            {
                // Like VAR_LABELS, this hands out the shared static array itself, so any element
                // written through it is seen by every instance.
                return PRIVATE_VAR_ISFLOAT;
            }
        }

        /// <summary>
        /// The base constructor runs first, then this body adds one entry per non-spare name to the
        /// inherited variables collection. Each entry is a VariableId holding the space (0, 1 or 2)
        /// and the key within it. Each name string matches the label at that [space][key] cell, so
        /// a name resolved here points to the same cell in both tables. Spare slots and the
        /// separate group of test indexes get no entry.
        /// </summary>
        public Interface() : base()
        {
            // Standard read-space variables
            this.variables.Add("ACCEL_X",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_X });
            this.variables.Add("ACCEL_Y",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_Y });
            this.variables.Add("ACCEL_Z",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_Z });
            this.variables.Add("ACTUAL_START_TIME",          new VariableId { addressSpace = 0, key = VAR_ACTUAL_START_TIME });
            this.variables.Add("ACTUAL_STOP_TIME",           new VariableId { addressSpace = 0, key = VAR_ACTUAL_STOP_TIME });
            // Key 5 is a spare, which is why the keys jump from ACTUAL_STOP_TIME at 4 to
            // BATTERY_STATE at 6.
            this.variables.Add("BATTERY_STATE",              new VariableId { addressSpace = 0, key = VAR_BATTERY_STATE });
            this.variables.Add("BATTERY_VOLTAGE",            new VariableId { addressSpace = 0, key = VAR_BATTERY_VOLTAGE });
            this.variables.Add("BOARD_REVISION",             new VariableId { addressSpace = 0, key = VAR_BOARD_REVISION });
            this.variables.Add("CALIBRATION_TIME",           new VariableId { addressSpace = 0, key = VAR_CALIBRATION_TIME });
            this.variables.Add("DEVICE_STATE",               new VariableId { addressSpace = 0, key = VAR_DEVICE_STATE });
            this.variables.Add("ERROR_STATE",                new VariableId { addressSpace = 0, key = VAR_ERROR_STATE });
            this.variables.Add("FIRMWARE_VERSION",           new VariableId { addressSpace = 0, key = VAR_FIRMWARE_VERSION });
            this.variables.Add("LOG_SIZE",                   new VariableId { addressSpace = 0, key = VAR_LOG_SIZE });
            this.variables.Add("LUX",                        new VariableId { addressSpace = 0, key = VAR_LUX });
            this.variables.Add("MEMORY_SIZE",                new VariableId { addressSpace = 0, key = VAR_MEMORY_SIZE });
            this.variables.Add("REASON_FOR_HALT",            new VariableId { addressSpace = 0, key = VAR_REASON_FOR_HALT });
            this.variables.Add("SRAM_SIZE",                  new VariableId { addressSpace = 0, key = VAR_SRAM_SIZE });
            // Key 19 is a spare, so the keys go from SRAM_SIZE at 18 straight to RTC_EVENT_COUNT
            // at 20.
            this.variables.Add("RTC_EVENT_COUNT",            new VariableId { addressSpace = 0, key = VAR_RTC_EVENT_COUNT });
            this.variables.Add("UNEXPECTED_RESETS",          new VariableId { addressSpace = 0, key = VAR_UNEXPECTED_RESETS });
            this.variables.Add("HARDFAULT_RESETS",           new VariableId { addressSpace = 0, key = VAR_HARDFAULT_RESETS });
            this.variables.Add("WATCHDOG_RESETS",            new VariableId { addressSpace = 0, key = VAR_WATCHDOG_RESETS });
            // Keys 24 and 25 are spares, so WIRELESS_POPULATED at 26 follows WATCHDOG_RESETS at
            // 23.
            this.variables.Add("WIRELESS_POPULATED",         new VariableId { addressSpace = 0, key = VAR_WIRELESS_POPULATED });
            this.variables.Add("EPOCH_LOG_SIZE",             new VariableId { addressSpace = 0, key = VAR_EPOCH_LOG_SIZE });
            this.variables.Add("FEATURE_CAPABILITIES",       new VariableId { addressSpace = 0, key = VAR_FEATURE_CAPABILITIES });
            this.variables.Add("DISPLAY_CAPABILITIES",       new VariableId { addressSpace = 0, key = VAR_DISPLAY_CAPABILITIES });
            // Key 30 is a spare, so LOG_MAX_ADDRESS at 31 follows DISPLAY_CAPABILITIES at 29.
            this.variables.Add("LOG_MAX_ADDRESS",            new VariableId { addressSpace = 0, key = VAR_LOG_MAX_ADDRESS });
            this.variables.Add("WIRELESS_FIRMWARE_VERSION",  new VariableId { addressSpace = 0, key = VAR_WIRELESS_FIRMWARE_VERSION });
            this.variables.Add("MEDIA_BLOCK_SIZE",           new VariableId { addressSpace = 0, key = VAR_MEDIA_BLOCK_SIZE });
            this.variables.Add("MEDIA_BLOCK_COUNT",          new VariableId { addressSpace = 0, key = VAR_MEDIA_BLOCK_COUNT });
            this.variables.Add("LOG_BLOCK_COUNT",            new VariableId { addressSpace = 0, key = VAR_LOG_BLOCK_COUNT });
            this.variables.Add("EPOCH_LOG_BLOCK_COUNT",      new VariableId { addressSpace = 0, key = VAR_EPOCH_LOG_BLOCK_COUNT });
            this.variables.Add("WIRELESS_STATE",             new VariableId { addressSpace = 0, key = VAR_WIRELESS_STATE });
            this.variables.Add("WIRELESS_WATCHDOG_RESETS",   new VariableId { addressSpace = 0, key = VAR_WIRELESS_WATCHDOG_RESETS });
            this.variables.Add("CAPSENSE_STATE",             new VariableId { addressSpace = 0, key = VAR_CAPSENSE_STATE });
            this.variables.Add("IMU_ACCEL_X",                new VariableId { addressSpace = 0, key = VAR_IMU_ACCEL_X });
            this.variables.Add("IMU_ACCEL_Y",                new VariableId { addressSpace = 0, key = VAR_IMU_ACCEL_Y });
            this.variables.Add("IMU_ACCEL_Z",                new VariableId { addressSpace = 0, key = VAR_IMU_ACCEL_Z });
            this.variables.Add("IMU_GYRO_X",                 new VariableId { addressSpace = 0, key = VAR_IMU_GYRO_X });
            this.variables.Add("IMU_GYRO_Y",                 new VariableId { addressSpace = 0, key = VAR_IMU_GYRO_Y });
            this.variables.Add("IMU_GYRO_Z",                 new VariableId { addressSpace = 0, key = VAR_IMU_GYRO_Z });
            this.variables.Add("IMU_MAG_X",                  new VariableId { addressSpace = 0, key = VAR_IMU_MAG_X });
            this.variables.Add("IMU_MAG_Y",                  new VariableId { addressSpace = 0, key = VAR_IMU_MAG_Y });
            this.variables.Add("IMU_MAG_Z",                  new VariableId { addressSpace = 0, key = VAR_IMU_MAG_Z });
            this.variables.Add("IMU_ACCEL_SCALE",            new VariableId { addressSpace = 0, key = VAR_IMU_ACCEL_SCALE });
            this.variables.Add("IMU_GYRO_SCALE",             new VariableId { addressSpace = 0, key = VAR_IMU_GYRO_SCALE });
            this.variables.Add("IMU_MAG_SCALE",              new VariableId { addressSpace = 0, key = VAR_IMU_MAG_SCALE });
            this.variables.Add("EPOCH_LOG_RECORD_SIZE",      new VariableId { addressSpace = 0, key = VAR_EPOCH_LOG_RECORD_SIZE });
            // Keys 53 and 54 are spares, which is why the keys jump from EPOCH_LOG_RECORD_SIZE at
            // 52 to ACCEL_SCALE at 55.
            this.variables.Add("ACCEL_SCALE",                new VariableId { addressSpace = 0, key = VAR_ACCEL_SCALE });
            this.variables.Add("CAPSENSE_SIG",               new VariableId { addressSpace = 0, key = VAR_CAPSENSE_SIG });
            this.variables.Add("IMU_TEMP_SCALE",             new VariableId { addressSpace = 0, key = VAR_IMU_TEMP_SCALE });
            this.variables.Add("IMU_TEMP_OFFSET",            new VariableId { addressSpace = 0, key = VAR_IMU_TEMP_OFFSET });
            this.variables.Add("SENSOR_CAPABILITIES",        new VariableId { addressSpace = 0, key = VAR_SENSOR_CAPABILITIES });
            this.variables.Add("BATTERY_LEVEL",              new VariableId { addressSpace = 0, key = VAR_BATTERY_LEVEL });
                                                                                                         
            // Standard config-space variables                                           
            this.variables.Add("WIRELESS_MODE",              new VariableId { addressSpace = 1, key = VAR_WIRELESS_MODE });
            // The configuration entries all use space 1 with literal keys. If a configuration
            // constant changes, the matching literal here must be changed by hand, along with the
            // label and flag positions.
            this.variables.Add("WIRELESS_SERIAL_NUMBER",     new VariableId { addressSpace = 1, key = VAR_WIRELESS_SERIAL_NUMBER });
            this.variables.Add("FEATURE_ENABLE",             new VariableId { addressSpace = 1, key = VAR_FEATURE_ENABLE });
            this.variables.Add("DISPLAY_CONFIGURATION",      new VariableId { addressSpace = 1, key = VAR_DISPLAY_CONFIGURATION });
            this.variables.Add("NEGATIVE_G_OFFSET_X",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_X });
            this.variables.Add("NEGATIVE_G_OFFSET_Y",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_Y });
            this.variables.Add("NEGATIVE_G_OFFSET_Z",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_Z });
            this.variables.Add("POSITIVE_G_OFFSET_X",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_X });
            this.variables.Add("POSITIVE_G_OFFSET_Y",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_Y });
            this.variables.Add("POSITIVE_G_OFFSET_Z",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_Z });
            this.variables.Add("SAMPLE_RATE",                new VariableId { addressSpace = 1, key = VAR_SAMPLE_RATE });
            this.variables.Add("SERIAL_NUMBER_ENABLE",       new VariableId { addressSpace = 1, key = VAR_SERIAL_NUMBER_ENABLE });
            this.variables.Add("TARGET_START_TIME",          new VariableId { addressSpace = 1, key = VAR_TARGET_START_TIME});
            this.variables.Add("TARGET_STOP_TIME",           new VariableId { addressSpace = 1, key = VAR_TARGET_STOP_TIME});
            this.variables.Add("TIME_OF_DAY",                new VariableId { addressSpace = 1, key = VAR_TIME_OF_DAY});
            this.variables.Add("ZERO_G_OFFSET_X",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_X});
            this.variables.Add("ZERO_G_OFFSET_Y",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_Y});
            this.variables.Add("ZERO_G_OFFSET_Z",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_Z});
            // Key 18 is the spare configuration slot, so INDICATE_COLOR follows ZERO_G_OFFSET_Z
            // with key 19.
            this.variables.Add("INDICATE_COLOR",             new VariableId { addressSpace = 1, key = VAR_INDICATE_COLOR});
            this.variables.Add("HRM_SERIAL_NUMBER_H",        new VariableId { addressSpace = 1, key = VAR_HRM_SERIAL_NUMBER_H});
            this.variables.Add("HRM_SERIAL_NUMBER_L",        new VariableId { addressSpace = 1, key = VAR_HRM_SERIAL_NUMBER_L});
            this.variables.Add("IMU_ENABLE",                 new VariableId { addressSpace = 1, key = VAR_IMU_ENABLE});
            this.variables.Add("IMU_ACCEL_OFFSET_X",         new VariableId { addressSpace = 1, key = VAR_IMU_ACCEL_OFFSET_X});
            this.variables.Add("IMU_ACCEL_OFFSET_Y",         new VariableId { addressSpace = 1, key = VAR_IMU_ACCEL_OFFSET_Y});
            this.variables.Add("IMU_ACCEL_OFFSET_Z",         new VariableId { addressSpace = 1, key = VAR_IMU_ACCEL_OFFSET_Z});
            this.variables.Add("IMU_GYRO_OFFSET_X",          new VariableId { addressSpace = 1, key = VAR_IMU_GYRO_OFFSET_X});
            this.variables.Add("IMU_GYRO_OFFSET_Y",          new VariableId { addressSpace = 1, key = VAR_IMU_GYRO_OFFSET_Y});
            this.variables.Add("IMU_GYRO_OFFSET_Z",          new VariableId { addressSpace = 1, key = VAR_IMU_GYRO_OFFSET_Z});
            this.variables.Add("IMU_REGISTER_KEY",           new VariableId { addressSpace = 1, key = VAR_IMU_REGISTER_KEY});
            this.variables.Add("IMU_REGISTER_VALUE",         new VariableId { addressSpace = 1, key = VAR_IMU_REGISTER_VALUE});
            this.variables.Add("MAG_REGISTER_KEY",           new VariableId { addressSpace = 1, key = VAR_MAG_REGISTER_KEY});
            this.variables.Add("MAG_REGISTER_VALUE",         new VariableId { addressSpace = 1, key = VAR_MAG_REGISTER_VALUE});
            this.variables.Add("PROXIMITY_INTERVAL",         new VariableId { addressSpace = 1, key = VAR_PROXIMITY_INTERVAL});
            this.variables.Add("IMU_NEGATIVE_G_OFFSET_X",    new VariableId { addressSpace = 1, key = VAR_IMU_NEGATIVE_G_OFFSET_X});
            this.variables.Add("IMU_NEGATIVE_G_OFFSET_Y",    new VariableId { addressSpace = 1, key = VAR_IMU_NEGATIVE_G_OFFSET_Y});
            this.variables.Add("IMU_NEGATIVE_G_OFFSET_Z",    new VariableId { addressSpace = 1, key = VAR_IMU_NEGATIVE_G_OFFSET_Z});
            this.variables.Add("IMU_POSITIVE_G_OFFSET_X",    new VariableId { addressSpace = 1, key = VAR_IMU_POSITIVE_G_OFFSET_X});
            this.variables.Add("IMU_POSITIVE_G_OFFSET_Y",    new VariableId { addressSpace = 1, key = VAR_IMU_POSITIVE_G_OFFSET_Y});
            this.variables.Add("IMU_POSITIVE_G_OFFSET_Z",    new VariableId { addressSpace = 1, key = VAR_IMU_POSITIVE_G_OFFSET_Z});
            this.variables.Add("UTC_OFFSET",                 new VariableId { addressSpace = 1, key = VAR_UTC_OFFSET});
            this.variables.Add("IMU_ZERO_G_OFFSET_X",        new VariableId { addressSpace = 1, key = VAR_IMU_ZERO_G_OFFSET_X});
            this.variables.Add("IMU_ZERO_G_OFFSET_Y",        new VariableId { addressSpace = 1, key = VAR_IMU_ZERO_G_OFFSET_Y});
            this.variables.Add("IMU_ZERO_G_OFFSET_Z",        new VariableId { addressSpace = 1, key = VAR_IMU_ZERO_G_OFFSET_Z});
            this.variables.Add("SENSOR_CONFIGURATION",       new VariableId { addressSpace = 1, key = VAR_SENSOR_CONFIGURATION});
            this.variables.Add("SUBJECT_BODY_WEIGHT",        new VariableId { addressSpace = 1, key = VAR_SUBJECT_BODY_WEIGHT});
            this.variables.Add("WEAR_LOCATION",              new VariableId { addressSpace = 1, key = VAR_WEAR_LOCATION});
            this.variables.Add("DAILY_STEP_TOTAL",           new VariableId { addressSpace = 1, key = VAR_DAILY_STEP_TOTAL});
            // This is the last configuration registration. Its key, 48, is also the last position
            // in both configuration arrays.
            this.variables.Add("DAILY_CALORIE_TOTAL",        new VariableId { addressSpace = 1, key = VAR_DAILY_CALORIE_TOTAL});
                                                                                                         
            // Manufacturing-space variables                                             
            this.variables.Add("ACCEL_POWER",                new VariableId { addressSpace = 2, key = VAR_ACCEL_POWER });
            this.variables.Add("ACCEL_SELFTEST",             new VariableId { addressSpace = 2, key = VAR_ACCEL_SELFTEST });
            this.variables.Add("WIRELESS_TEST_FREQUENCY",    new VariableId { addressSpace = 2, key = VAR_WIRELESS_TEST_FREQUENCY });
            this.variables.Add("WIRELESS_TEST_MODE",         new VariableId { addressSpace = 2, key = VAR_WIRELESS_TEST_MODE });
            this.variables.Add("WIRELESS_TEST_POWER",        new VariableId { addressSpace = 2, key = VAR_WIRELESS_TEST_POWER });
            this.variables.Add("INDICATE",                   new VariableId { addressSpace = 2, key = VAR_INDICATE });
            this.variables.Add("LUX_POWER",                  new VariableId { addressSpace = 2, key = VAR_LUX_POWER });
            // Keys 7 and 8 are spares, so RF_CLK follows LUX_POWER at 9. Likewise, keys 11 to 13
            // are skipped before ACCEL_CLK at 14.
            this.variables.Add("RF_CLK",                     new VariableId { addressSpace = 2, key = VAR_RF_CLK });
            this.variables.Add("TEST_OUTPUT_2",              new VariableId { addressSpace = 2, key = VAR_TEST_OUTPUT_2 });
            this.variables.Add("ACCEL_CLK",                  new VariableId { addressSpace = 2, key = VAR_ACCEL_CLK });
            this.variables.Add("CAPSENSE_MEASURE",           new VariableId { addressSpace = 2, key = VAR_CAPSENSE_MEASURE });
            this.variables.Add("CAPSENSE_PERIOD",            new VariableId { addressSpace = 2, key = VAR_CAPSENSE_PERIOD });
            this.variables.Add("CAPSENSE_CALIBRATE",         new VariableId { addressSpace = 2, key = VAR_CAPSENSE_CALIBRATE });
            this.variables.Add("IMU_ACCEL_SELFTEST",         new VariableId { addressSpace = 2, key = VAR_IMU_ACCEL_SELFTEST });
            this.variables.Add("IMU_GYRO_SELFTEST",          new VariableId { addressSpace = 2, key = VAR_IMU_GYRO_SELFTEST });
            // This is the last test registration. Its key, 20, is the final position in both test
            // arrays.
            this.variables.Add("IMU_MAG_SELFTEST",           new VariableId { addressSpace = 2, key = VAR_IMU_MAG_SELFTEST });
        }

        /// <summary>
        /// Each inner array lists names in key order, so a name's position is its key. In the first
        /// array, "BATTERY_VOLTAGE" sits at 7 because VAR_BATTERY_VOLTAGE is 7. Inserting a name
        /// anywhere but the end shifts every later key, so new variables go at the end. The inner
        /// lengths of 61, 49 and 21 must match PRIVATE_VAR_ISFLOAT, which has the same layout with
        /// one flag per name. Both are static readonly and initialized before the first instance is
        /// constructed, so the two properties never return null.
        /// </summary>
        private static readonly string[][] PRIVATE_VAR_LABELS = new string[][] {

            /* Mapping of indices to read-only variable names */
            new string[] {
                "ACCEL_X",
                "ACCEL_Y",
                "ACCEL_Z",
                "ACTUAL_START_TIME",
                "ACTUAL_STOP_TIME",
                "SPARE14",
                "BATTERY_STATE",
                "BATTERY_VOLTAGE",
                "BOARD_REVISION",
                "CALIBRATION_TIME",
                "DEVICE_STATE",
                "SPARE15",
                "ERROR_STATE",
                "FIRMWARE_VERSION",
                "LOG_SIZE",
                "LUX",
                "MEMORY_SIZE",
                "REASON_FOR_HALT",
                "SRAM_SIZE",
                "SPARE16",
                "RTC_EVENT_COUNT",
                "UNEXPECTED_RESETS",
                "HARDFAULT_RESETS",
                "WATCHDOG_RESETS",
                "SPARE17",
                "SPARE18",
                "WIRELESS_POPULATED",
                "EPOCH_LOG_SIZE",
                "FEATURE_CAPABILITIES",
                "DISPLAY_CAPABILITIES",
                "SPARE19",
                "LOG_MAX_ADDRESS",
                "WIRELESS_FIRMWARE_VERSION",
                "MEDIA_BLOCK_SIZE",
                "MEDIA_BLOCK_COUNT",
                "LOG_BLOCK_COUNT",
                "EPOCH_LOG_BLOCK_COUNT",
                "WIRELESS_STATE",
                "WIRELESS_WATCHDOG_RESETS",
                "CAPSENSE_STATE",
                "IMU_ACCEL_X",
                "IMU_ACCEL_Y",
                "IMU_ACCEL_Z",
                "IMU_GYRO_X",
                "IMU_GYRO_Y",
                "IMU_GYRO_Z",
                "IMU_MAG_X",
                "IMU_MAG_Y",
                "IMU_MAG_Z",
                "IMU_ACCEL_SCALE",
                "IMU_GYRO_SCALE",
                "IMU_MAG_SCALE",
                "EPOCH_LOG_RECORD_SIZE",
                "SPARE20",
                "SPARE21",
                "ACCEL_SCALE",
                "CAPSENSE_SIG",
                "IMU_TEMP_SCALE",
                "IMU_TEMP_OFFSET",
                "SENSOR_CAPABILITIES",
                "BATTERY_LEVEL"
            },

            /* Mapping of indices to config variable names */
            new string[] {
                "WIRELESS_MODE",
                "WIRELESS_SERIAL_NUMBER",
                "FEATURE_ENABLE",
                "DISPLAY_CONFIGURATION",
                "NEGATIVE_G_OFFSET_X",
                "NEGATIVE_G_OFFSET_Y",
                "NEGATIVE_G_OFFSET_Z",
                "POSITIVE_G_OFFSET_X",
                "POSITIVE_G_OFFSET_Y",
                "POSITIVE_G_OFFSET_Z",
                "SAMPLE_RATE",
                "SERIAL_NUMBER_ENABLE",
                "TARGET_START_TIME",
                "TARGET_STOP_TIME",
                "TIME_OF_DAY",
                "ZERO_G_OFFSET_X",
                "ZERO_G_OFFSET_Y",
                "ZERO_G_OFFSET_Z",
                "SPARE22",
                "INDICATE_COLOR",
                "HRM_SERIAL_NUMBER_H",
                "HRM_SERIAL_NUMBER_L",
                "IMU_ENABLE",
                "IMU_ACCEL_OFFSET_X",
                "IMU_ACCEL_OFFSET_Y",
                "IMU_ACCEL_OFFSET_Z",
                "IMU_GYRO_OFFSET_X",
                "IMU_GYRO_OFFSET_Y",
                "IMU_GYRO_OFFSET_Z",
                "IMU_REGISTER_KEY",
                "IMU_REGISTER_VALUE",
                "MAG_REGISTER_KEY",
                "MAG_REGISTER_VALUE",
                "PROXIMITY_INTERVAL",
                "IMU_NEGATIVE_G_OFFSET_X",
                "IMU_NEGATIVE_G_OFFSET_Y",
                "IMU_NEGATIVE_G_OFFSET_Z",
                "IMU_POSITIVE_G_OFFSET_X",
                "IMU_POSITIVE_G_OFFSET_Y",
                "IMU_POSITIVE_G_OFFSET_Z",
                "UTC_OFFSET",
                "IMU_ZERO_G_OFFSET_X",
                "IMU_ZERO_G_OFFSET_Y",
                "IMU_ZERO_G_OFFSET_Z",
                "SENSOR_CONFIGURATION",
                "SUBJECT_BODY_WEIGHT",
                "WEAR_LOCATION",
                "DAILY_STEP_TOTAL",
                "DAILY_CALORIE_TOTAL"
            },

            /* Mapping of indices to test variable names */
            new string[] {
                "ACCEL_POWER",
                "ACCEL_SELFTEST",
                "WIRELESS_TEST_FREQUENCY",
                "WIRELESS_TEST_MODE",
                "WIRELESS_TEST_POWER",
                "INDICATE",
                "LUX_POWER",
                "SPARE23",
                "SPARE24",
                "RF_CLK",
                "TEST_OUTPUT_2",
                "SPARE25",
                "SPARE26",
                "SPARE27",
                "ACCEL_CLK",
                "CAPSENSE_MEASURE",
                "CAPSENSE_PERIOD",
                "CAPSENSE_CALIBRATE",
                "IMU_ACCEL_SELFTEST",
                "IMU_GYRO_SELFTEST",
                "IMU_MAG_SELFTEST"
            }
        };

        /// <summary>
        /// 2D array [textual-semantic label (one of "RO", config", "test")] [variable number for textual-semantic label]
        /// </summary>
        private static readonly bool[][] PRIVATE_VAR_ISFLOAT = new bool[][] {
                /* read-only variable space */
                new bool[] {
                        true, // ACCEL_X,
                        true, // ACCEL_Y,
                        true, // ACCEL_Z,
                        false, // ACTUAL_START_TIME,
                        false, // ACTUAL_STOP_TIME,
                        false, // SPARE0,
                        false, // BATTERY_STATE,
                        true, // BATTERY_VOLTAGE,
                        false, // BOARD_REVISION,
                        false, // CALIBRATION_TIME,
                        false, // DEVICE_STATE,
                        false, // SPARE1,
                        false, // ERROR_STATE,
                        false, // FIRMWARE_VERSION,
                        false, // LOG_SIZE,
                        true, // LUX,
                        false, // MEMORY_SIZE,
                        false, // REASON_FOR_HALT,
                        false, // SRAM_SIZE,
                        false, // SPARE2,
                        false, // RTC_EVENT_COUNT
                        false, // UNEXPECTED_RESETS
                        false, // HARDFAULT_RESETS
                        false, // WATCHDOG_RESETS
                        false, // SPARE3
                        false, // SPARE4
                        false, // WIRELESS_POPULATED
                        false, // EPOCH_LOG_SIZE
                        false, // FEATURE_CAPABILITIES
                        false, // DISPLAY_CAPABILITIES
                        false, // SPARE5
                        false, // LOG_MAX_ADDRESS
                        false, // WIRELESS_FIRMWARE_VERSION
                        false, // MEDIA_BLOCK_SIZE
                        false, // MEDIA_BLOCK_COUNT
                        false, // LOG_BLOCK_COUNT
                        false, // EPOCH_LOG_BLOCK_COUNT
                        false, // WIRELESS_STATE
                        false, // WIRELESS_WATCHDOG_RESETS
                        false, // CAPSENSE_STATE
                        false, // IMU_ACCEL_X
                        false, // IMU_ACCEL_Y
                        false, // IMU_ACCEL_Z
                        false, // IMU_GYRO_X
                        false, // IMU_GYRO_Y
                        false, // IMU_GYRO_Z
                        false, // IMU_MAG_X
                        false, // IMU_MAG_Y
                        false, // IMU_MAG_Z
                        true,  // IMU_ACCEL_SCALE
                        true,  // IMU_GYRO_SCALE
                        true,  // IMU_MAG_SCALE
                        false, // EPOCH_LOG_RECORD_SIZE
                        false, // SPARE6
                        false, // SPARE7
                        true,  // ACCEL_SCALE
                        false, // CAPSENSE_SIG
                        true, // IMU_TEMP_SCALE
                        true, // IMU_TEMP_OFFSET
                        false, // SENSOR_CAPABILITIES
                        false // BATTERY_LEVEL
                },
                /* config variable space */
                new bool[] {
                        false, // WIRELESS_MODE,
                        false, // WIRELESS_SERIAL_NUMBER,
                        false, // FEATURE_ENABLE,
                        false, // DISPLAY_CONFIGURATION
                        false, // NEGATIVE_G_OFFSET_X
                        false, // NEGATIVE_G_OFFSET_Y
                        false, // NEGATIVE_G_OFFSET_Z
                        false, // POSITIVE_G_OFFSET_X
                        false, // POSITIVE_G_OFFSET_Y
                        false, // POSITIVE_G_OFFSET_Z
                        false, // SAMPLE_RATE
                        false, // SERIAL_NUMBER_ENABLE
                        false, // TARGET_START_TIME
                        false, // TARGET_STOP_TIME
                        false, // TIME_OF_DAY
                        false, // ZERO_G_OFFSET_X
                        false, // ZERO_G_OFFSET_Y
                        false, // ZERO_G_OFFSET_Z
                        false, // SPARE8
                        false, // INDICATE_COLOR
                        false, // HRM_SERIAL_NUMBER_H
                        false, // HRM_SERIAL_NUMBER_L
                        false, // IMU_ENABLE
                        false, // IMU_ACCEL_OFFSET_X
                        false, // IMU_ACCEL_OFFSET_Y
                        false, // IMU_ACCEL_OFFSET_Z
                        false, // IMU_GYRO_OFFSET_X
                        false, // IMU_GYRO_OFFSET_Y
                        false, // IMU_GYRO_OFFSET_Z
                        false, // IMU_REGISTER_KEY
                        false, // IMU_REGISTER_VALUE
                        false, // MAG_REGISTER_KEY
                        false, // MAG_REGISTER_VALUE
                        false, // PROXIMITY_INTERVAL
                        false, // IMU_NEGATIVE_G_OFFSET_X
                        false, // IMU_NEGATIVE_G_OFFSET_Y
                        false, // IMU_NEGATIVE_G_OFFSET_Z
                        false, // IMU_POSITIVE_G_OFFSET_X
                        false, // IMU_POSITIVE_G_OFFSET_Y
                        false, // IMU_POSITIVE_G_OFFSET_Z
                        false, // UTC_OFFSET
                        false, // IMU_ZERO_G_OFFSET_X
                        false, // IMU_ZERO_G_OFFSET_Y
                        false, // IMU_ZERO_G_OFFSET_Z
                        false, // SENSOR_CONFIGURATION
                        true,  // SUBJECT_BODY_WEIGHT
                        false, // WEAR_LOCATION
                        false, // DAILY_STEP_TOTAL
                        true   // DAILY_CALORIE_TOTAL
                },
                /* test variable space */
                new bool[] {
                        false, // VAR_ACCEL_POWER,
                        false, // VAR_ACCEL_SELFTEST,
                        false, // VAR_WIRELESS_TEST_FREQUENCY,
                        false, // VAR_WIRELESS_TEST_MODE,
                        false, // VAR_WIRELESS_TEST_POWER,
                        false, // VAR_INDICATE,
                        false, // VAR_LUX_POWER
                        false, // SPARE9
                        false, // SPARE10
                        false, // VAR_RF_CLK
                        false, // VAR_TEST_OUTPUT_2
                        false, // SPARE11
                        false, // SPARE12
                        false, // SPARE13
                        false, // VAR_ACCEL_CLK
                        false, // VAR_CAPSENSE_MEASURE
                        false, // VAR_CAPSENSE_PERIOD
                        false, // VAR_CAPSENSE_CALIBRATE
                        false, // VAR_IMU_ACCEL_SELFTEST
                        false, // VAR_IMU_GYRO_SELFTEST
                        false // VAR_IMU_MAG_SELFTEST
                }
        };
    }
}
