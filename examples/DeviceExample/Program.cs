/*
 * Enumerates the attached devices and, for each one, opens a connection and interface chosen by
 * its reported description. It prints the serial number, three named variables and the count of
 * metadata records. It then downloads memory areas 1 and 5 into memory streams. Area 1 is parsed
 * into timestamped activity rows and area 5 into epoch records, and both are printed.
 */
using System;
using System.IO;
using System.Linq;
using DeviceCommon.DataParsing;
using DeviceCommon.DataParsing.Log;
using DeviceCommon.DataParsing.LogRecords;
using Utils.Logging;
using Utils.ProgressTaskManager;
using WinUsbWrapper;

namespace DeviceExample
{
    /// <summary>
    /// Lists the attached devices, opens each with its family's class, reads its serial number,
    /// a few variables, its metadata, its log and its epoch log, and prints what DeviceCommon
    /// decodes from them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var logger = new NLogLogger("DeviceExample");
            logger.EnableConsoleOutput(LogLevel.Info);

            foreach (var info in Enumerator.GetDevices())
            {
                UsbConnection connection;
                WinUsbWrapper.Interface device;
                if (info.DeviceDescription == "Cletus")
                {
                    connection = Cletus.Usb.Open(info);
                    device = new Cletus.Interface();
                }
                else if (info.DeviceDescription == "Cytara")
                {
                    connection = Cytara.Usb.Open(info);
                    device = new Cytara.Interface();
                }
                else
                {
                    connection = Quadetro.Usb.Open(info);
                    device = new Quadetro.Interface();
                }

                // Only the connection is disposed at the end of each device; the interface object
                // holds no handle here.
                using (connection)
                {
                    Console.WriteLine("{0} {1}", info.DeviceDescription, connection.ReadSerialNumber().Trim());
                    foreach (string name in new[] { "FIRMWARE_VERSION", "BATTERY_VOLTAGE", "SAMPLE_RATE" })
                    {
                        var id = device.LookupVariable(name);
                        uint value = connection.Get(id.addressSpace, id.key);
                        // Variables flagged as floats carry IEEE 754 bits in the uint, so the
                        // bytes are reinterpreted rather than converted: 0x3F800000 prints as 1.
                        object shown = device.VAR_ISFLOAT[id.addressSpace][id.key] ? (object)BitConverter.ToSingle(BitConverter.GetBytes(value), 0) : value;
                        Console.WriteLine("  {0} = {1}", device.VAR_LABELS[id.addressSpace][id.key], shown);
                    }
                    Console.WriteLine("  metadata records: {0}", connection.ReadMetadata(null, logger).Count());

                    var task = new ProgressTask();
                    var log = new MemoryStream();
                    var epochLog = new MemoryStream();
                    // Both downloads report to the same task, whose Current is printed after them.
                    connection.ReadLun(1, log, task, logger);
                    connection.ReadLun(5, epochLog, task, logger);
                    Console.WriteLine("  downloaded {0} bytes", task.Current);

                    // The downloads were written into the streams, so each is rewound before it is
                    // parsed.
                    log.Position = 0;
                    var parser = new RecordTypeSelector(log);
                    parser.BuildIndex();
                    // First throws InvalidOperationException when the log holds no record of type
                    // 0x15; the decoding parameters come from the first one found.
                    var parameters = new Parameters(parser.GetEnumerable(0x15).First().Payload);
                    // Only the first six rows are printed, each sample value seven characters wide
                    // with three decimals.
                    foreach (var row in Activity.Extract(parser, parameters).Take(6))
                        Console.WriteLine("  {0:yyyy-MM-dd HH:mm:ss.fff} {1,7:0.000} {2,7:0.000} {3,7:0.000}", row.Timestamp, row.Sample[0], row.Sample[1], row.Sample[2]);

                    epochLog.Position = 0;
                    // Epoch header timestamps are Unix times and are converted before formatting.
                    foreach (var epoch in new LogReader().Parse(epochLog))
                        Console.WriteLine("  {0} {1:yyyy-MM-dd HH:mm} Y={2} X={3} Z={4} Steps={5} Lux={6} HR={7} DownX={8}", epoch.EpochType.Name,
                            DeviceCommon.Utils.DateTimeUtils.FromUnixTime(epoch.RawRecord.Header.Timestamp),
                            epoch.Y, epoch.X, epoch.Z, epoch.Steps, epoch.Lux, epoch.HeartRate, epoch.DownX);
                }
            }
        }
    }
}
