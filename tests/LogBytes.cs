using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Builds log records: sync byte 0x1E, type, timestamp, payload size, payload, and a checksum
    /// that makes every byte XOR to 0xFF. Device logs are little-endian, epoch logs big-endian.
    /// </summary>
    public static class LogBytes
    {
        public static byte[] Record(byte type, uint timestamp, byte[] payload, bool bigEndian = false)
        {
            var header = new List<byte> { 0x1E, type };
            header.AddRange(Bytes(BitConverter.GetBytes(timestamp), bigEndian));
            header.AddRange(Bytes(BitConverter.GetBytes((ushort)payload.Length), bigEndian));
            var record = header.Concat(payload).ToList();
            record.Add((byte)(record.Aggregate(0, (a, b) => a ^ b) ^ 0xFF));
            return record.ToArray();
        }

        private static IEnumerable<byte> Bytes(byte[] littleEndian, bool bigEndian)
        {
            return bigEndian ? littleEndian.Reverse() : littleEndian;
        }

        /// <summary>
        /// Packs 12-bit values two to three bytes, as ACTIVITY records hold them.
        /// </summary>
        public static byte[] Pack(params int[] values)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < values.Length; i += 2)
            {
                int a = values[i] & 0xFFF, b = i + 1 < values.Length ? values[i + 1] & 0xFFF : 0;
                bytes.Add((byte)(a >> 4));
                bytes.Add((byte)(((a & 0xF) << 4) | (b >> 8)));
                if (i + 1 < values.Length)
                    bytes.Add((byte)b);
            }
            return bytes.ToArray();
        }

        public static byte[] Parameters(params uint[] spaceKeyValue)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < spaceKeyValue.Length; i += 3)
            {
                bytes.AddRange(BitConverter.GetBytes((ushort)spaceKeyValue[i]));
                bytes.AddRange(BitConverter.GetBytes((ushort)spaceKeyValue[i + 1]));
                bytes.AddRange(BitConverter.GetBytes(spaceKeyValue[i + 2]));
            }
            return bytes.ToArray();
        }

        public static MemoryStream Stream(params byte[][] parts)
        {
            return new MemoryStream(parts.SelectMany(p => p).ToArray());
        }
    }
}
