/*
 * Names every number the monitor's USB protocol uses: memory-area selectors, three separate banks
 * of setting keys, log record type codes and the byte layout of the EEPROM and of each page's
 * metadata header. The class extends the wrapper's Interface and overrides its two table
 * properties, so the wrapper can turn a setting key into a text label and know whether its value
 * carries a fraction. The constructor then fills the inherited variables collection, pairing each
 * public setting name with its bank number and key. The three tables, the constants and the
 * registrations all agree by index and must be edited together.
 */
using WinUsbWrapper;

namespace Cletus
{
    /// <summary>
    /// Adds no state of its own; it only supplies constant tables and name registrations to the
    /// wrapper's Interface base class.
    /// </summary>
    public class Interface : WinUsbWrapper.Interface {
        /// <summary>
        /// A fixed count of 13; the EEPROM slot for the serial number further down is 16 bytes, so
        /// this length fits inside it with 3 bytes to spare.
        /// </summary>
        public const int    SERIAL_NUMBER_SIZE                  = 13;
        /// <summary>
        /// Declared as a float literal, so an integer divided by it uses floating-point division
        /// rather than truncating integer division.
        /// </summary>
        public const float  ACTIVITY_SCALE_FACTOR               = 341f;
        /// <summary>
        /// Has the same value, 2048, as DATA_BYTES_PER_PAGE, so one write of this size covers
        /// exactly one page of data bytes.
        /// </summary>
        public const int    MAX_WRITE_SIZE                      = 2048;
        public const int    DATA_BYTES_PER_PAGE                 = 2048;
        /// <summary>
        /// The page metadata header is 9 bytes: a 3-byte sequence number at offset 0, a 2-byte page
        /// length at offset 3 and a 4-byte total length at offset 5.
        /// </summary>
        public const int    METADATA_SIZE                       = 9;
        /// <summary>
        /// Each offset equals the previous offset plus the previous field's width (0+3=3, 3+2=5,
        /// 5+4=9 = METADATA_SIZE), so changing any width means shifting every later offset and the
        /// size.
        /// </summary>
        public const int    METADATA_SEQNUM_OFFSET              = 0;
        public const int    METADATA_PAGLEN_OFFSET              = 3;
        public const int    METADATA_TOTLEN_OFFSET              = 5;
        /// <summary>
        /// The widths are in bytes and have to stay consistent with the offsets above; a 3-byte
        /// sequence number can hold values up to 16,777,215.
        /// </summary>
        public const int    METADATA_SEQNUM_BYTES               = 3;
        public const int    METADATA_PAGLEN_BYTES               = 2;
        public const int    METADATA_TOTLEN_BYTES               = 4;

        /// <summary>
        /// Selectors for the device's separate memory areas, numbered 0 through 7 with no gaps;
        /// each constant is a plain int and carries no other information.
        /// </summary>
        public const int    LUN_FIRMWARE                        = 0;
        public const int    LUN_LOG                             = 1;
        public const int    LUN_EEPROM                          = 2;
        public const int    LUN_SRAM                            = 3;
        public const int    LUN_NAND_FLASH                      = 4;
        public const int    LUN_EPOCH_DATA                      = 5;
        /// <summary>
        /// The two append selectors, 6 and 7, follow straight after the readable areas and are
        /// separate from LUN_LOG at 1.
        /// </summary>
        public const int    LUN_FLOG_APPEND                     = 6;
        public const int    LUN_ELOG_APPEND                     = 7;

