using System;
using System.IO;

namespace DeviceCommon.DataParsing
{
    /// <summary>
    /// The 8-byte header of an epoch log record: sync byte, type, timestamp and payload size.
    /// </summary>
    public class HeaderInfo
    {
        public byte Type { get; set; }
        public uint Timestamp { get; set; }
        public uint Size { get; set; }
    }

    /// <summary>
    /// A record read from a big-endian epoch log: the header, the payload and one checksum byte.
    /// </summary>
    public class DeviceLogRecord
    {
        public HeaderInfo Header { get; set; }
        public byte[] Payload { get; set; }
        public byte Checksum { get; set; }

        /// <summary>
        /// The header at the reader's position, or null when fewer than 8 bytes remain before
        /// length or the first byte is not the sync byte.
        /// </summary>
        public static HeaderInfo GetNextLogHeader(BinaryReader reader, uint startPos, uint length)
        {
            if (startPos > length || length - startPos < 8)
                return null;
            if (reader.ReadByte() != (byte)LOG_RECORD.SYNC_BYTE)
                return null;
            return new HeaderInfo
            {
                Type = reader.ReadByte(),
                Timestamp = ReadBigEndian(reader, 4),
                Size = ReadBigEndian(reader, 2),
            };
        }

        /// <summary>
        /// Sets Checksum so that the header bytes, the payload and the checksum XOR to 0xFF.
        /// </summary>
        public void CalculateChecksum()
        {
            byte sum = (byte)((byte)LOG_RECORD.SYNC_BYTE ^ Header.Type);
            foreach (byte b in BitConverter.GetBytes(Header.Timestamp))
                sum ^= b;
            foreach (byte b in BitConverter.GetBytes((ushort)Header.Size))
                sum ^= b;
            foreach (byte b in Payload)
                sum ^= b;
            Checksum = (byte)(sum ^ 0xFF);
        }

        internal static uint ReadBigEndian(BinaryReader reader, int count)
        {
            uint value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | reader.ReadByte();
            return value;
        }
    }
}
