/*
 * Tests the Cletus connection and interface against device folders that TestDevices creates and
 * that DeviceFolder answers. Each test adds folders with a family, a serial and optional flags,
 * then opens one through Enumerator.GetDevices by its path. The tests cover device listing,
 * variable and serial commands, the variable tables, metadata, firmware writes and memory-area
 * reads. They also cover log downloads, including the fallback from FASTREAD2 to FASTREAD, which
 * is forced with folder flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils.ProgressTaskManager;
using WinUsbWrapper;
using Xunit;

namespace Tests
{
    public class CletusTests
    {
        /// <summary>
        /// Subclasses the interface to reach its inherited variables map, so a test can walk every
        /// name.
        /// </summary>
        private class Names : Cletus.Interface
        {
            public Dictionary<string, VariableId> All { get { return variables; } }
        }

        private static Cletus.Usb.Connection Open(TestDevices devices, string path)
        {
            // Single throws when no listed device, or more than one, has this path.
            return (Cletus.Usb.Connection)Cletus.Usb.Open(Enumerator.GetDevices().Single(d => d.DevicePath == path));
        }

        [Fact]
        public void GetDevices_ListsOnlyItsInterface()
        {
            var devices = new TestDevices();
            string mine = devices.Add("a", "cletus", "CLE0001");
            // The second folder gets a fresh random interface GUID, so GetDevices filters it out.
            devices.Add("b", "cletus", "CLE0002", guid: Guid.NewGuid());

            Assert.Equal(new[] { mine }, Enumerator.GetDevices().Select(d => d.DevicePath));
        }

        [Fact]
        public void CommonCommands()
        {
            var devices = new TestDevices();
            string path = devices.Add("a", "cletus", "CLE0001");
            using (var connection = Open(devices, path))
            {
                connection.Init(Interface.INIT_REQUEST_START);
                var id = new Cletus.Interface().LookupVariable("sample_rate");
                connection.Put(id.addressSpace, id.key, 30);
                Assert.Equal(30u, connection.Get(id.addressSpace, id.key));
                // DeviceFolder stores a calibration at space 0, key 9, so the next check passes
                // only if VAR_CALIBRATION_TIME names that key.
                connection.Calibrate(1234);
                Assert.Equal(1234u, connection.Get(0, Cletus.Interface.VAR_CALIBRATION_TIME));
                Assert.Equal("CLE0001", connection.ReadSerialNumber());
                // DeviceFolder keeps the bytes before the first zero, so the stored serial is
                // CLE0099 without the junk.
                connection.Serialize(System.Text.Encoding.ASCII.GetBytes("CLE0099\0junk"));
                connection.Reenumerate();
                Assert.Equal("CLE0099", connection.ReadSerialNumber());
                Assert.Equal("Maker cletus", connection.Descriptor.FullName);
            }
            // Every variable write rewrites variables.txt, so a new connection reads back the 30
            // put earlier.
            using (var again = Open(devices, path))
                Assert.Equal(30u, again.Get(1, Cletus.Interface.VAR_SAMPLE_RATE));
        }

        [Fact]
        public void Interface_LooksUpVariablesAndLabels()
        {
            var names = new Names();
            // Each name's label, at its own space and key, is the name itself.
            foreach (var v in names.All)
                Assert.Equal(v.Key, names.VAR_LABELS[v.Value.addressSpace][v.Value.key]);

            Interface.VariableId id;
            // Found although the case differs from the other lookups; SPARE0 below gives false
            // from this overload and KeyNotFoundException from the other.
            Assert.True(names.LookupVariable("Battery_Voltage", out id));
            Assert.True(names.VAR_ISFLOAT[id.addressSpace][id.key]);
            Assert.False(names.VAR_ISFLOAT[0][Cletus.Interface.VAR_LOG_SIZE]);
            Assert.False(names.LookupVariable("SPARE0", out id));
            Assert.Throws<KeyNotFoundException>(() => names.LookupVariable("SPARE0"));
        }

        [Fact]
        public void Metadata_WrittenThenReadBack()
        {
            var devices = new TestDevices();
            string path = devices.Add("a", "cletus", "CLE0001");
            byte[] metadata = LogBytes.Record(6, 1, new byte[] { 1, 2 })
                .Concat(LogBytes.Record(21, 2, new byte[] { 3 }))
                .Concat(LogBytes.Record(6, 3, new byte[] { 4, 5, 6 })).ToArray();
            using (var connection = Open(devices, path))
            {
                Assert.Empty(connection.ReadMetadata());
                connection.WriteMetadata(metadata);
                // Only the two type-6 payloads come back; the type-21 record between them is
                // skipped.
                Assert.Equal(new[] { new byte[] { 1, 2 }, new byte[] { 4, 5, 6 } }, connection.ReadMetadata().ToArray());

                // The second record's data runs past the 2048 bytes read.
                connection.WriteMetadata(LogBytes.Record(21, 4, new byte[2021]).Concat(LogBytes.Record(6, 5, new byte[15])).ToArray());
                Assert.Empty(connection.ReadMetadata());
            }
        }

        [Fact]
        public void Firmware_WrittenAndMemoryAreasRead()
        {
            var devices = new TestDevices();
            string path = devices.Add("a", "cletus", "CLE0001");
            byte[] firmware = TestDevices.Bytes(5000, 1);
            byte[] eeprom = TestDevices.Bytes(100, 2);
            TestDevices.Area(path, 2, eeprom);
            using (var connection = Open(devices, path))
            {
                connection.WriteFirmware(firmware);
                Assert.Equal(firmware, TestDevices.Area(path, 0));

                var task = new ProgressTask();
                // The read returns 131072 bytes whatever was written, because DeviceFolder pads
                // 0xFF past the stored 5000.
                byte[] lun0 = TestDevices.Read(connection, 0, task);
                Assert.Equal(131072, lun0.Length);
                Assert.Equal(131072, task.Current);
                Assert.Equal(firmware, lun0.Take(5000));
                Assert.All(lun0.Skip(5000), b => Assert.Equal(0xFF, b));

                byte[] lun2 = TestDevices.Read(connection, 2);
                Assert.Equal(eeprom, lun2.Take(100));
                // Area 2 comes back as 2048 bytes, the 100 stored followed by padding, and area 3
                // is refused.
                Assert.Equal(2048, lun2.Length);
                Assert.Throws<NotSupportedException>(() => TestDevices.Read(connection, 3));
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("fastread2=no")]
        public void ReadLun_DownloadsLogsWithFastRead2OrFastRead(string flags)
        {
            var devices = new TestDevices();
            string path = devices.Add("a", "cletus", "CLE0001", flags);
            byte[] log = TestDevices.Bytes(5000, 3);
            // 2039 bytes is exactly one page, 2048 minus the 9-byte header.
            byte[] epochs = TestDevices.Bytes(2039, 4);
            TestDevices.Area(path, 1, log);
            TestDevices.Area(path, 5, epochs);
            using (var connection = Open(devices, path))
            {
                var task = new ProgressTask();
                var logger = new RecordingLogger();
                Assert.Equal(log, TestDevices.Read(connection, 1, task, logger));
                Assert.Equal(5000, task.Current);
                Assert.Equal(epochs, TestDevices.Read(connection, 5));
                Assert.Equal(flags != "", logger.Lines.Contains("Falling back to Cletus FASTREAD download..."));
            }
        }

        [Fact]
        public void ReadLun_ThrowsAFastRead2FailureOtherThanError31()
        {
            var devices = new TestDevices();
            // With timeout nothing is queued, so the pipe read throws a plain IOException, not
            // error 31, and it reaches the caller.
            string path = devices.Add("a", "cletus", "CLE0001", "fastread2=timeout");
            TestDevices.Area(path, 1, TestDevices.Bytes(100, 6));
            TestDevices.Area(path, 5, TestDevices.Bytes(100, 7));
            using (var connection = Open(devices, path))
            {
                Assert.Throws<IOException>(() => TestDevices.Read(connection, 1));
                Assert.Throws<IOException>(() => TestDevices.Read(connection, 5));
            }
        }

        [Fact]
        public void EmptyLogAndRawReads()
        {
            var devices = new TestDevices();
            string path = devices.Add("a", "cletus", "CLE0001");
            byte[] epochs = TestDevices.Bytes(3000, 5);
            TestDevices.Area(path, 5, epochs);
            using (var connection = Open(devices, path))
            {
                // With no lun1.bin the area is empty, so the read returns no bytes.
                Assert.Empty(TestDevices.Read(connection, 1));

                var buf = new byte[2048];
                // The result is the next read address, 0 + 2048 - 9 = 2039; at 3000, the end of
                // the area, the page carries no data and the result wraps to 0.
                Assert.Equal(2039u, connection.FastRead2(5, buf, 0, 2048));
                Assert.Equal(epochs.Take(2039), buf.Skip(9));
                Assert.Equal(0u, connection.FastRead2(5, buf, 3000, 2048));

                // FASTREAD queues both pages at once but First takes only page 1, so page 2 stays
                // queued for GetExcessBulkData and carries the remaining 3000 - 2039 = 961 bytes.
                byte[] first = connection.FastRead(5).First().ToArray();
                Assert.Equal(1, first[0]);
                Assert.Equal(2048, connection.GetExcessBulkData(5, buf, 0, 2048));
                Assert.Equal(2, buf[0]);
                Assert.Equal(epochs.Skip(2039), buf.Skip(9).Take(961));

                // A plain read returns the stored bytes at offsets 10 to 29.
                Assert.Equal(epochs.Skip(10).Take(20), connection.Read(5, 10, 20));
            }
        }
    }
}