        /// <summary>
        /// First key bank, registered below as addressSpace 0; keys run from 0 to 60 with no gaps,
        /// and each key is also the index of its label and float flag in the first row of each
        /// table below.
        /// </summary>
        public const int    VAR_ACCEL_X                         = 0; 
        public const int    VAR_ACCEL_Y                         = 1; 
        public const int    VAR_ACCEL_Z                         = 2; 
        public const int    VAR_ACTUAL_START_TIME               = 3; 
        public const int    VAR_ACTUAL_STOP_TIME                = 4; 
        public const int    VAR_BAD_BLOCK_COUNT                 = 5; 
        public const int    VAR_BATTERY_STATE                   = 6; 
        public const int    VAR_BATTERY_VOLTAGE                 = 7; 
        public const int    VAR_BOARD_REVISION                  = 8; 
        public const int    VAR_CALIBRATION_TIME                = 9; 
        public const int    VAR_DEVICE_STATE                    = 10;
        public const int    VAR_EEPROM_SIZE                     = 11;
        public const int    VAR_ERROR_STATE                     = 12;
        public const int    VAR_FIRMWARE_VERSION                = 13;
        public const int    VAR_LOG_SIZE                        = 14;
        public const int    VAR_LUX                             = 15;
        public const int    VAR_MEMORY_SIZE                     = 16;
        public const int    VAR_REASON_FOR_HALT                 = 17;
        public const int    VAR_SRAM_SIZE                       = 18;
        public const int    VAR_TEMPERATURE                     = 19;
        public const int    VAR_RTC_EVENT_COUNT                 = 20;
        public const int    VAR_UNEXPECTED_RESETS               = 21;
        public const int    VAR_HARDFAULT_RESETS                = 22;
        public const int    VAR_WATCHDOG_RESETS                 = 23;
        public const int    VAR_ANTFS_REBOOTS                   = 24;
        public const int    VAR_ANTHR_REBOOTS                   = 25;
        public const int    VAR_ANT_POPULATED                   = 26;
        public const int    VAR_EPOCH_LOG_SIZE                  = 27;
        public const int    VAR_FEATURE_CAPABILITIES            = 28;
        public const int    VAR_LED_CAPABILITIES                = 29;
        public const int    VAR_LOG_NEXT_POINTER                = 30;
        public const int    VAR_LOG_MAX_ADDRESS                 = 31;
        /// <summary>
        /// Unnamed slots keep their key numbers so the named keys after them, ACCEL_SCALE at 55 and
        /// the last two at 59 and 60, stay in place; their labels read SPARE50 to SPARE72, not
        /// SPARE0 to SPARE22.
        /// </summary>
        public const int    VAR_SPARE0                          = 32;
        public const int    VAR_SPARE1                          = 33;
        public const int    VAR_SPARE2                          = 34;
        public const int    VAR_SPARE3                          = 35;
        public const int    VAR_SPARE4                          = 36;
        public const int    VAR_SPARE5                          = 37;
        public const int    VAR_SPARE6                          = 38;
        public const int    VAR_SPARE7                          = 39;
        public const int    VAR_SPARE8                          = 40;
        public const int    VAR_SPARE9                          = 41;
        public const int    VAR_SPARE10                         = 42;
        public const int    VAR_SPARE11                         = 43;
        public const int    VAR_SPARE12                         = 44;
        public const int    VAR_SPARE13                         = 45;
        public const int    VAR_SPARE14                         = 46;
        public const int    VAR_SPARE15                         = 47;
        public const int    VAR_SPARE16                         = 48;
        public const int    VAR_SPARE17                         = 49;
        public const int    VAR_SPARE18                         = 50;
        public const int    VAR_SPARE19                         = 51;
        public const int    VAR_SPARE20                         = 52;
        public const int    VAR_SPARE21                         = 53;
        public const int    VAR_SPARE22                         = 54;
        /// <summary>
        /// One of the few keys in this bank flagged as a float in the first row of
        /// PRIVATE_VAR_ISFLOAT.
        /// </summary>
        public const int    VAR_ACCEL_SCALE                     = 55;
        public const int    VAR_SPARE23                         = 56;
        public const int    VAR_SPARE24                         = 57;
        public const int    VAR_SPARE25                         = 58;
        public const int    VAR_SENSOR_CAPABILITIES             = 59;
        /// <summary>
        /// Highest key in the first bank, so the first label row and the first float row both have
        /// to hold 61 entries (0 to 60).
        /// </summary>
        public const int    VAR_BATTERY_LEVEL                   = 60;

