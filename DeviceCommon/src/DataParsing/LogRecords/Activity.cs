/*
 * Turns activity log records into a timed stream of three-axis acceleration rows. GetEnumerable
 * reads the packed, zero and unpacked record kinds from the parser as three separate streams and
 * merges them into one time-ordered stream. Extract then runs a generated sample clock from the
 * target start time to the stop time. It skips records that begin before the clock, fills gaps by
 * repeating the last sample, and decodes each record through the per-type decoders. Scale, sample
 * rate and the start and stop times come from the parameters dictionary, and every yielded Row is
 * the same shared object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Acceleration;
using DeviceCommon.DataParsing.Log;
using DeviceCommon.Constants;
using DeviceCommon.Utils;

namespace DeviceCommon.DataParsing.LogRecords
{
    public class Activity
    {
        /// <summary>
        /// Decodes 12-bit two's-complement values packed back to back, three per sample, so each
        /// sample takes 4.5 bytes. A sample cut short by the end of the payload is dropped through
        /// yield break.
        /// </summary>
        public static IEnumerable<Sample> GetPackedSamples(IEnumerable<byte> payload, double scaleFactor, bool swapAxis = false, int rev = 1)
        {
            double[] accel = new double[3];
            var iter = payload.GetEnumerator();
            // A one-byte payload produces a single default Sample instead of being decoded.
            if(1 == payload.ToArray().Length) {
                yield return new Sample();
            } else {
                // rshift counts bits consumed so far, and its low three bits show whether the next
                // value starts on a byte boundary or mid-byte.
                int rshift = 0;
                while (true) {
                    for(int i = 0; i < 3; i++) {
                        ushort val;
                        // Aligned case, worked from bytes 0x12 0x34 0x56: the first value is
                        // 0x12<<4 | 0x3 = 0x123, and rshift becomes 12. The next value is
                        // mid-byte, so it takes the low nibble 0x4<<8 | 0x56 = 0x456, and rshift
                        // becomes 24, aligned again.
                        if((rshift & 7) == 0) {
                            if(!iter.MoveNext()) {
                                yield break;
                            }
                            val = (ushort)((iter.Current & (0xFF << 0)) << 4);
                            rshift += 8;

                            if(!iter.MoveNext()) {
                                yield break;
                            }
                            val |= (ushort)((iter.Current & (0xF << 4)) >> 4);
                            rshift += 4;
                        } else {
                            val = (ushort)((iter.Current & (0xF << 0)) << 8);
                            rshift += 4;

                            if(!iter.MoveNext()) {
                                yield break;
                            }
                            val |= (ushort)((iter.Current & (0xFF << 0)) << 0);
                            rshift += 8;
                        }

                        // Sign-extends from bit 11 to 16 bits, so 0x800 becomes 0xF800, which the
                        // Int16 cast reads as -2048.
                        if((val & (1 << 11)) != 0) {
                            val |= (ushort)(0xF << 12);
                        }

                        accel[i] = (double)(Int16)val / scaleFactor;
                    }

                    // Swaps X and Y before the rev 0 negation, so the negation applies to the
                    // swapped Y.
                    if(swapAxis) {
                        var t = accel[1];
                        accel[1] = accel[0];
                        accel[0] = t;
                    }
                    if(rev == 0) {
                        accel[1] *= -1;
                        accel[2] *= -1;
                    }
                    yield return new Sample(accel);
                }
            }
        }

        public static IEnumerable<Sample> GetUnpackedSamples(byte[] payload, double scaleFactor, bool swapAxis = false, int rev = 1)
        {
            double[] accel;
            // A ten-byte buffer produces a single default Sample.
            if(1 * 10 == payload.Length) {
                yield return new Sample();
            } else {
                accel = new double[3];
                // Values start after an eight-byte prefix and are read as three Int16 values in
                // BitConverter's machine byte order, advancing six bytes per sample.
                for(int i = 8; i < payload.Length - 1; i += 3 * 2) {
                    for(int j = 0; j < 3; j++) {
                        accel[j] = BitConverter.ToInt16(payload, i + 2 * j) / scaleFactor;
                    }
                    if(swapAxis) {
                        var t = accel[1];
                        accel[1] = accel[0];
                        accel[0] = t;
                    }
                    if(rev == 0) {
                        accel[1] *= -1;
                        accel[2] *= -1;
                    }
                    yield return new Sample(accel);
                }
            }
        }

        public static IEnumerable<Sample> GetZeroSample()
        {
            yield return new Sample();
        }

        /// <summary>
        /// Selects the decoder by record type: packed records decode Payload, unpacked records
        /// decode the whole Buffer, and zero records give one default Sample. Any other type
        /// throws.
        /// </summary>
        public static IEnumerable<Sample> Extract(Record record, double scaleFactor, bool swapAxis = false, int rev = 1)
        {
            switch(record.Type) {
                case LogCodes.ACTIVITY:
                    return GetPackedSamples(record.Payload, scaleFactor, swapAxis, rev);
                case LogCodes.ZERO:
                    return GetZeroSample();
                case LogCodes.ACTIVITY2:
                    return GetUnpackedSamples(record.Buffer, scaleFactor, swapAxis, rev);
                default:
                    throw new ArgumentException("Record is not an ACTIVITY or ACTIVITY2 type.", "record");
            }
        }

        /// <summary>
        /// Pairs a timestamp with a sample. Extract reuses one instance for every row, so callers
        /// that keep rows must copy them.
        /// </summary>
        public class Row
        {
            public DateTime Timestamp { get; set; }
            public Sample Sample { get; set; }

            public Row(DateTime timestamp, Sample sample)
            {
                Timestamp = timestamp;
                Sample = sample;
            }
            /// <summary>
            /// Orders only by timestamp, against either another Row or a bare DateTime. Any other
            /// object ranks this row as greater.
            /// </summary>
            public int CompareTo(object obj)
            {
                // Only compare equal if type and value compare equal.
                if(obj is Row) {
                    return Timestamp.CompareTo(((Row)obj).Timestamp);
                }
                // Compare to datetime if that's what it is.
                if(obj is DateTime) {
                    return Timestamp.CompareTo((DateTime)obj);
                }
                // We can compare to anything, though.
                return 1;
            }
        }

        private static DateTime GetStopTime(RecordTypeSelector parser, IDictionary<Tuple<ushort, ushort>, uint> parameters) 
        {
            // The actual stop time takes precedence over the target stop time. If neither key
            // exists, the indexer throws.
            var time = parameters.ContainsKey(Parameters.Key.ACTUAL_STOP_TIME) ?
                parameters[Parameters.Key.ACTUAL_STOP_TIME] :
                parameters[Parameters.Key.TARGET_STOP_TIME];

            // A zero stop time falls back to the timestamp of the last packed ACTIVITY record plus
            // one second.
            if(0 == time) {
                IList<long> indexes = parser.GetIndex(LogCodes.ACTIVITY);
                var lastRecord = parser.GetRecord(indexes.Last());
                // Pad just a bit for high data rates to catch last sample.
                return lastRecord.Timestamp.AddSeconds(1);
            }
            return DateTimeUtils.FromUnixTime(time);
        }

        /// <summary>
        /// The returned index must match the enumerator order built in GetEnumerable: packed is 0,
        /// zero is 1 and unpacked is 2.
        /// </summary>
        private static int GetEnumeratorIndex(Record record)
        {
            switch(record.Type) {
                case LogCodes.ZERO:
                    return 1;
                case LogCodes.ACTIVITY2:
                    return 2;
                default:
                    return 0;
            }
        }

        // Don't bother putting undated records on the heap: they are skipped and the stream moves on.
        private static bool MoveNextDated(IEnumerator<Record> recordTypeEnumerator)
        {
            while(recordTypeEnumerator.MoveNext()) {
                var next = recordTypeEnumerator.Current;
                // Non-zero records always pass. A zero record passes only when its buffer byte at
                // index 9 is 0x01.
                if(next.Type != LogCodes.ZERO || next.Buffer[9] == 0x01) {
                    return true;
                }
            }
            return false;
        }

        public static IEnumerable<Record> GetEnumerable(RecordTypeSelector parser)
        {
            // Holds the current head record of each of the three streams, so it has at most three
            // entries, kept in ascending order by Record comparison.
            List<Record> heap = new List<Record>(3);
            // The using blocks dispose all three enumerators whether enumeration finishes or the
            // caller stops early.
            using(var packedEnumerator = parser.GetEnumerable(LogCodes.ACTIVITY).GetEnumerator())
            using(var zeroEnumerator = parser.GetEnumerable(LogCodes.ZERO).GetEnumerator())
            using(var unpackedEnumerator = parser.GetEnumerable(LogCodes.ACTIVITY2).GetEnumerator()) {
                var recordTypeEnumerators = new IEnumerator<Record>[] { 
                    packedEnumerator,
                    zeroEnumerator,
                    unpackedEnumerator
                };

                foreach(var re in recordTypeEnumerators) {
                    if(MoveNextDated(re)) {
                        heap.Add(re.Current);
                    }
                }
                // After this sort the list stays ordered, because each later insertion keeps it
                // sorted.
                heap.Sort();
                while(0 < heap.Count) {
                    var next = heap[0];
                    heap.RemoveAt(0);
                    yield return next;
                    // Only the stream that produced the yielded record is advanced. That stream's
                    // next record is the only candidate that can change the order.
                    var recordTypeEnumerator = recordTypeEnumerators[GetEnumeratorIndex(next)];
                    if(!MoveNextDated(recordTypeEnumerator)) {
                        continue;
                    }
                    next = recordTypeEnumerator.Current;
                    int i = 0;
                    // The new record goes before the first entry it is strictly less than. Ties
                    // land after existing entries, and a record greater than all of them is
                    // appended.
                    for(; i < heap.Count; i++) {
                        if(0 > next.CompareTo(heap[i])) {
                            heap.Insert(i, next);
                            break;
                        }
                    }
                    if(i == heap.Count) {
                        heap.Add(next);
                    }
                }
            }
        }

        // Fills in the time stamps to match timestamp generation in original code.
        private class BogusTimeGenerator {
            /// <summary>
            /// tick counts samples since the last whole second. The time within the second is
            /// rebuilt from accumulator, and dt is the sample period.
            /// </summary>
            public int tick;
            public uint sampleRate;
            public DateTime lastWholeSecond;
            public DateTime sampleTime;
            public double accumulator;
            public double dt;

            public void Tick() {
                // round and reset time to whole second
                if (++tick % sampleRate == 0) {
                    lastWholeSecond = lastWholeSecond.AddSeconds(1);
                    sampleTime = lastWholeSecond;
                    accumulator = 0;
                    tick = 0;
                }
                else {
                    accumulator += dt;
                    sampleTime = lastWholeSecond + TimeSpan.FromSeconds(accumulator);
                }
            }
        }

        public static IEnumerable<Row> Extract(RecordTypeSelector parser, IDictionary<Tuple<ushort, ushort>, uint> parameters, bool swapAxis = false, int rev = 1)
        {
            using (var enumerator = GetEnumerable(parser).GetEnumerator()) {

                var timeGenerator = new BogusTimeGenerator();
                timeGenerator.sampleRate = parameters[Parameters.Key.SAMPLE_RATE];
                // dt is the time between samples, value in seconds.
                timeGenerator.dt = 1.0 / timeGenerator.sampleRate;
                var accelScale = SspCodec.Decode(parameters[Parameters.Key.ACCEL_SCALE]);
                timeGenerator.sampleTime = DateTimeUtils.FromUnixTime(parameters[Parameters.Key.TARGET_START_TIME]);
                timeGenerator.lastWholeSecond = timeGenerator.sampleTime;

                var stopTime = GetStopTime(parser, parameters);
                var nextRecordStart = stopTime;
                // Reusable row object lets us provide a simpler interface for
                // callers.
                var row = new Row(timeGenerator.sampleTime, new Sample());
                timeGenerator.accumulator = 0;
                timeGenerator.tick = 0;

                bool moreEvents;
                Action generateTimestamp = timeGenerator.Tick;
                // The stop check runs only between records, so all samples of a record that starts
                // before stopTime are emitted, even ones timed after it.
                while (timeGenerator.sampleTime < stopTime) {
                    // Skips records that begin before the current clock time. When the stream runs
                    // out, the next start becomes stopTime, which drives the fill loop to the end.
                    do {
                        moreEvents = enumerator.MoveNext();
                        nextRecordStart = moreEvents ? enumerator.Current.Timestamp : stopTime;
                    } while (nextRecordStart < timeGenerator.sampleTime);

                    // Fills the gap before the next record with rows that repeat the previous
                    // sample, which is the default Sample before any record is decoded.
                    while (timeGenerator.sampleTime < nextRecordStart) {
                        row.Timestamp = timeGenerator.sampleTime;
                        yield return row;

                        generateTimestamp.Invoke();
                    }
                    if (moreEvents) {
                        // Each decoded sample takes the next clock tick, whatever the record's own
                        // timestamp is.
                        using (var extractor = Activity.Extract(enumerator.Current, accelScale, swapAxis, rev).GetEnumerator()) {

                            while (extractor.MoveNext()) {
                                var sample = extractor.Current;
                                row.Timestamp = timeGenerator.sampleTime;
                                row.Sample = sample;
                                yield return row;
                                generateTimestamp.Invoke();
                            }
                        }
                    }
                }
            }
        }
    }
}
