/*
 * Declares the contract for one parsed log record: the raw record it came from, its epoch type,
 * nullable readings that can stay unset, and a Parse method returning a bool.
 */
using DeviceCommon.DataParsing.LogRecords;
using System;

namespace DeviceCommon.DataParsing
{
    public interface ILogRecord
    {
        System.Type EpochType { get; }

        DeviceLogRecord RawRecord { get; set; }

        uint? Y { get; }

        uint? X { get; }

        uint? Z { get; }

        uint? G { get; }

        uint? Lux { get; }

        uint? Steps { get; }

        uint? HeartRate { get; }

        double? DownY { get; }
        double? DownX { get; }
        double? DownZ { get; }

        uint? WearDetection { get; }

        bool Parse();
    }
}