        /// <summary>
        /// Second key bank, registered as addressSpace 1; its numbering starts again at 0, so
        /// VAR_ANT_ENABLE, VAR_ACCEL_X and VAR_ACCEL_POWER all equal 0, and a key means nothing
        /// without its bank.
        /// </summary>
        public const int    VAR_ANT_ENABLE                      = 0;
        public const int    VAR_ANT_SERIAL_NUMBER               = 1;
        public const int    VAR_FEATURE_ENABLE                  = 2;
        public const int    VAR_LED_ENABLE                      = 3;
        /// <summary>
        /// The nine offset keys, 4 to 9 and 15 to 17, are all flagged as whole numbers in the
        /// second row of PRIVATE_VAR_ISFLOAT.
        /// </summary>
        public const int    VAR_NEGATIVE_G_OFFSET_X             = 4; 
        public const int    VAR_NEGATIVE_G_OFFSET_Y             = 5; 
        public const int    VAR_NEGATIVE_G_OFFSET_Z             = 6; 
        public const int    VAR_POSITIVE_G_OFFSET_X             = 7; 
        public const int    VAR_POSITIVE_G_OFFSET_Y             = 8; 
        public const int    VAR_POSITIVE_G_OFFSET_Z             = 9;
        public const int    VAR_SAMPLE_RATE                     = 10;
        public const int    VAR_SERIAL_NUMBER_ENABLE            = 11;
        public const int    VAR_TARGET_START_TIME               = 12;
        public const int    VAR_TARGET_STOP_TIME                = 13;
        public const int    VAR_TIME_OF_DAY                     = 14;
        public const int    VAR_ZERO_G_OFFSET_X                 = 15;
        public const int    VAR_ZERO_G_OFFSET_Y                 = 16;
        public const int    VAR_ZERO_G_OFFSET_Z                 = 17;
        public const int    VAR_ANTFS_PIN                       = 18;
        public const int    VAR_ANTHRM_ID                       = 19;
        /// <summary>
        /// Spare slots 20 to 39 in this bank carry labels SPARE76 to SPARE95, again numbered apart
        /// from the constant names.
        /// </summary>
        public const int    VAR_SPARE26                         = 20;
        public const int    VAR_SPARE27                         = 21;
        public const int    VAR_SPARE28                         = 22;
        public const int    VAR_SPARE29                         = 23;
        public const int    VAR_SPARE30                         = 24;
        public const int    VAR_SPARE31                         = 25;
        public const int    VAR_SPARE32                         = 26;
        public const int    VAR_SPARE33                         = 27;
        public const int    VAR_SPARE34                         = 28;
        public const int    VAR_SPARE35                         = 29;
        public const int    VAR_SPARE36                         = 30;
        public const int    VAR_SPARE37                         = 31;
        public const int    VAR_SPARE38                         = 32;
        public const int    VAR_SPARE39                         = 33;
        public const int    VAR_SPARE40                         = 34;
        public const int    VAR_SPARE41                         = 35;
        public const int    VAR_SPARE42                         = 36;
        public const int    VAR_SPARE43                         = 37;
        public const int    VAR_SPARE44                         = 38;
        public const int    VAR_SPARE45                         = 39;
        /// <summary>
        /// Sits at 40 between two runs of spares, so inserting or removing a spare would move this
        /// key and its label and float entries out of line.
        /// </summary>
        public const int    VAR_UTC_OFFSET                      = 40;
        public const int    VAR_SPARE46                         = 41;
        public const int    VAR_SPARE47                         = 42;
        public const int    VAR_SPARE48                         = 43;
        public const int    VAR_SPARE49                         = 44;
        /// <summary>
        /// The only key in the second bank flagged as a float; WEAR_LOCATION at 46 is the last key,
        /// so the second rows of both tables need 47 entries.
        /// </summary>
        public const int    VAR_SUBJECT_BODY_WEIGHT             = 45; 
        public const int    VAR_WEAR_LOCATION                   = 46; 

        /// <summary>
        /// Third key bank, registered as addressSpace 2, again numbered from 0; keys 0 to 13 are
        /// all named, and every one is flagged as a whole number.
        /// </summary>
        public const int    VAR_ACCEL_POWER                     = 0; 
        public const int    VAR_ACCEL_SELFTEST                  = 1; 
        public const int    VAR_ANT_TEST_FREQUENCY              = 2; 
        public const int    VAR_ANT_TEST_MODE                   = 3; 
        public const int    VAR_ANT_TEST_POWER                  = 4; 
        public const int    VAR_INDICATE                        = 5; 
        public const int    VAR_LUX_POWER                       = 6; 
        /// <summary>
        /// Unlike the spares in the other banks, this reserved slot is registered by name in the
        /// constructor.
        /// </summary>
        public const int    VAR_RESERVED1                       = 7; 
        public const int    VAR_TEMPERATURE_POWER               = 8; 
        public const int    VAR_TEST_OUTPUT_1                   = 9; 
        public const int    VAR_TEST_OUTPUT_2                   = 10;
        public const int    VAR_ANT_FS_BEACON_PERIOD            = 11;
        public const int    VAR_ANT_FS_SESSION_TIMEOUT          = 12;
        public const int    VAR_ANT_FS_LED_OVERRIDE             = 13;

