/*
 * EPOCH2 payload, 10 bytes, big-endian:
 *   0  Y      u16
 *   2  X      u16
 *   4  Z      u16
 *   6  Steps  u16
 *   8  Lux    u16
 */
using System;
using System.IO;

namespace DeviceCommon.DataParsing
{
    /// <summary>
    /// Reads the payload as five big-endian 16-bit values, in the order Y, X, Z, steps, lux.
    /// </summary>
    public class Epoch2 : LogRecordBase
    {
        public override Type EpochType { get { return typeof(Epoch2); } }

        protected virtual int PayloadLength { get { return 10; } }

        public override bool Parse()
        {
            MemoryStream stream = GetPayloadStream();
            // A missing payload, or one shorter than PayloadLength, fails the parse. Longer
            // payloads are accepted, and bytes past the five fields are not read.
            if (stream == null || stream.Length < PayloadLength)
                return false;
            using (BinaryReader reader = GetReader(stream))
            {
                Read(reader);
            }
            return true;
        }

        protected virtual void Read(BinaryReader reader)
        {
            // Each value is built most significant byte first, so bytes 0x01 0x2C give 300.
            Y = DeviceLogRecord.ReadBigEndian(reader, 2);
            X = DeviceLogRecord.ReadBigEndian(reader, 2);
            Z = DeviceLogRecord.ReadBigEndian(reader, 2);
            Steps = DeviceLogRecord.ReadBigEndian(reader, 2);
            Lux = DeviceLogRecord.ReadBigEndian(reader, 2);
        }
    }
}
