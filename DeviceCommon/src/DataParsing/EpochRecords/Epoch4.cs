/*
 * EPOCH4 payload, 20 bytes, big-endian:
 *   0  EPOCH3's values
 *  14  DownY  s16, thousandths of g
 *  16  DownX  s16, thousandths of g
 *  18  DownZ  s16, thousandths of g
 */
using System;
using System.IO;

namespace DeviceCommon.DataParsing
{
    public class Epoch4 : Epoch3
    {
        public override Type EpochType { get { return typeof(Epoch4); } }

        protected override int PayloadLength { get { return 20; } }

        protected override void Read(BinaryReader reader)
        {
            base.Read(reader);
            DownY = (short)DeviceLogRecord.ReadBigEndian(reader, 2) / 1000.0;
            DownX = (short)DeviceLogRecord.ReadBigEndian(reader, 2) / 1000.0;
            DownZ = (short)DeviceLogRecord.ReadBigEndian(reader, 2) / 1000.0;
        }
    }
}