        /// <summary>
        /// Record type codes stored as bytes, running from 0 to 26 with no gaps; each code is a
        /// separate type, so the order is fixed once records exist.
        /// </summary>
        public const byte   LOG_ACTIVITY                = 0;
        public const byte   LOG_ANT_PLUS                = 1;
        public const byte   LOG_BATTERY                 = 2;
        public const byte   LOG_EVENT                   = 3;
        public const byte   LOG_HEART_RATE_BPM          = 4;
        public const byte   LOG_LUX                     = 5;
        public const byte   LOG_METADATA                = 6;
        public const byte   LOG_TAG                     = 7;
        public const byte   LOG_TEMPERATURE             = 8;
        public const byte   LOG_EPOCH                   = 9;
        public const byte   LOG_DAILY_SUMMARY           = 10;
        public const byte   LOG_HEART_RATE_ANT          = 11;
        public const byte   LOG_EPOCH2                  = 12;
        public const byte   LOG_CAPSENSE                = 13;
        public const byte   LOG_HEART_RATE_BLE          = 14;
        public const byte   LOG_EPOCH3                  = 15;
        public const byte   LOG_EPOCH4                  = 16;
        public const byte   LOG_IMU_9DOF                = 17;
        public const byte   LOG_MAGNETOMETER            = 18;
        public const byte   LOG_FIFO_ERROR              = 19;
        public const byte   LOG_FIFO_DUMP               = 20;
        public const byte   LOG_PARAMETERS              = 21;
        public const byte   LOG_IMU_ACCELEROMETER       = 22;
        public const byte   LOG_DEBUG                   = 23;
        public const byte   LOG_SENSOR_SCHEMA           = 24;
        public const byte   LOG_SENSOR_DATA             = 25;
        public const byte   LOG_ACTIVITY2               = 26;
        /// <summary>
        /// One more than the highest code, LOG_ACTIVITY2 = 26, and an int rather than a byte; a
        /// table with one slot per log type needs 27 entries, indexed 0 to 26.
        /// </summary>
        public const int    MAX_LOG_TYPE                = 27;

        /// <summary>
        /// Event codes numbered from 0, kept apart from the record type codes above, so
        /// LOG_EVENT_RTCWATCHDOG and LOG_ACTIVITY both equal 0.
        /// </summary>
        public const int    LOG_EVENT_RTCWATCHDOG       = 0;
        public const int    LOG_EVENT_UNEXPECTEDRESET   = 1;

