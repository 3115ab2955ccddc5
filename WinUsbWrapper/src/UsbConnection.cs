/*
 * Wraps an open WinUSB device. Commands and 32-bit variable reads and writes go over vendor
 * control transfers, and the first pipe is kept as a reader for the firmware, metadata and LUN
 * transfers that derived classes implement. This base class only configures that pipe and disposes
 * the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using MadWizard.WinUSBNet;
using Utils.Logging;
using Utils;
using Utils.ProgressTaskManager;

namespace WinUsbWrapper
{
    public abstract class UsbConnection : IDisposable
    {
        public const byte LOG_HEADER_SYNC_BYTE = 0x1e;
        public const uint LOG_HEADER_LENGTH = 9;
        public const uint BLOCK_HEADER_LENGTH = 8;

        protected USBDevice device;
        protected USBPipe reader;

        public abstract void WriteFirmware(byte[] firmware, ProgressTask task = null, ILogger logger = null);
        public abstract IEnumerable<byte[]> ReadMetadata(ProgressTask task = null, ILogger logger = null);
        public abstract void WriteMetadata(byte[] metadata, ProgressTask task = null, ILogger logger = null);
        public abstract void ReadLun(int lun, Stream stream, ProgressTask task = null, ILogger logger = null);

        protected UsbConnection(USBDevice device)
        {
            this.device = device;
            // Takes the device's first pipe as the reader; First throws if the device exposes no
            // pipes.
            this.reader = device.Pipes.First();

            // The pipe policy is set once here and applies to every later read: partial reads are
            // turned off and transfers time out after 1000 milliseconds.
            reader.Policy.AllowPartialReads = false;
            reader.Policy.PipeTransferTimeout = 1000;
        }

        public USBDeviceDescriptor Descriptor { get { return device.Descriptor; } }

        public virtual string ReadSerialNumber()
        {
            if (Descriptor != null)
                return Descriptor.SerialNumber;
            else
                return "";
        }

        /// <summary>
        /// Builds a bracketed tag for log lines from the serial number, falls back to the
        /// descriptor's full name, and then to an empty string. Any exception, including one from
        /// an overridden ReadSerialNumber, also yields an empty string, so building the prefix
        /// cannot throw.
        /// </summary>
        protected string GetLogPrefix()
        {
            try
            {
                String serial = ReadSerialNumber();
                if (!string.IsNullOrEmpty(serial))
                    return "[" + serial + "] ";
                else if (Descriptor != null)
                    return "[" + Descriptor.FullName + "] ";
                else
                    return "";
            }
            catch { return ""; }
        }

        public void Dispose()
        {
            device.Dispose();
        }

        public void Init(int type)
        {
            // Request type 0x40 is a host-to-device vendor request addressed to the device; the
            // init code travels in the value field and there is no data stage.
            device.ControlOut(0x40, 0x01, type, 0);
        }

        public uint Get(int addressSpace, int key)
        {
            // Asks for exactly 4 bytes and decodes them in host byte order, so on little-endian
            // Windows the bytes 01 00 00 00 read as 1.
            return BitConverter.ToUInt32(device.ControlIn(0xc0, 0x04, addressSpace, key, 4), 0);
        }

        public void Put(int addressSpace, int key, uint value)
        {
            // Sends the value as 4 bytes in host byte order, the same encoding that Get decodes.
            byte[] data = BitConverter.GetBytes(value);
            device.ControlOut(0x40, 0x05, addressSpace, key, data);
        }

        public void Reenumerate()
        {
            device.ControlOut(0x40, 0x0c, 0, 0);
        }

        public void Serialize(byte[] buf)
        {
            device.ControlOut(0x40, 0x0a, 0, 0, buf);
        }

        public void Calibrate(uint value)
        {
            byte[] data = BitConverter.GetBytes(value);
            // Uses the same 4-byte encoding as Put, but with zero in the value and index fields.
            device.ControlOut(0x40, 0x0b, 0, 0, data);
        }
    }
}
