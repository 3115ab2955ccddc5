/*
 * Drives the device-log parsing code over byte streams that LogBytes builds in memory, one layer
 * at a time. It covers record enumeration with resynchronisation after junk, type filtering and
 * offset indexing, parameter decoding, and accelerometer extraction both from single records and
 * as a gap-filled time series. It ends with epoch parsing by LogReader. Start is the UTC time T
 * seconds after the Unix epoch, so a record stamped T must come back with a Timestamp equal to
 * Start. Parser and Series build an indexed selector and a parameter block, so the series tests
 * differ only in their record lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acceleration;
using DeviceCommon.DataParsing;
using DeviceCommon.DataParsing.Log;
using DeviceCommon.DataParsing.LogRecords;
using Xunit;
using Record = DeviceCommon.DataParsing.Log.Record;

namespace Tests
{
    public class DeviceCommonTests
    {
        private const uint T = 1700000000;
        private static readonly DateTime Start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(T);

        /// <summary>
        /// Copies the three axes of a sample into an array so whole samples can be compared with
        /// Assert.Equal.
        /// </summary>
        private static double[] Values(Sample s)
        {
            return new[] { s[0], s[1], s[2] };
        }

        [Fact]
        public void RecordEnumerator_WalksRecordsAndResynchronises()
        {
            byte[] first = LogBytes.Record(7, T, new byte[] { 1, 2, 3 });
            // The header looks valid and announces a one-byte payload, but its bytes XOR to 0x13
            // (0x1E^9^1^5^0) rather than 0xFF, so the checksum fails and the reader must search on
            // for the next sync byte.
            byte[] falseStart = { 0x1E, 9, 0, 0, 0, 0, 1, 0, 5, 0x00 };
            // This header claims a 0xFFFF-byte payload, far more than the stream holds, so it must
            // be passed over as well.
            byte[] longStart = { 0x1E, 9, 0, 0, 0, 0, 0xFF, 0xFF };
            byte[] second = LogBytes.Record(4, T - 10, new byte[] { 9 });
            // Two junk bytes put the first record at offset 2, and a trailing sync byte and type
            // with no full header end the stream; only types 7 and 4 should be found.
            var stream = LogBytes.Stream(new byte[] { 0x55, 0x66 }, first, falseStart, longStart, second, new byte[] { 0x1E, 1 });

            var records = new List<Record>();
            // Each yielded record is copied into a new Record from its buffer, so the list holds
            // its own records whatever the enumerator does with its buffer on the next step.
            foreach (Record r in new RecordEnumerator(stream))
                records.Add(new Record(r.Buffer));

            Assert.Equal(new[] { 7, 4 }, records.Select(r => r.Type));
            Assert.Equal(Start, records[0].Timestamp);
            Assert.Equal(new byte[] { 1, 2, 3 }, records[0].Payload);
            Assert.True(records[1].CompareTo(records[0]) < 0);
            Assert.Equal(0, records[0].CompareTo(Start));

            stream.Position = 0;
            // The second offset is 2 + 12 + 10 + 8 = 32: the two junk bytes, the 12-byte first
            // record and both skipped headers.
            var offsets = new RecordScanner(stream).Cast<Tuple<byte, long>>().ToList();
            Assert.Equal(Tuple.Create((byte)7, 2L), offsets[0]);
            Assert.Equal(Tuple.Create((byte)4, 2L + first.Length + falseStart.Length + longStart.Length), offsets[1]);
        }

        [Fact]
        public void FilteredEnumerators_KeepOnlyListedTypes()
        {
            // A record is an 8-byte header, the payload and one checksum byte, so payloads of 1, 2
            // and 3 bytes give 10-, 11- and 12-byte records, and the type-2 record starts at
            // offset 10.
            var stream = LogBytes.Stream(LogBytes.Record(1, T, new byte[1]), LogBytes.Record(2, T, new byte[2]), LogBytes.Record(1, T, new byte[3]));

            // Payload lengths show which records survived: the two type-1 records, with 1 and 3
            // bytes.
            var kept = new FilteredRecordEnumerator(stream, new byte[] { 1 }).Cast<Record>().Select(r => r.Payload.Count()).ToList();
            Assert.Equal(new[] { 1, 3 }, kept);

            stream.Position = 0;
            var scanned = new FilteredRecordScanner(stream, new byte[] { 2 }).Cast<Tuple<byte, long>>().ToList();
            Assert.Equal(new[] { Tuple.Create((byte)2, 10L) }, scanned);
        }

        [Fact]
        public void RecordTypeSelector_IndexesAndFetches()
        {
            // Three 10-byte records sit at offsets 0, 10 and 20, so type 1 is indexed at 0 and 20.
            var stream = LogBytes.Stream(LogBytes.Record(1, T, new byte[] { 5 }), LogBytes.Record(2, T + 1, new byte[] { 6 }), LogBytes.Record(1, T + 2, new byte[] { 7 }));
            var selector = new RecordTypeSelector(stream);

            selector.BuildIndex();
            Assert.Equal(new long[] { 0, 20 }, selector.GetIndex(1));
            Assert.Equal(new byte[] { 7 }, selector.GetRecord(20).Payload);
            Assert.Equal(new[] { T + 1.0 }, selector.GetEnumerable(2).Select(r => (r.Timestamp - Start).TotalSeconds + T));
            // After a full index, an absent type gives a null index but an empty enumerable.
            Assert.Null(selector.GetIndex(3));
            Assert.Empty(selector.GetEnumerable(3));

            stream.Position = 0;
            // Indexing only types 2 and 3 leaves type 1 null, while type 3, requested but absent,
            // gets an empty list.
            selector.BuildIndex(new byte[] { 2, 3 });
            Assert.Null(selector.GetIndex(1));
            Assert.Equal(new long[] { 10 }, selector.GetIndex(2));
            Assert.Empty(selector.GetIndex(3));
        }

        [Fact]
        public void Parameters_DecodesEntries()
        {
            // Triples pack as 2-, 2- and 4-byte little-endian fields; entry (1, 0x0E) is read back
            // as TIME_OF_DAY and entry (0, 0x37) as ACCEL_SCALE.
            var parameters = new Parameters(LogBytes.Parameters(1, 0x0E, 10000, 0, 0x37, 0x09400000));

            Assert.Equal(10000u, parameters[Parameters.Key.TIME_OF_DAY]);
            Assert.Equal(256, SspCodec.Decode(parameters[Parameters.Key.ACCEL_SCALE]));
            Assert.Equal(341, SspCodec.Decode(0x09554000));
            Assert.Equal(-0.5, SspCodec.Decode(0x00C00000));
            var entry = Parameters.Parse(LogBytes.Parameters(2, 3, 4)).Single();
            Assert.Equal(new uint[] { 2, 3, 4 }, new uint[] { entry.addressSpace, entry.key, entry.value });
            // Two entries share address space 1 and key 1, and this duplicate makes the
            // constructor throw.
            Assert.Throws<ArgumentException>(() => new Parameters(LogBytes.Parameters(1, 1, 1, 1, 1, 2)));
        }

        [Fact]
        public void ActivityExtract_DecodesOneRecordsSamples()
        {
            // Signed 12-bit reading turns 0xABC into 2748 - 4096 = -1348 and 0x800 into -2048, and
            // six values make two samples.
            var packed = new Record(LogBytes.Record(0, T, LogBytes.Pack(0xABC, 0xDEF, 0x001, 0x7FF, 0x800, 0x002)));
            Assert.Equal(new[] { new double[] { -1348, -529, 1 }, new double[] { 2047, -2048, 2 } }, Activity.Extract(packed, 1).Select(Values));
            // A second argument of 2 halves (-1348, -529, 1) to (-674, -264.5, 0.5); the flag then
            // takes the second value as X, the negated first as Y and the negated third as Z.
            Assert.Equal(new double[] { -264.5, 674, -0.5 }, Values(Activity.Extract(packed, 2, true, 0).First()));

            // Type 0x1A holds little-endian signed 16-bit values: 0x0010 is 16, 0xFFF0 is -16 and
            // 0x0002 is 2.
            var unpackedPayload = new byte[] { 0x10, 0x00, 0xF0, 0xFF, 0x02, 0x00 };
            var unpacked = new Record(LogBytes.Record(0x1A, T, unpackedPayload));
            Assert.Equal(new double[] { 16, -16, 2 }, Values(Activity.Extract(unpacked, 1).Single()));
            Assert.Equal(new double[] { -16, -16, -2 }, Values(Activity.Extract(unpacked, 1, true, 0).Single()));

            var zero = new double[] { 0, 0, 0 };
            // Payloads too short for a sample, and a type-3 record, each yield one all-zero
            // sample.
            Assert.Equal(zero, Values(Activity.Extract(new Record(LogBytes.Record(0, T, new byte[] { 9 })), 1).Single()));
            Assert.Equal(zero, Values(Activity.Extract(new Record(LogBytes.Record(0x1A, T, new byte[] { 9 })), 1).Single()));
            Assert.Equal(zero, Values(Activity.Extract(new Record(LogBytes.Record(3, T, new byte[] { 0, 1 })), 1).Single()));
            Assert.Throws<ArgumentException>(() => Activity.Extract(new Record(LogBytes.Record(6, T, new byte[1])), 1));
        }

        /// <summary>
        /// One activity record stamped T + 1 holds four samples reading 1 to 4, followed in the
        /// stream by a type-0x15 record stamped T with an all-zero payload.
        /// </summary>
        private static readonly byte[][] OneActivity = {
            LogBytes.Record(0, T + 1, LogBytes.Pack(1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4)),
            LogBytes.Record(0x15, T, new byte[8])
        };

        private static RecordTypeSelector Parser(byte[][] records)
        {
            var parser = new RecordTypeSelector(LogBytes.Stream(records));
            parser.BuildIndex();
            return parser;
        }

        private static List<Tuple<double, double>> Series(uint actualStop, uint targetStop, byte[][] records)
        {
            var parameters = new Parameters(LogBytes.Parameters(1, 10, 4, 0, 0x37, 0x09400000, 1, 12, T, 0, 4, actualStop, 1, 13, targetStop));
            // ACCEL_SCALE is 256, so multiplying X by 256 brings back the packed integers;
            // actualStop fills entry (0, 4) and targetStop entry (1, 13).
            return Activity.Extract(Parser(records), parameters)
                .Select(row => Tuple.Create((row.Timestamp - Start).TotalSeconds, row.Sample[0] * 256))
                .ToList();
        }

        [Fact]
        public void ActivitySeries_FillsGapsAtTheSampleRate()
        {
            var rows = Series(T + 3, T + 100, OneActivity);

            Assert.Equal(Enumerable.Range(0, 12).Select(i => i * 0.25), rows.Select(r => r.Item1));
            // Nothing before T + 1 leaves four zero rows, the record fills the next second, and
            // its last sample, 4, repeats through the gap up to the stop.
            Assert.Equal(new double[] { 0, 0, 0, 0, 1, 2, 3, 4, 4, 4, 4, 4 }, rows.Select(r => r.Item2));

            // A zero stop time ends one second after the last ACTIVITY record.
            Assert.Equal(8, Series(0, T + 100, OneActivity).Count);

            // An undated ZERO record (payload byte 1 not 1) is skipped; later ZERO records still count.
            var four = LogBytes.Pack(5, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8);
            var withUndated = new[] {
                LogBytes.Record(0, T, four),
                LogBytes.Record(3, T + 1, new byte[] { 0, 1 }),
                LogBytes.Record(3, T + 2, new byte[] { 0, 0 }),
                LogBytes.Record(0, T + 3, four),
                LogBytes.Record(3, T + 4, new byte[] { 0, 1 }),
                LogBytes.Record(0, T + 5, four)
            };
            Assert.Equal(new[] { "0@0", "3@1", "0@3", "3@4", "0@5" },
                Activity.GetEnumerable(Parser(withUndated)).Select(r => r.Type + "@" + (r.Timestamp - Start).TotalSeconds));
            // Rows 15 to 20 span 3.75 s to 5.0 s: the last sample at T + 3 reads 8, the dated ZERO
            // record at T + 4 zeroes four rows, and T + 5 starts again at 5.
            Assert.Equal(new double[] { 8, 0, 0, 0, 0, 5 }, Series(T + 6, T + 100, withUndated).Skip(15).Take(6).Select(r => r.Item2));
        }

        private static byte[] Epoch(byte type, uint timestamp, params ushort[] values)
        {
            // Epoch records are big-endian, so each 16-bit value is split high byte first and the
            // header is written big-endian too.
            var payload = values.SelectMany(v => new[] { (byte)(v >> 8), (byte)v }).ToArray();
            return LogBytes.Record(type, timestamp, payload, true);
        }

        [Fact]
        public void LogReader_ParsesEpochsUntilABadChecksum()
        {
            byte[] bad = Epoch(12, T + 3, 1, 1, 1, 1, 1);
            bad[bad.Length - 1] ^= 1;
            var stream = LogBytes.Stream(
                Epoch(12, T, 1, 2, 3, 4, 5),
                Epoch(15, T + 1, 1, 2, 3, 4, 5, 0x4801, 9),
                Epoch(16, T + 2, 1, 2, 3, 4, 5, 0x4801, 9, 1000, 0xFE0C, 0),
                bad,
                Epoch(12, T + 4, 1, 1, 1, 1, 1));

            // Parsing stops at the record with the broken checksum, so the valid record at T + 4
            // never comes back.
            var epochs = new LogReader().Parse(stream).ToList();

            Assert.Equal(new[] { typeof(Epoch2), typeof(Epoch3), typeof(Epoch4) }, epochs.Select(e => e.EpochType));
            Assert.Equal(new uint?[] { 1, 2, 3, 4, 5 }, new[] { epochs[0].Y, epochs[0].X, epochs[0].Z, epochs[0].Steps, epochs[0].Lux });
            Assert.Null(epochs[0].HeartRate);
            // 0x4801 gives heart rate 0x48 from its high byte and wear detection 1 from its low
            // byte.
            Assert.Equal(new uint?[] { 0x48, 1, 9 }, new[] { epochs[1].HeartRate, epochs[1].WearDetection, epochs[1].G });
            Assert.Null(epochs[1].DownX);
            // 0xFE0C is -500 as a signed 16-bit value; 1000 reads as 1 and -500 as -0.5.
            Assert.Equal(new double?[] { 1, -0.5, 0 }, new[] { epochs[2].DownY, epochs[2].DownX, epochs[2].DownZ });
            Assert.Equal((uint)(T + 2), epochs[2].RawRecord.Header.Timestamp);
        }

        [Fact]
        public void LogReader_RejectsUndefinedAndShortRecordsAndCounts()
        {
            // Assert.Throws requires the exact type, so type 13 must raise a plain Exception.
            Assert.Throws<Exception>(() => new LogReader().Parse(LogBytes.Stream(Epoch(13, T, 1, 2, 3, 4, 5))).ToList());
            Assert.Empty(new LogReader().Parse(LogBytes.Stream(Epoch(15, T, 1, 2, 3, 4, 5))));

            var stream = LogBytes.Stream(Epoch(12, T, 1, 2, 3, 4, 5), Epoch(12, T, 1, 2, 3, 4, 5), Epoch(12, T, 1, 2, 3, 4, 5));
            Assert.Equal(3, new LogReader().QuickGetEpochCount(stream));
            // Each five-value record is 19 bytes; 48 zero bytes, which hold no sync byte, are
            // still expected to count 2.
            Assert.Equal(2, new LogReader().QuickGetEpochCount(new MemoryStream(new byte[48])));
        }
    }
}