        /// <summary>
        /// The EEPROM areas lie end to end with no gaps or overlaps: each address equals the
        /// previous address plus the previous size, and the whole map covers bytes 0 to 2047.
        /// </summary>
        public const int    EEPROM_SERIAL_NUMBER_ADDRESS        = 0;
        public const int    EEPROM_SERIAL_NUMBER_SIZE           = 16;
        /// <summary>
        /// 0 + 16 = 16, so the firmware version starts right after the 16-byte serial number slot.
        /// </summary>
        public const int    EEPROM_FIRMWARE_VERSION_ADDRESS     = 16;
        public const int    EEPROM_FIRMWARE_VERSION_SIZE        = 16;
        /// <summary>
        /// 16 + 16 = 32; the calibration area is 64 bytes long and ends just before the
        /// initialization area at 96.
        /// </summary>
        public const int    EEPROM_CALIBRATION_AREA_ADDRESS     = 32;
        public const int    EEPROM_CALIBRATION_AREA_SIZE        = 64;
        /// <summary>
        /// 32 + 64 = 96; the initialization and recovery areas are each 64 bytes, which puts
        /// recovery at 96 + 64 = 160.
        /// </summary>
        public const int    EEPROM_INITIALIZATION_AREA_ADDRESS  = 96;
        public const int    EEPROM_INITIALIZATION_AREA_SIZE     = 64;
        public const int    EEPROM_RECOVERY_AREA_ADDRESS        = 160;
        public const int    EEPROM_RECOVERY_AREA_SIZE           = 64;
        /// <summary>
        /// 160 + 64 = 224; this 16-byte slot is followed by the reset area at 224 + 16 = 240.
        /// </summary>
        public const int    EEPROM_ANT_SERIAL_NUMBER_ADDRESS    = 224;
        public const int    EEPROM_ANT_SERIAL_NUMBER_SIZE       = 16;
        public const int    EEPROM_RESET_AREA_ADDRESS           = 240;
        public const int    EEPROM_RESET_AREA_SIZE              = 16;
        /// <summary>
        /// 240 + 16 = 256; this 120-byte table is the only area whose size is not a power of two,
        /// so the block after it starts at the odd-looking 376.
        /// </summary>
        public const int    EEPROM_DAILY_SUMMARY_PTABLE_ADDRESS = 256;
        public const int    EEPROM_DAILY_SUMMARY_PTABLE_SIZE    = 120;
        /// <summary>
        /// 256 + 120 = 376, and 376 + 648 = 1024, so this block exactly fills the gap up to the
        /// diagnostic area.
        /// </summary>
        public const int    EEPROM_RESERVED_ADDRESS             = 376;
        public const int    EEPROM_RESERVED_SIZE                = 648;
        /// <summary>
        /// The diagnostic area covers the second kilobyte, 1024 + 1024 = 2048, which is where the
        /// mapped EEPROM ends.
        /// </summary>
        public const int    EEPROM_DIAGNOSTIC_AREA_ADDRESS      = 1024;
        public const int    EEPROM_DIAGNOSTIC_AREA_SIZE         = 1024;

        
        /// <summary>
        /// One row per bank in bank order (0, 1, 2), with each label at the index of its key; the
        /// rows hold 61, 47 and 14 entries, matching the key ranges above, and named labels equal
        /// the names registered in the constructor.
        /// </summary>
        public static readonly string[][] PRIVATE_VAR_LABELS = {new string[] {"ACCEL_X","ACCEL_Y","ACCEL_Z","ACTUAL_START_TIME","ACTUAL_STOP_TIME","BAD_BLOCK_COUNT","BATTERY_STATE","BATTERY_VOLTAGE","BOARD_REVISION","CALIBRATION_TIME","DEVICE_STATE","EEPROM_SIZE","ERROR_STATE","FIRMWARE_VERSION","LOG_SIZE","LUX","MEMORY_SIZE","REASON_FOR_HALT","SRAM_SIZE","TEMPERATURE","RTC_EVENT_COUNT","UNEXPECTED_RESETS","HARDFAULT_RESETS","WATCHDOG_RESETS","ANTFS_REBOOTS","ANTHR_REBOOTS","ANT_POPULATED","EPOCH_LOG_SIZE","FEATURE_CAPABILITIES","LED_CAPABILITIES","LOG_NEXT_POINTER","LOG_MAX_ADDRESS","SPARE50","SPARE51","SPARE52","SPARE53","SPARE54","SPARE55","SPARE56","SPARE57","SPARE58","SPARE59","SPARE60","SPARE61","SPARE62","SPARE63","SPARE64","SPARE65","SPARE66","SPARE67","SPARE68","SPARE69","SPARE70","SPARE71","SPARE72","ACCEL_SCALE","SPARE73","SPARE74","SPARE75","SENSOR_CAPABILITIES","BATTERY_LEVEL"}
                                                , new string[] {"ANT_ENABLE","ANT_SERIAL_NUMBER","FEATURE_ENABLE","LED_ENABLE","NEGATIVE_G_OFFSET_X","NEGATIVE_G_OFFSET_Y","NEGATIVE_G_OFFSET_Z","POSITIVE_G_OFFSET_X","POSITIVE_G_OFFSET_Y","POSITIVE_G_OFFSET_Z","SAMPLE_RATE","SERIAL_NUMBER_ENABLE","TARGET_START_TIME","TARGET_STOP_TIME","TIME_OF_DAY","ZERO_G_OFFSET_X","ZERO_G_OFFSET_Y","ZERO_G_OFFSET_Z","ANTFS_PIN","ANTHRM_ID","SPARE76","SPARE77","SPARE78","SPARE79","SPARE80","SPARE81","SPARE82","SPARE83","SPARE84","SPARE85","SPARE86","SPARE87","SPARE88","SPARE89","SPARE90","SPARE91","SPARE92","SPARE93","SPARE94","SPARE95","UTC_OFFSET","SPARE96","SPARE97","SPARE98","SPARE99","SUBJECT_BODY_WEIGHT","WEAR_LOCATION"}
                                                , new string[] {"ACCEL_POWER","ACCEL_SELFTEST","ANT_TEST_FREQUENCY","ANT_TEST_MODE","ANT_TEST_POWER","INDICATE","LUX_POWER","RESERVED1","TEMPERATURE_POWER","TEST_OUTPUT_1","TEST_OUTPUT_2","ANT_FS_BEACON_PERIOD","ANT_FS_SESSION_TIMEOUT","ANT_FS_LED_OVERRIDE"}                                                  
                                                  };
        /// <summary>
        /// Returns the shared static array itself rather than a copy, so every Interface instance
        /// sees the same rows; readonly fixes only the outer reference, not the entries.
        /// </summary>
        public override string[][] VAR_LABELS {
            get { return PRIVATE_VAR_LABELS; }
        }

