using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DeviceCommon.DataParsing;

namespace DeviceCommon.DataParsing
{
    public class LogReader
    {
        public System.IO.Stream EpochLogStream { get; set; }
        public EpochLogType WorkingType { get; set; }

        /// <summary>
        /// Parses epoch log file within the given stream.
        /// </summary>
        /// <param name="epochLogStream">Stream of EpochLog file</param>
        public IEnumerable<ILogRecord> Parse(System.IO.Stream epochLogStream)
        {
            this.EpochLogStream = epochLogStream;
            foreach (var record in this.ReadEpochRecordData(this.EpochLogStream))
            {
                ILogRecord epoch = null;

                // Reset per record so an undefined type falls through to the default case and
                // throws.
                this.WorkingType = EpochLogType.UNKNOWN;
                try
                {
                    if (Enum.IsDefined(typeof(EpochLogType), record.Header.Type))
                        this.WorkingType = (EpochLogType)record.Header.Type;
                }
                catch (Exception e)
                {
                    throw e;
                }

                switch (this.WorkingType)
                {
                case EpochLogType.EPOCH2:
                    epoch = new Epoch2() { RawRecord = record };
                    break;
                case EpochLogType.EPOCH3:
                    epoch = new Epoch3() { RawRecord = record };
                    break;
                case EpochLogType.EPOCH4:
                    epoch = new Epoch4() { RawRecord = record };
                    break;
                default:
                    throw new Exception("Invalid EPOCH type found");
                }

                // A failed Parse ends the whole sequence rather than skipping that record.
                if (epoch.Parse()) yield return epoch;
                else break;
            }
        }

        /// <summary>
        /// a slightly faster way to count the number of epochs in a file, as long as they are all the same 
        /// type and the same length (ex. no sections of tracebacks).  
        /// </summary>
        /// <param name="epochLogStream">The stream where the epoch records are stored</param>
        /// <returns>A count of the number of epoch records in the stream</returns>
        public long QuickGetEpochCount(System.IO.Stream epochLogStream)
        {
            return this.QuickReadRecordData(epochLogStream);
        }

        /// <summary>
        /// Reads epoch log data from big endian binary stream and yields
        /// device log records until an invalid one is found.
        /// </summary>
        /// <returns>The device log records read from the stream.</returns>
        private IEnumerable<DeviceLogRecord> ReadEpochRecordData(Stream buf = null)
        {
            if (buf == null)
            {
                throw new ArgumentNullException("buf");
            }

            // Offsets are kept as uint, so streams over 4 GiB are truncated by this cast; record
            // positions are computed from startPos, not from where the reader stopped.
            uint length = (uint)buf.Length;
            uint startPos = 0;
            var reader = new BinaryReader(buf);

            // Stops at the first missing header or checksum mismatch, so everything after a
            // corrupt record is dropped rather than resynchronised.
            while (startPos < length)
            {
                buf.Position = startPos;
                HeaderInfo headerInfo = null;

                if ((headerInfo = DeviceLogRecord.GetNextLogHeader(reader, startPos, length)) == null)
                {
                    break;
                }

                byte[] payload = reader.ReadBytes((int)headerInfo.Size);

                var record = new DeviceLogRecord()
                {
                    Payload = payload,
                    Header = headerInfo,
                };
                record.CalculateChecksum();

                // The checksum byte follows the payload directly; a short payload from ReadBytes
                // at end of stream still reaches this comparison.
                if (reader.ReadByte() != record.Checksum)
                {
                    break;
                }

                yield return record;

                // Next record starts after the payload plus 9 bytes of framing (header and
                // trailing checksum), e.g. a 15-byte payload advances by 24.
                startPos += headerInfo.Size + 9;
            }
        }
        private long QuickReadRecordData(Stream buf = null)
        {
            if (buf == null)
            {
                throw new ArgumentNullException("buf");
            }

            long length = buf.Length;
            uint startPos = 0;

            // Fallback assumes 24 bytes per record, e.g. a 2400-byte stream gives 100.
            long approxEpochCount = buf.Length / 24;

            try
            {
                var reader = new BinaryReader(buf);

                buf.Position = startPos;
                HeaderInfo headerInfo = null;

                if ((headerInfo = DeviceLogRecord.GetNextLogHeader(reader, startPos, (uint)length)) == null)
                {
                    return approxEpochCount;
                }

                // Uses only the first header's size, so the count is exact only when every record
                // has that same length.
                return length / (long)(headerInfo.Size + 9);
            }
            catch
            {
                return approxEpochCount;
            }
        }
    }
}
