/*
 * Creates a fresh temporary folder per instance, points the process-wide WINUSBNET_DEVICES
 * variable at it, and writes one subfolder per device holding a device.txt description and
 * lun<n>.bin memory images. Static helpers write or read those images directly, read an area
 * through a connection's ReadLun, and make repeatable random data from a seed. RecordingLogger
 * keeps every log message in a list so tests can inspect it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utils.Logging;

namespace Tests
{
    /// <summary>
    /// Writes device folders for the WinUSBNet stand-in into a fresh WINUSBNET_DEVICES folder.
    /// </summary>
    public class TestDevices
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each instance gets its own folder
        /// under the temp path.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));

        public TestDevices()
        {
            Directory.CreateDirectory(Root);
            // The variable is set for the whole process, so the most recently constructed instance
            // decides which folder is used.
            Environment.SetEnvironmentVariable("WINUSBNET_DEVICES", Root);
        }

        public string Add(string name, string family, string serial, string extra = "", Guid? guid = null)
        {
            string path = Path.Combine(Root, name);
            Directory.CreateDirectory(path);
            // device.txt holds newline-separated key=value lines: product repeats family,
            // interface falls back to WinUsbWrapper.Enumerator.InterfaceGuid when guid is null,
            // and extra is appended as is. For example, Add("a", "X", "1") writes family=X,
            // serial=1, manufacturer=Maker, product=X and interface=<that guid>.
            File.WriteAllText(Path.Combine(path, "device.txt"),
                "family=" + family + "\nserial=" + serial + "\nmanufacturer=Maker\nproduct=" + family + "\ninterface=" +
                (guid ?? WinUsbWrapper.Enumerator.InterfaceGuid) + "\n" + extra);
            return path;
        }

        public static void Area(string device, int lun, byte[] bytes)
        {
            // Each LUN's memory area is a file named lun<number>.bin in the device folder, so lun
            // 2 becomes lun2.bin, and any earlier content is overwritten.
            File.WriteAllBytes(Path.Combine(device, "lun" + lun + ".bin"), bytes);
        }

        public static byte[] Area(string device, int lun)
        {
            return File.ReadAllBytes(Path.Combine(device, "lun" + lun + ".bin"));
        }

        /// <summary>
        /// Downloads a memory area through the connection's ReadLun.
        /// </summary>
        public static byte[] Read(WinUsbWrapper.UsbConnection connection, int lun, Utils.ProgressTaskManager.ProgressTask task = null, ILogger logger = null)
        {
            var stream = new MemoryStream();
            // ToArray returns every byte written to the stream, whatever its position.
            connection.ReadLun(lun, stream, task, logger);
            return stream.ToArray();
        }

        public static byte[] Bytes(int count, int seed)
        {
            var bytes = new byte[count];
            // The same count and seed always give the same bytes, so a test can rebuild the
            // expected data.
            new Random(seed).NextBytes(bytes);
            return bytes;
        }
    }

    public class RecordingLogger : ILogger
    {
        /// <summary>
        /// Every logging call appends one entry in call order, and the exception overloads use the
        /// exception's Message.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        public void Info(string message) { Lines.Add(message); }
        public void Debug(string message) { Lines.Add(message); }
        public void Error(string message) { Lines.Add(message); }
        public void Error(string message, Exception x) { Lines.Add(message + " " + x.Message); }
        public void Error(Exception x) { Lines.Add(x.Message); }
        /// <summary>
        /// Both enable calls report false and change nothing.
        /// </summary>
        public bool EnableConsoleOutput(LogLevel level) { return false; }
        public bool EnableFileOutput(LogLevel level) { return false; }
    }
}
