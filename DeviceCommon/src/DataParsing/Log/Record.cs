/*
 * Scans a byte stream for framed device records and exposes them as records, as (type, offset)
 * pairs, or as a per-type offset index. A frame is a 0x1E start byte, then a type byte, four
 * timestamp bytes and a two-byte payload length (8 header bytes in all), then the payload and one
 * checksum byte. RecordEnumeratorBase finds and verifies frames and hands each one to the
 * subclass's ProcessRecord, whose answer decides whether MoveNext yields, keeps scanning or stops.
 * RecordTypeSelector runs a scanner over its stream to map types to offsets, then seeks back to
 * those offsets to read records, so everything here moves the position of one shared stream.
 */
using System;
using DeviceCommon.Utils;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace DeviceCommon.DataParsing.Log
{
    /// <summary>
    /// A simple wrapper of a device data record.
    /// </summary>
    public class Record : IComparable<Record>, IComparable<DateTime>
    {
        /// <summary>
        /// Holds one whole frame: start byte, header, payload and checksum. The properties read
        /// fixed header positions, so Buffer must be set and hold at least the 8 header bytes
        /// before any of them is used.
        /// </summary>
        public byte[] Buffer;

        public Record()
        {
        }

        public Record(byte[] buf)
        {
            Buffer = buf;
        }

        /// <summary>
        /// The type is header byte 1, just after the 0x1E start byte.
        /// </summary>
        public int Type
        {
            get {
                return Buffer[1];
            }
        }

        /// <summary>
        /// Bytes 2..5 are read by BitConverter as an unsigned count of seconds and passed to
        /// DateTimeUtils.FromUnixTime.
        /// </summary>
        public DateTime Timestamp
        {
            get {
                return DateTimeUtils.FromUnixTime(BitConverter.ToUInt32(Buffer, 2));
            }
        }

        /// <summary>
        /// The length at bytes 6..7 limits the payload, so the checksum byte after it is left out.
        /// For example, a length of 3 gives bytes 8, 9 and 10, and the checksum sits at byte 11.
        /// Skip and Take are deferred, so the bytes are read from Buffer only when the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<byte> Payload
        {
            get {
                int len = BitConverter.ToUInt16(Buffer, 6);
                return Buffer.Skip(8).Take(len);
            }
        }

        /// <summary>
        /// Ordering uses only the timestamp, so two records of different types with the same
        /// timestamp compare as equal.
        /// </summary>
        public int CompareTo(Record r)
        {
            return Timestamp.CompareTo(r.Timestamp);
        }

        public int CompareTo(DateTime d)
        {
            return Timestamp.CompareTo(d);
        }
    }

    /// <summary>
    /// An Enumerator which read & parse the input
    /// and yields Record class object.
    ///
    /// Documentation is found in the class.
    ///
    /// Usage:
    ///
    /// var en = new RecordEnumerator(fs);
    ///
    /// foreach(var r in en) {
    ///     Console.WriteLine("{0}, {1}", r.Timestamp, r.Type);
    /// }
    ///
    /// </summary>
    public abstract class RecordEnumeratorBase<T> : IEnumerable, IEnumerator
    {
        /// <summary>
        /// Receives the shared scan buffer holding one verified frame, the stream offset of its
        /// 0x1E byte and the frame's total length. The buffer is overwritten by the next MoveNext,
        /// so an implementation must copy anything it keeps.
        /// </summary>
        public abstract ProcessRecordAction ProcessRecord(byte[] buf, long offset, int len);

        private Stream stream;
        private BinaryReader reader;
        private byte[] buf;

        public RecordEnumeratorBase(Stream stream)
        {
            this.stream = stream; 

            // A 16-bit length allows at most 0xFFFF payload bytes; with the 8 header bytes and 1
            // checksum byte that is the largest frame that can occur.
            buf = new byte[0xFFFF + 9];
            reader = new BinaryReader(stream);
        }

        #region IEnumerable implementation
        /// <summary>
        /// Returns the same object, so a second foreach continues from the current stream position
        /// instead of starting a fresh pass.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this;
        }
        #endregion

        #region IEnumerator implementation
        public abstract T Current {
            get;
        }

        object IEnumerator.Current {
            get {
                return this.Current;
            }
        }

        /// <summary>
        /// Only the stream is rewound; Current keeps its last value until the next successful
        /// MoveNext.
        /// </summary>
        public void Reset()
        {
            stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Reads one byte at a time until a 0x1E byte starts a frame that passes the length and
        /// checksum tests. The stream ending at any point returns false.
        /// </summary>
        public bool MoveNext()
        {
            try {
                while (true) {
                    buf[0] = reader.ReadByte();

                    if (buf[0] == 0x1E) {
                        // saving stream position for recover if it is not real record 
                        long position = stream.Position;

                        // get record header
                        if (7 != reader.Read(buf, 1, 7))
                            throw new EndOfStreamException();
                        // Length comes from bytes 6..7; when the stream holds fewer than the payload
                        // plus the checksum byte, the 0x1E was no record start and scanning resumes
                        // just after it.
                        int payloadLen = BitConverter.ToUInt16(buf, 6);
                        if (payloadLen+1 != reader.Read(buf, 8, payloadLen+1)) {
                            stream.Seek(position, SeekOrigin.Begin);
                            continue;
                        }
                        
                        /* 
                         * verify that all the bytes in the record 
                         * xor to 0xFF   
                         */
                        byte checksum = 0x00;
                        const int crc_mask = 0xFF;
                        // The loop covers every byte of the frame: payloadLen + 9 bytes, including
                        // the start byte and the checksum. With an empty payload that is 9 bytes,
                        // and the checksum byte must bring their XOR to 0xFF.
                        for (int i=0; i < payloadLen+9; ++i) {
                            checksum ^= buf[i]; 
                        }
                        if (crc_mask == checksum) {
                            // position was taken after the start byte was read, so position - 1 is
                            // the frame's first byte, and the length is 9 + payloadLen.
                            var ra = ProcessRecord(buf, position - 1, 8 + payloadLen + 1);
                            
                            switch(ra) {
                                case ProcessRecordAction.Yield: return true; // have an item;
                                case ProcessRecordAction.Skip: continue; // not have an item, but want to continue
                                case ProcessRecordAction.Terminate: return false; // not have an item, and stop processing file 
                            }
                        } else {
                            // Rewinding to just after the failed 0x1E means that a 0x1E inside the
                            // rejected bytes can still be found as a real frame start.
                            stream.Seek(position, SeekOrigin.Begin);
                            continue;
                        }
                    }
                }
            } catch (EndOfStreamException) {
                /* NOOP */
            }
            // End of stream surfaces as EndOfStreamException, which lands here, so a truncated
            // final frame ends the enumeration quietly.
            return false;
        }

        public enum ProcessRecordAction {
            Yield, 
            Skip,
            Terminate
        }

        #endregion
    }

    /// <summary>
    /// An Enumerator which read & parse the input
    /// and yields Record class object.
    ///
    /// Documentation is found in the class.
    ///
    /// Usage:
    ///
    /// var en = new RecordEnumerator(fs);
    ///
    /// foreach(var r in en) {
    ///     Console.WriteLine("{0}, {1}", r.Timestamp, r.Type);
    /// }
    ///
    /// </summary>
    public class RecordEnumerator : RecordEnumeratorBase<Record>
    {
        /// <summary>
        /// The same Record instance is returned for every item, with only its Buffer replaced.
        /// Items gathered into a list are therefore all one object holding the latest frame.
        /// </summary>
        private Record record;

        public RecordEnumerator(Stream stream) : base(stream)
        {
            record = new Record();
        }

        #region implemented abstract members of RecordEnumeratorBase

        public override ProcessRecordAction ProcessRecord(byte[] buf, long offset, int len) {
            // The base buffer is reused, so the frame is copied into a new array of exactly len
            // bytes.
            record.Buffer = new byte[len];
            Array.Copy(buf, record.Buffer, len);
            return ProcessRecordAction.Yield;
        }

        #endregion

        #region implemented abstract members of RecordEnumeratorBase

        public override Record Current {
            get {
                return record;
            }
        }

        #endregion
    }

    public class RecordScanner : RecordEnumeratorBase<Tuple<byte, long>>
    {
        /// <summary>
        /// Item1 is the record type byte and Item2 is the stream offset of the record's 0x1E start
        /// byte.
        /// </summary>
        private Tuple<byte, long> index;

        public RecordScanner(Stream stream) : base(stream)
        {
        }

        #region implemented abstract members of RecordEnumeratorBase

        public override ProcessRecordAction ProcessRecord(byte[] buf, long offset, int len) {
            // A new tuple is made for each record, so earlier items stay valid after later
            // MoveNext calls.
            index = Tuple.Create<byte, long>(buf[1], offset);
            return ProcessRecordAction.Yield;
        }

        #endregion

        #region implemented abstract members of RecordEnumeratorBase

        public override Tuple<byte, long> Current {
            get {
                return index;
            }
        }

        #endregion
    }

    public abstract class FilteredRecordEnumeratorBase<T> : RecordEnumeratorBase<T>
    {
        /// <summary>
        /// The set of record types.
        /// </summary>
        private ISet<byte> types;
        /// <summary>
        /// Duplicate types in typeList collapse in the set; an empty list makes every frame
        /// skipped, so enumeration runs to the end of the stream and yields nothing.
        /// </summary>
        public FilteredRecordEnumeratorBase(Stream stream, IEnumerable<byte> typeList) : base(stream)
        {
            this.types = new HashSet<byte>(typeList);
        }

        #region implemented abstract members of RecordEnumeratorBase

        public abstract ProcessRecordAction ProcessFilteredRecord(byte[] buf, long offset, int len);

        public override ProcessRecordAction ProcessRecord(byte[] buf, long offset, int len) {
            // Frames of other types return Skip, so MoveNext keeps scanning instead of stopping.
            if (types.Contains(buf[1]))
                return ProcessFilteredRecord(buf, offset, len);
            
            return ProcessRecordAction.Skip;
        }

        #endregion
    }

    public class FilteredRecordEnumerator : FilteredRecordEnumeratorBase<Record>
    {
        /// <summary>
        /// As in RecordEnumerator, one Record instance is reused for every yielded item.
        /// </summary>
        Record record;
        public FilteredRecordEnumerator(Stream stream, IEnumerable<byte> typeList) : base(stream, typeList)
        {
            record = new Record();
        }

        #region implemented abstract members of RecordEnumeratorBase

        public override ProcessRecordAction ProcessFilteredRecord(byte[] buf, long offset, int len) {
            record.Buffer = new byte[len];
            Array.Copy(buf, record.Buffer, len);
            return ProcessRecordAction.Yield;
        }

        #endregion

        #region implemented abstract members of RecordEnumeratorBase

        public override Record Current {
            get {
                return record;
            }
        }

        #endregion
    }

    public class FilteredRecordScanner : FilteredRecordEnumeratorBase<Tuple<byte, long>>
    {
        Tuple<byte, long> index;
        public FilteredRecordScanner(Stream stream, IEnumerable<byte> typeList) : base(stream, typeList)
        {
        }

        #region implemented abstract members of RecordEnumeratorBase

        public override ProcessRecordAction ProcessFilteredRecord(byte[] buf, long offset, int len) {
            index = Tuple.Create<byte, long>(buf[1], offset);
            return ProcessRecordAction.Yield;
        }

        #endregion

        #region implemented abstract members of RecordEnumeratorBase

        public override Tuple<byte, long> Current {
            get {
                return index;
            }
        }

        #endregion
    }

    /// <summary>
    /// Maps each record type to the stream offsets of its frames, then reads frames back by offset
    /// from the same stream.
    /// </summary>
    public class RecordTypeSelector
    {
        public RecordTypeSelector(Stream stream)
        {
            this.indices = new Dictionary<int, List<long>>();
            this.stream = stream;
        }

        private IDictionary<int, List<long>> indices;
        private Stream stream;

        public void BuildIndex()
        {
            // Old entries are dropped, so each build reflects a single scan.
            indices.Clear();
            // The scanner shares this stream and starts from its beginning; indexing leaves the
            // stream position at the end.
            var s = new RecordScanner(this.stream);
            s.Reset();
            foreach (Tuple<byte, long> index in s) {
                if (!indices.ContainsKey(index.Item1)) {
                    indices.Add(index.Item1, new List<long>());
                }
                this.indices[index.Item1].Add(index.Item2);
            }
        }

        /// <summary>
        /// Every requested type gets a key up front, so a type with no frames gives an empty list
        /// instead of null. A duplicate entry in typeList makes Dictionary.Add throw.
        /// </summary>
        public void BuildIndex(IEnumerable<byte> typeList)
        {
            indices.Clear();
            foreach(var b in typeList)  {
                indices.Add(b, new List<long>());
            }
            
            var s = new FilteredRecordScanner(this.stream, typeList);
            s.Reset();
            foreach (Tuple<byte, long> index in s) {
                // The scanner only yields types from typeList, so the key always exists.
                this.indices[index.Item1].Add(index.Item2);
            }
        }

        /// <summary>
        /// Expects the offset of a 0x1E start byte, as stored in the index. It reads the 8 header
        /// bytes, takes the length from bytes 6..7, then reads the payload and the checksum without
        /// verifying them. The shared stream is left just after the frame.
        /// </summary>
        public Record GetRecord(long offset) {
            stream.Seek(offset, SeekOrigin.Begin);

            byte[] buf = new byte[8];
            stream.Read(buf, 0, 8);
            
            ushort len = BitConverter.ToUInt16(buf, 6);
            // Array.Resize keeps the header bytes already read and grows the buffer to the full
            // frame size.
            Array.Resize(ref buf, 9 + len);
            
            stream.Read(buf, 8, len + 1);
            return new Record(buf);
        }


        /// <summary>
        /// Deferred: each record is read only when it is reached, and each read seeks the shared
        /// stream. An unindexed type yields an empty sequence.
        /// </summary>
        public IEnumerable<Record> GetEnumerable(int type) {
            if (this.indices.ContainsKey(type)) {
                foreach (var offset in indices[type]) {
                    yield return GetRecord(offset);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes to it alter the index. An unindexed type
        /// gives null.
        /// </summary>
        public IList<long> GetIndex(int type) {
            if(!this.indices.ContainsKey(type))
                return null;
            return this.indices[type];
        }
    }
}
