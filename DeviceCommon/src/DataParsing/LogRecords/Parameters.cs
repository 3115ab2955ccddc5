/*
 * Turns a parameter payload into a dictionary keyed by (address space, key) pairs with 32-bit
 * values. The static Parse walks the bytes in 8-byte steps and lazily yields one Parameter per
 * step. The constructor drains that sequence and stores each value under a Tuple built from its
 * two 16-bit parts. The nested Key class supplies named pairs for reading entries back: it derives
 * from the same Tuple type, so a Key constant equals and hashes like the stored tuple with the
 * same two numbers and finds it in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceCommon.DataParsing.LogRecords
{
	public class Parameters : Dictionary<Tuple<UInt16, UInt16>, UInt32>
	{
		/// <summary>
		/// A named (address space, key) pair. Because it is a Tuple&lt;UInt16, UInt16&gt;, tuple
		/// equality compares the two components. So Key.SAMPLE_RATE, that is (1, 0x0A), matches an
		/// entry the constructor stored as Tuple.Create(1, 10). A lookup with it through the
		/// indexer throws KeyNotFoundException when the payload lacked that entry, while
		/// TryGetValue returns false.
		/// </summary>
		public class Key : Tuple<UInt16, UInt16>
		{
			/// <summary>
			/// Takes the address space first and the key number second, the same order Parse reads
			/// them from each entry.
			/// </summary>
			public Key(UInt16 addressSpace, UInt16 key) : base(addressSpace, key) { }		

			/// <summary>
			/// Address space 0: key numbers run from 0x00 to 0x3B with no gaps, and the SPARE
			/// constants hold their places in the sequence.
			/// </summary>
			public static readonly Key ACCEL_X = new Key(0x0000, 0x0000);
			public static readonly Key ACCEL_Y = new Key(0x0000, 0x0001);
			public static readonly Key ACCEL_Z = new Key(0x0000, 0x0002);
			public static readonly Key ACTUAL_START_TIME = new Key(0x0000, 0x0003);
			public static readonly Key ACTUAL_STOP_TIME = new Key(0x0000, 0x0004);
			public static readonly Key SPARE0 = new Key(0x0000, 0x0005);
			public static readonly Key BATTERY_STATE = new Key(0x0000, 0x0006);
			public static readonly Key BATTERY_VOLTAGE = new Key(0x0000, 0x0007);
			public static readonly Key BOARD_REVISION = new Key(0x0000, 0x0008);
			public static readonly Key CALIBRATION_TIME = new Key(0x0000, 0x0009);
			public static readonly Key DEVICE_STATE = new Key(0x0000, 0x000A);
			public static readonly Key SPARE1 = new Key(0x0000, 0x000B);
			public static readonly Key ERROR_STATE = new Key(0x0000, 0x000C);
			public static readonly Key FIRMWARE_VERSION = new Key(0x0000, 0x000D);
			public static readonly Key LOG_SIZE = new Key(0x0000, 0x000E);
			public static readonly Key LUX = new Key(0x0000, 0x000F);
			public static readonly Key MEMORY_SIZE = new Key(0x0000, 0x0010);
			public static readonly Key REASON_FOR_HALT = new Key(0x0000, 0x0011);
			public static readonly Key SRAM_SIZE = new Key(0x0000, 0x0012);
			public static readonly Key SPARE2 = new Key(0x0000, 0x0013);
			public static readonly Key RTC_EVENT_COUNT = new Key(0x0000, 0x0014);
			public static readonly Key UNEXPECTED_RESETS = new Key(0x0000, 0x0015);
			public static readonly Key HARDFAULT_RESETS = new Key(0x0000, 0x0016);
			public static readonly Key WATCHDOG_RESETS = new Key(0x0000, 0x0017);
			public static readonly Key SPARE3 = new Key(0x0000, 0x0018);
			public static readonly Key SPARE4 = new Key(0x0000, 0x0019);
			public static readonly Key WIRELESS_POPULATED = new Key(0x0000, 0x001A);
			public static readonly Key EPOCH_LOG_SIZE = new Key(0x0000, 0x001B);
			public static readonly Key FEATURE_CAPABILITIES = new Key(0x0000, 0x001C);
			public static readonly Key DISPLAY_CAPABILITIES = new Key(0x0000, 0x001D);
			public static readonly Key SPARE5 = new Key(0x0000, 0x001E);
			public static readonly Key LOG_MAX_ADDRESS = new Key(0x0000, 0x001F);
			public static readonly Key WIRELESS_FIRMWARE_VERSION = new Key(0x0000, 0x0020);
			public static readonly Key MEDIA_BLOCK_SIZE = new Key(0x0000, 0x0021);
			public static readonly Key MEDIA_BLOCK_COUNT = new Key(0x0000, 0x0022);
			public static readonly Key LOG_BLOCK_COUNT = new Key(0x0000, 0x0023);
			public static readonly Key EPOCH_LOG_BLOCK_COUNT = new Key(0x0000, 0x0024);
			public static readonly Key WIRELESS_STATE = new Key(0x0000, 0x0025);
			public static readonly Key WIRELESS_WATCHDOG_RESETS = new Key(0x0000, 0x0026);
			public static readonly Key CAPSENSE_STATE = new Key(0x0000, 0x0027);
			public static readonly Key IMU_ACCEL_X = new Key(0x0000, 0x0028);
			public static readonly Key IMU_ACCEL_Y = new Key(0x0000, 0x0029);
			public static readonly Key IMU_ACCEL_Z = new Key(0x0000, 0x002A);
			public static readonly Key IMU_GYRO_X = new Key(0x0000, 0x002B);
			public static readonly Key IMU_GYRO_Y = new Key(0x0000, 0x002C);
			public static readonly Key IMU_GYRO_Z = new Key(0x0000, 0x002D);
			public static readonly Key IMU_MAG_X = new Key(0x0000, 0x002E);
			public static readonly Key IMU_MAG_Y = new Key(0x0000, 0x002F);
			public static readonly Key IMU_MAG_Z = new Key(0x0000, 0x0030);
			public static readonly Key IMU_ACCEL_SCALE = new Key(0x0000, 0x0031);
			public static readonly Key IMU_GYRO_SCALE = new Key(0x0000, 0x0032);
			public static readonly Key IMU_MAG_SCALE = new Key(0x0000, 0x0033);
			public static readonly Key EPOCH_LOG_RECORD_SIZE = new Key(0x0000, 0x0034);
			public static readonly Key SPARE6 = new Key(0x0000, 0x0035);
			public static readonly Key SPARE7 = new Key(0x0000, 0x0036);
			public static readonly Key ACCEL_SCALE = new Key(0x0000, 0x0037);
			public static readonly Key CAPSENSE_SIG = new Key(0x0000, 0x0038);
			public static readonly Key IMU_TEMP_SCALE = new Key(0x0000, 0x0039);
			public static readonly Key IMU_TEMP_OFFSET = new Key(0x0000, 0x003A);
			public static readonly Key SENSOR_CAPABILITIES = new Key(0x0000, 0x003b);
			/// <summary>
			/// Address space 1 restarts key numbering at 0 and runs without gaps to 0x2E. Only the
			/// pair as a whole is unique, so (1, 0) and (0, 0) are different entries.
			/// </summary>
			public static readonly Key WIRELESS_MODE = new Key(0x0001, 0x0000);
			public static readonly Key WIRELESS_SERIAL_NUMBER = new Key(0x0001, 0x0001);
			public static readonly Key FEATURE_ENABLE = new Key(0x0001, 0x0002);
			public static readonly Key DISPLAY_CONFIGURATION = new Key(0x0001, 0x0003);
			public static readonly Key NEGATIVE_G_OFFSET_X = new Key(0x0001, 0x0004);
			public static readonly Key NEGATIVE_G_OFFSET_Y = new Key(0x0001, 0x0005);
			public static readonly Key NEGATIVE_G_OFFSET_Z = new Key(0x0001, 0x0006);
			public static readonly Key POSITIVE_G_OFFSET_X = new Key(0x0001, 0x0007);
			public static readonly Key POSITIVE_G_OFFSET_Y = new Key(0x0001, 0x0008);
			public static readonly Key POSITIVE_G_OFFSET_Z = new Key(0x0001, 0x0009);
			public static readonly Key SAMPLE_RATE = new Key(0x0001, 0x000A);
			public static readonly Key SERIAL_NUMBER_ENABLE = new Key(0x0001, 0x000B);
			public static readonly Key TARGET_START_TIME = new Key(0x0001, 0x000C);
			public static readonly Key TARGET_STOP_TIME = new Key(0x0001, 0x000D);
			public static readonly Key TIME_OF_DAY = new Key(0x0001, 0x000E);
			public static readonly Key ZERO_G_OFFSET_X = new Key(0x0001, 0x000F);
			public static readonly Key ZERO_G_OFFSET_Y = new Key(0x0001, 0x0010);
			public static readonly Key ZERO_G_OFFSET_Z = new Key(0x0001, 0x0011);
			public static readonly Key SPARE8 = new Key(0x0001, 0x0012);
			public static readonly Key INDICATE_COLOR = new Key(0x0001, 0x0013);
			public static readonly Key HRM_SERIAL_NUMBER_H = new Key(0x0001, 0x0014);
			public static readonly Key HRM_SERIAL_NUMBER_L = new Key(0x0001, 0x0015);
			public static readonly Key IMU_ENABLE = new Key(0x0001, 0x0016);
			public static readonly Key IMU_ACCEL_OFFSET_X = new Key(0x0001, 0x0017);
			public static readonly Key IMU_ACCEL_OFFSET_Y = new Key(0x0001, 0x0018);
			public static readonly Key IMU_ACCEL_OFFSET_Z = new Key(0x0001, 0x0019);
			public static readonly Key IMU_GYRO_OFFSET_X = new Key(0x0001, 0x001A);
			public static readonly Key IMU_GYRO_OFFSET_Y = new Key(0x0001, 0x001B);
			public static readonly Key IMU_GYRO_OFFSET_Z = new Key(0x0001, 0x001C);
			public static readonly Key IMU_REGISTER_KEY = new Key(0x0001, 0x001D);
			public static readonly Key IMU_REGISTER_VALUE = new Key(0x0001, 0x001E);
			public static readonly Key MAG_REGISTER_KEY = new Key(0x0001, 0x001F);
			public static readonly Key MAG_REGISTER_VALUE = new Key(0x0001, 0x0020);
			public static readonly Key PROXIMITY_INTERVAL = new Key(0x0001, 0x0021);
			public static readonly Key IMU_NEGATIVE_G_OFFSET_X = new Key(0x0001, 0x0022);
			public static readonly Key IMU_NEGATIVE_G_OFFSET_Y = new Key(0x0001, 0x0023);
			public static readonly Key IMU_NEGATIVE_G_OFFSET_Z = new Key(0x0001, 0x0024);
			public static readonly Key IMU_POSITIVE_G_OFFSET_X = new Key(0x0001, 0x0025);
			public static readonly Key IMU_POSITIVE_G_OFFSET_Y = new Key(0x0001, 0x0026);
			public static readonly Key IMU_POSITIVE_G_OFFSET_Z = new Key(0x0001, 0x0027);
			public static readonly Key UTC_OFFSET = new Key(0x0001, 0x0028);
			public static readonly Key IMU_ZERO_G_OFFSET_X = new Key(0x0001, 0x0029);
			public static readonly Key IMU_ZERO_G_OFFSET_Y = new Key(0x0001, 0x002A);
			public static readonly Key IMU_ZERO_G_OFFSET_Z = new Key(0x0001, 0x002B);
			public static readonly Key SENSOR_CONFIGURATION = new Key(0x0001, 0x002c);
			public static readonly Key SUBJECT_BODY_WEIGHT = new Key(0x0001, 0x002d);
			public static readonly Key WEAR_LOCATION = new Key(0x0001, 0x002e);
			/// <summary>
			/// Address space 2 again starts at 0 and runs to 0x14 without gaps.
			/// </summary>
			public static readonly Key ACCEL_POWER = new Key(0x0002, 0x0000);
			public static readonly Key ACCEL_SELFTEST = new Key(0x0002, 0x0001);
			public static readonly Key WIRELESS_TEST_FREQUENCY = new Key(0x0002, 0x0002);
			public static readonly Key WIRELESS_TEST_MODE = new Key(0x0002, 0x0003);
			public static readonly Key WIRELESS_TEST_POWER = new Key(0x0002, 0x0004);
			public static readonly Key INDICATE = new Key(0x0002, 0x0005);
			public static readonly Key LUX_POWER = new Key(0x0002, 0x0006);
			public static readonly Key SPARE9 = new Key(0x0002, 0x0007);
			public static readonly Key SPARE10 = new Key(0x0002, 0x0008);
			public static readonly Key RF_CLK = new Key(0x0002, 0x0009);
			public static readonly Key TEST_OUTPUT_2 = new Key(0x0002, 0x000a);
			public static readonly Key SPARE11 = new Key(0x0002, 0x000b);
			public static readonly Key SPARE12 = new Key(0x0002, 0x000c);
			public static readonly Key SPARE13 = new Key(0x0002, 0x000d);
			public static readonly Key ACCEL_CLK = new Key(0x0002, 0x000e);
			public static readonly Key CAPSENSE_MEASURE = new Key(0x0002, 0x000f);
			public static readonly Key CAPSENSE_PERIOD = new Key(0x0002, 0x0010);
			public static readonly Key CAPSENSE_CALIBRATE = new Key(0x0002, 0x0011);
			public static readonly Key IMU_ACCEL_SELFTEST = new Key(0x0002, 0x0012);
			public static readonly Key IMU_GYRO_SELFTEST = new Key(0x0002, 0x0013);
			public static readonly Key IMU_MAG_SELFTEST = new Key(0x0002, 0x0014);
		}
		/// <summary>
		/// Reads the payload as consecutive 8-byte entries: bytes 0-1 are the address space, 2-3
		/// the key and 4-7 the value, each in the host's byte order via BitConverter (little-endian
		/// on common platforms). For example, 01 00 0A 00 2C 01 00 00 decodes on a little-endian
		/// host to address space 1, key 0x0A and value 0x12C, that is 300. As an iterator it does
		/// nothing until enumerated, so even the ToArray copy waits for the first MoveNext.
		/// </summary>
		public static IEnumerable<Parameter> Parse(IEnumerable<byte> payload)
		{
			// Copying into an array gives BitConverter indexed access and enumerates the payload
			// once, so later changes to the source do not affect this pass.
			byte[] b = payload.ToArray();
			// The length must be a multiple of 8. With 12 bytes, the second step reads both UInt16
			// values, but ToUInt32 at index 12 throws after the first entry has already been
			// yielded. An empty payload yields nothing.
			for (int n = 0; n < b.Length; n += 8)
			{
				Parameter r = new Parameter();
				r.addressSpace = BitConverter.ToUInt16(b, n);
				r.key = BitConverter.ToUInt16(b, n + 2);
				r.value = BitConverter.ToUInt32(b, n + 4);
				// Each entry is a fresh struct value, so results a caller already holds are
				// unaffected by later iterations.
				yield return r;
			}
		}

		/// <summary>
		/// Builds the dictionary by draining Parse, so any exception from a short trailing entry
		/// surfaces here and construction fails. An empty payload gives an empty dictionary.
		/// </summary>
		public Parameters(IEnumerable<byte> payload)
		{
			// Dictionary.Add throws ArgumentException when the same (address space, key) pair
			// appears twice in the payload, so each pair may occur only once.
			foreach (var v in Parameters.Parse(payload))
				base.Add(Tuple.Create(v.addressSpace, v.key), v.value);
		}

	} // class
} // namespace