        /// <summary>
        /// Same shape as PRIVATE_VAR_LABELS and indexed the same way, row by bank and column by
        /// key: in the first row ACCEL_X, ACCEL_Y, ACCEL_Z (0 to 2), BATTERY_VOLTAGE (7), LUX (15),
        /// TEMPERATURE (19) and ACCEL_SCALE (55) are true, and in the second row only
        /// SUBJECT_BODY_WEIGHT (45).
        /// </summary>
        public static readonly bool[][] PRIVATE_VAR_ISFLOAT = { new bool[] {true,true,true,false,false,false,false,true,false,false,false,false,false,false,false,true,false,false,false,true,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,true,false,false,false,false,false}
                                                 , new bool[] {false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,true,false}
                                                 , new bool[] {false,false,false,false,false,false,false,false,false,false,false,false,false,false}
                                               };
        /// <summary>
        /// Like VAR_LABELS, returns the shared static table, so the float flags are the same for
        /// every instance.
        /// </summary>
        public override bool[][] VAR_ISFLOAT {
            get { return PRIVATE_VAR_ISFLOAT; }
        }

        /// <summary>
        /// Runs the base constructor first, so the inherited variables collection already exists
        /// before any names are added to it.
        /// </summary>
        public Interface() : base() {
            // Each entry links a public name to a (bank, key) pair; the names are the labels at
            // the same position in PRIVATE_VAR_LABELS, so a name and its label always point to the
            // same setting.
            variables.Add("ACCEL_X",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_X }                    );
            variables.Add("ACCEL_Y",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_Y }                    );
            variables.Add("ACCEL_Z",                    new VariableId { addressSpace = 0, key = VAR_ACCEL_Z }                    );
            variables.Add("ACTUAL_START_TIME",          new VariableId { addressSpace = 0, key = VAR_ACTUAL_START_TIME }          );
            variables.Add("ACTUAL_STOP_TIME",           new VariableId { addressSpace = 0, key = VAR_ACTUAL_STOP_TIME }           );
            variables.Add("BAD_BLOCK_COUNT",            new VariableId { addressSpace = 0, key = VAR_BAD_BLOCK_COUNT }            );
            variables.Add("BATTERY_STATE",              new VariableId { addressSpace = 0, key = VAR_BATTERY_STATE }              );
            variables.Add("BATTERY_VOLTAGE",            new VariableId { addressSpace = 0, key = VAR_BATTERY_VOLTAGE }            );
            variables.Add("BOARD_REVISION",             new VariableId { addressSpace = 0, key = VAR_BOARD_REVISION }             );
            variables.Add("CALIBRATION_TIME",           new VariableId { addressSpace = 0, key = VAR_CALIBRATION_TIME }           );
            variables.Add("DEVICE_STATE",               new VariableId { addressSpace = 0, key = VAR_DEVICE_STATE }               );
            variables.Add("EEPROM_SIZE",                new VariableId { addressSpace = 0, key = VAR_EEPROM_SIZE }                );
            variables.Add("ERROR_STATE",                new VariableId { addressSpace = 0, key = VAR_ERROR_STATE }                );
            variables.Add("FIRMWARE_VERSION",           new VariableId { addressSpace = 0, key = VAR_FIRMWARE_VERSION }           );
            variables.Add("LOG_SIZE",                   new VariableId { addressSpace = 0, key = VAR_LOG_SIZE }                   );
            variables.Add("LUX",                        new VariableId { addressSpace = 0, key = VAR_LUX }                        );
            variables.Add("MEMORY_SIZE",                new VariableId { addressSpace = 0, key = VAR_MEMORY_SIZE }                );
            variables.Add("REASON_FOR_HALT",            new VariableId { addressSpace = 0, key = VAR_REASON_FOR_HALT }            );
            variables.Add("SRAM_SIZE",                  new VariableId { addressSpace = 0, key = VAR_SRAM_SIZE }                  );
            variables.Add("TEMPERATURE",                new VariableId { addressSpace = 0, key = VAR_TEMPERATURE }                );
            variables.Add("RTC_EVENT_COUNT",            new VariableId { addressSpace = 0, key = VAR_RTC_EVENT_COUNT }            );
            variables.Add("UNEXPECTED_RESETS",          new VariableId { addressSpace = 0, key = VAR_UNEXPECTED_RESETS }          );
            variables.Add("HARDFAULT_RESETS",           new VariableId { addressSpace = 0, key = VAR_HARDFAULT_RESETS }           );
            variables.Add("WATCHDOG_RESETS",            new VariableId { addressSpace = 0, key = VAR_WATCHDOG_RESETS }            );
            variables.Add("ANTFS_REBOOTS",              new VariableId { addressSpace = 0, key = VAR_ANTFS_REBOOTS }              );
            variables.Add("ANTHR_REBOOTS",              new VariableId { addressSpace = 0, key = VAR_ANTHR_REBOOTS }              );
            variables.Add("ANT_POPULATED",              new VariableId { addressSpace = 0, key = VAR_ANT_POPULATED }              );
            variables.Add("EPOCH_LOG_SIZE",             new VariableId { addressSpace = 0, key = VAR_EPOCH_LOG_SIZE }             );
            variables.Add("FEATURE_CAPABILITIES",       new VariableId { addressSpace = 0, key = VAR_FEATURE_CAPABILITIES }       );
            variables.Add("LED_CAPABILITIES",           new VariableId { addressSpace = 0, key = VAR_LED_CAPABILITIES }           );
            variables.Add("LOG_NEXT_POINTER",           new VariableId { addressSpace = 0, key = VAR_LOG_NEXT_POINTER }           );
            variables.Add("LOG_MAX_ADDRESS",            new VariableId { addressSpace = 0, key = VAR_LOG_MAX_ADDRESS }            );
            // Spare slots get no entry here, so only named settings can be reached by name,
            // although the spares still have labels and float flags.
            variables.Add("ACCEL_SCALE",                new VariableId { addressSpace = 0, key = VAR_ACCEL_SCALE }                );
            variables.Add("SENSOR_CAPABILITIES",        new VariableId { addressSpace = 0, key = VAR_SENSOR_CAPABILITIES }        );
            variables.Add("BATTERY_LEVEL",              new VariableId { addressSpace = 0, key = VAR_BATTERY_LEVEL }              );

