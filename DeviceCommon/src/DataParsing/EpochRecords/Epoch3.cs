/*
 * EPOCH3 payload, 14 bytes, big-endian:
 *   0  EPOCH2's Y, X, Z, Steps, Lux  u16 each
 *  10  HeartRate                     u8
 *  11  WearDetection                 u8
 *  12  G                             u16
 */
using System;
using System.IO;

namespace DeviceCommon.DataParsing
{
    public class Epoch3 : Epoch2
    {
        public override Type EpochType { get { return typeof(Epoch3); } }

        protected override int PayloadLength { get { return 14; } }

        protected override void Read(BinaryReader reader)
        {
            base.Read(reader);
            HeartRate = reader.ReadByte();
            WearDetection = reader.ReadByte();
            G = DeviceLogRecord.ReadBigEndian(reader, 2);
        }
    }
}
