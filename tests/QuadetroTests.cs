/*
 * Exercises the USB device interfaces against simulated devices set up through TestDevices, which
 * registers a device path with a serial and fills or reads numbered storage areas. The tests cover
 * the variable tables, chunked log reads with progress, metadata and firmware round trips, size
 * checks on block transfers and the fallback for reading a serial number. Each test creates its
 * own TestDevices and opens its connection inside using, so the connection is disposed at the end.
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
    public class QuadetroTests
    {
        /// <summary>
        /// Subclasses expose the variables dictionary through a public property so the test can
        /// walk every name.
        /// </summary>
        private class QuadetroNames : Quadetro.Interface
        {
            public Dictionary<string, VariableId> All { get { return variables; } }
        }

        private class CytaraNames : Cytara.Interface
        {
            public Dictionary<string, VariableId> All { get { return variables; } }
        }

        [Fact]
        public void Interfaces_NameEveryVariableByItsLabel()
        {
            // Names from both interfaces are checked against the Quadetro label table, indexed
            // first by address space and then by key.
            foreach (var names in new[] { new QuadetroNames().All, new CytaraNames().All })
            {
                var labels = new Quadetro.Interface().VAR_LABELS;
                foreach (var v in names)
                    Assert.Equal(v.Key, labels[v.Value.addressSpace][v.Value.key]);
            }
            var cytara = new Cytara.Interface();
            var id = cytara.LookupVariable("battery_voltage");
            Assert.True(cytara.VAR_ISFLOAT[id.addressSpace][id.key]);
            Assert.False(cytara.VAR_ISFLOAT[0][Quadetro.Interface.VAR_LOG_SIZE]);
        }

        [Fact]
        public void Cytara_OpensAndDownloadsLogsAcrossChunks()
        {
            var devices = new TestDevices();
            string path = devices.Add("c", "cytara", "CYT0000000001");
            byte[] log = TestDevices.Bytes(10000, 1);
            byte[] epochs = TestDevices.Bytes(600, 2);
            TestDevices.Area(path, 1, log);
            TestDevices.Area(path, 5, epochs);
            using (var connection = Cytara.Usb.Open(Enumerator.GetDevices().Single()))
            {
                var task = new ProgressTask();
                Assert.Equal(log, TestDevices.Read(connection, 1, task));
                // The progress task must end at 10000, the full length of the log read.
                Assert.Equal(10000, task.Current);
                Assert.Equal(epochs, TestDevices.Read(connection, 5));
                Assert.Equal("CYT0000000001", connection.ReadSerialNumber());
                // Area 2 cannot be read through a Cytara connection.
                Assert.Throws<NotSupportedException>(() => TestDevices.Read(connection, 2));
            }
        }

        [Fact]
        public void Metadata_WrittenThenReadBackThroughBlocks()
        {
            var devices = new TestDevices();
            string path = devices.Add("q", "quadetro", "QUA0000000001");
            // Two type-6 records, one with a 600-byte payload, surround a type-21 record.
            byte[] metadata = LogBytes.Record(6, 1, TestDevices.Bytes(600, 3))
                .Concat(LogBytes.Record(21, 2, new byte[] { 3 }))
                .Concat(LogBytes.Record(6, 3, new byte[] { 4, 5, 6 })).ToArray();
            using (var connection = Quadetro.Usb.Open(path))
            {
                connection.WriteMetadata(metadata);
                // Only the payloads of the type-6 records come back, with the 600-byte payload
                // whole.
                var records = connection.ReadMetadata().ToArray();
                Assert.Equal(2, records.Length);
                Assert.Equal(TestDevices.Bytes(600, 3), records[0]);
                Assert.Equal(new byte[] { 4, 5, 6 }, records[1]);
            }
        }

        [Fact]
        public void Firmware_WrittenAndReadInTheSizeBlock255Names()
        {
            var devices = new TestDevices();
            string path = devices.Add("q", "quadetro", "QUA0000000001");
            byte[] firmware = TestDevices.Bytes(1300, 4);
            using (var connection = Quadetro.Usb.Open(path))
            {
                connection.WriteFirmware(firmware);
                // Area 0 stores exactly the bytes written, while reading area 0 returns 0x5E000
                // bytes with the firmware at the start.
                Assert.Equal(firmware, TestDevices.Area(path, 0));
                byte[] small = TestDevices.Read(connection, 0);
                Assert.Equal(0x5E000, small.Length);
                Assert.Equal(firmware, small.Take(1300));

                // A firmware of 255 * 512 + 497 = 131057 bytes makes the read of area 0 return
                // 0x7E000 bytes instead.
                connection.WriteFirmware(new byte[255 * 512 + 497]);
                Assert.Equal(0x7E000, TestDevices.Read(connection, 0).Length);
            }
        }

        [Fact]
        public void Transfers_RefuseBadSizes()
        {
            var devices = new TestDevices();
            string path = devices.Add("q", "quadetro", "QUA0000000001");
            using (var connection = (Quadetro.Usb.Connection)Quadetro.Usb.Open(path))
            {
                var buffer = new byte[1024];
                // A size of 100, whether passed as the block argument or as the count, is
                // rejected.
                Assert.Throws<ArgumentOutOfRangeException>(() => connection.ReadBlocks(0, 100, buffer, 0, 512));
                Assert.Throws<ArgumentOutOfRangeException>(() => connection.ReadBlocks(0, 512, buffer, 0, 100));
                // Writes stop at 4220 bytes: one byte more throws, and exactly 4220 returns the
                // count written.
                Assert.Throws<ArgumentOutOfRangeException>(() => connection.Write(0, 0, new byte[4221]));
                Assert.Equal(4220, connection.Write(2, 0, new byte[4220]));
                // The zero bytes written to area 2 read back as zeros.
                connection.ReadBlocks(2, 512, buffer, 0, 1024);
                Assert.Equal(new byte[1024], buffer);
            }
        }

        [Fact]
        public void ReadSerialNumber_FallsBackToTheDescriptor()
        {
            var devices = new TestDevices();
            string vendor = devices.Add("v", "quadetro", "QUA7");
            string descriptor = devices.Add("d", "quadetro", "QUA7", "serialrequest=no");
            // With the vendor request the serial comes back padded with trailing spaces, and with
            // serialrequest=no it is the descriptor string as given.
            using (var connection = Quadetro.Usb.Open(vendor))
                Assert.Equal("QUA7         ", connection.ReadSerialNumber());
            using (var connection = Quadetro.Usb.Open(descriptor))
                Assert.Equal("QUA7", connection.ReadSerialNumber());
        }
    }
}