            // From here on the bank switches to 1; a key copied into the wrong block would point
            // at a different setting with the same number, since the banks reuse the same key
            // values.
            variables.Add("ANT_ENABLE",                 new VariableId { addressSpace = 1, key = VAR_ANT_ENABLE }                 );
            variables.Add("ANT_SERIAL_NUMBER",          new VariableId { addressSpace = 1, key = VAR_ANT_SERIAL_NUMBER }          );
            variables.Add("FEATURE_ENABLE",             new VariableId { addressSpace = 1, key = VAR_FEATURE_ENABLE }             );
            variables.Add("LED_ENABLE",                 new VariableId { addressSpace = 1, key = VAR_LED_ENABLE }                 );
            variables.Add("NEGATIVE_G_OFFSET_X",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_X }        );
            variables.Add("NEGATIVE_G_OFFSET_Y",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_Y }        );
            variables.Add("NEGATIVE_G_OFFSET_Z",        new VariableId { addressSpace = 1, key = VAR_NEGATIVE_G_OFFSET_Z }        );
            variables.Add("POSITIVE_G_OFFSET_X",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_X }        );
            variables.Add("POSITIVE_G_OFFSET_Y",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_Y }        );
            variables.Add("POSITIVE_G_OFFSET_Z",        new VariableId { addressSpace = 1, key = VAR_POSITIVE_G_OFFSET_Z }        );
            variables.Add("SAMPLE_RATE",                new VariableId { addressSpace = 1, key = VAR_SAMPLE_RATE }                );
            variables.Add("SERIAL_NUMBER_ENABLE",       new VariableId { addressSpace = 1, key = VAR_SERIAL_NUMBER_ENABLE }       );
            variables.Add("TARGET_START_TIME",          new VariableId { addressSpace = 1, key = VAR_TARGET_START_TIME }          );
            variables.Add("TARGET_STOP_TIME",           new VariableId { addressSpace = 1, key = VAR_TARGET_STOP_TIME }           );
            variables.Add("TIME_OF_DAY",                new VariableId { addressSpace = 1, key = VAR_TIME_OF_DAY }                );
            variables.Add("ZERO_G_OFFSET_X",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_X }            );
            variables.Add("ZERO_G_OFFSET_Y",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_Y }            );
            variables.Add("ZERO_G_OFFSET_Z",            new VariableId { addressSpace = 1, key = VAR_ZERO_G_OFFSET_Z }            );
            variables.Add("ANTFS_PIN",                  new VariableId { addressSpace = 1, key = VAR_ANTFS_PIN }                  );
            variables.Add("ANTHRM_ID",                  new VariableId { addressSpace = 1, key = VAR_ANTHRM_ID }                  );
            // Registered right after ANTHRM_ID even though its key, 40, comes after a run of
            // spares; the key, not the order of these calls, decides where it points.
            variables.Add("UTC_OFFSET",                 new VariableId { addressSpace = 1, key = VAR_UTC_OFFSET }                 );
            variables.Add("SUBJECT_BODY_WEIGHT",        new VariableId { addressSpace = 1, key = VAR_SUBJECT_BODY_WEIGHT }        );
            variables.Add("WEAR_LOCATION",              new VariableId { addressSpace = 1, key = VAR_WEAR_LOCATION }              );

            // Bank 2 entries; all fourteen keys from 0 to 13 are registered, so every label in the
            // third row has a matching name.
            variables.Add("ACCEL_POWER",                new VariableId { addressSpace = 2, key = VAR_ACCEL_POWER }                );
            variables.Add("ACCEL_SELFTEST",             new VariableId { addressSpace = 2, key = VAR_ACCEL_SELFTEST }             );
            variables.Add("ANT_TEST_FREQUENCY",         new VariableId { addressSpace = 2, key = VAR_ANT_TEST_FREQUENCY }         );
            variables.Add("ANT_TEST_MODE",              new VariableId { addressSpace = 2, key = VAR_ANT_TEST_MODE }              );
            variables.Add("ANT_TEST_POWER",             new VariableId { addressSpace = 2, key = VAR_ANT_TEST_POWER }             );
            variables.Add("INDICATE",                   new VariableId { addressSpace = 2, key = VAR_INDICATE }                   );
            variables.Add("LUX_POWER",                  new VariableId { addressSpace = 2, key = VAR_LUX_POWER }                  );
            // Registered with the same pattern as the named settings, so this reserved slot can be
            // read or written by name like any other.
            variables.Add("RESERVED1",                  new VariableId { addressSpace = 2, key = VAR_RESERVED1 }                  );
            variables.Add("TEMPERATURE_POWER",          new VariableId { addressSpace = 2, key = VAR_TEMPERATURE_POWER }          );
            variables.Add("TEST_OUTPUT_1",              new VariableId { addressSpace = 2, key = VAR_TEST_OUTPUT_1 }              );
            variables.Add("TEST_OUTPUT_2",              new VariableId { addressSpace = 2, key = VAR_TEST_OUTPUT_2 }              );
            variables.Add("ANT_FS_BEACON_PERIOD",       new VariableId { addressSpace = 2, key = VAR_ANT_FS_BEACON_PERIOD }       );
            variables.Add("ANT_FS_SESSION_TIMEOUT",     new VariableId { addressSpace = 2, key = VAR_ANT_FS_SESSION_TIMEOUT }     );
            // Last registration; a new setting needs its constant, its label and its float flag at
            // the same index, and an entry here, for its name to be usable.
            variables.Add("ANT_FS_LED_OVERRIDE",        new VariableId { addressSpace = 2, key = VAR_ANT_FS_LED_OVERRIDE }        );
        }
    }
}
