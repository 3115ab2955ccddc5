using MadWizard.WinUSBNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Utils;
using Utils.Logging;
using Utils.ProgressTaskManager;
using WinUsbWrapper;

namespace Quadetro
{
    public class Usb
    {
        public const int MMC_BLOCKLEN = 512;
        public const uint MMC_METADATA_BLOCKLEN = 4096;

        /// <summary>
        /// Open an existing connection to the USB device.
        /// </summary>
        /// <param name="deviceInfo">The USB device information.</param>
        /// <returns>A UsbConnection instance.</returns>
        public static WinUsbWrapper.UsbConnection Open(MadWizard.WinUSBNet.USBDeviceInfo deviceInfo)
        {
            return new Connection(new MadWizard.WinUSBNet.USBDevice(deviceInfo));
        }

        /// <summary>
        /// Open an existing connection to the USB device.
        /// </summary>
        /// <param name="devicePath">The USB device path.</param>
        /// <returns>A UsbConnection instance.</returns>
        public static WinUsbWrapper.UsbConnection Open(string devicePath)
        {
            return new Connection(new MadWizard.WinUSBNet.USBDevice(devicePath));
        }

        public class Connection : UsbConnection
        {
            private const byte VENDOR_REQUEST_OUT = 0x40;
            private const byte VENDOR_REQUEST_IN = 0xC0;
            private const int BLOCK_SEQNUM_INDEX = 0;
            private const int BLOCK_LENGTH_INDEX = 2;
            private const int BLOCK_HEADER_SIZE = 8;
            private const int MAX_BLOCK_DATA_LENGTH = 504;
            private const int MAX_WRITE_LENGTH = 4220;
            private const uint LOG_HEADER_SIZE = 9;
            private const byte LOG_RECORD_VERSION = 30;
            private const uint LOG_RECORD_TYPE_USER = 6;
            private const int LOG_READ_CHUNK_SIZE = 4096;
            private const int INTERNAL_LOG_LUN = 1;
            private const int EXTERNAL_LOG_LUN = 5;

            internal Connection(MadWizard.WinUSBNet.USBDevice device)
                : base(device)
            {
            }

            /// <summary>
            /// Read one or more MMC blocks into a buffer.
            /// </summary>
            /// <param name="lun">The logical unit number (LUN) where the blocks will be read from.</param>
            /// <param name="address">The address (must be a multiple of 512 bytes) where the blocks will be read from.</param>
            /// <param name="buffer">Byte array that read blocks will be put into.</param>
            /// <param name="offset">The index in buffer to the point which read operation will put blocks into.</param>
            /// <param name="length">The amount of read blocks, in bytes, must be a multiple of 512.</param>
            /// <param name="task">ProgressTask associated with the read task.</param>
            /// <param name="logger">The logger.</param>
            public void ReadBlocks(int lun, uint address, byte[] buffer, int offset,
                int length, ProgressTask task = null, ILogger logger = null)
            {
                // The device addresses whole blocks, so unaligned input is refused before anything
                // is sent.
                if (address % MMC_BLOCKLEN != 0)
                    throw new ArgumentOutOfRangeException("address", "Must be a multiple of 512 bytes.");
                if (length % MMC_BLOCKLEN != 0)
                    throw new ArgumentOutOfRangeException("length", "Must be a multiple of 512 bytes.");
                // The request holds two little-endian uints: the start block number, then the
                // block count.
                using (MemoryStream requestBuffer = new MemoryStream(8))
                {
                    using (BinaryWriter input = new BinaryWriter(requestBuffer))
                    {
                        uint endAddress = address + (uint)length;
                        int currentCount = 0;
                        int retries = 0;
                        int totalRetries = 0;
                        while (address < endAddress)
                        {
                            try
                            {
                                // clear the reader pipe
                                reader.Flush();
                                // Each request covers at most 128 blocks, so 128 * 512 = 65536
                                // bytes; a 300-block read becomes requests of 128, 128 and 44
                                // blocks.
                                currentCount = (int)Math.Min(endAddress - address, Usb.MMC_BLOCKLEN * 128);
                                // Rewinding reuses the same 8-byte request for every chunk instead
                                // of allocating a new one.
                                input.Seek(0, SeekOrigin.Begin);
                                // The device takes a block index, so byte address 4096 is sent as
                                // block 8.
                                input.Write(address / Usb.MMC_BLOCKLEN);
                                input.Write((uint)(currentCount / Usb.MMC_BLOCKLEN));
                                device.ControlOut(
                                    VENDOR_REQUEST_OUT,
                                    (byte)USB_REQUEST_CODE.READ,
                                    (byte)lun, 0, requestBuffer.GetBuffer());
                                // The address and offset advance by what the reader returned, so a
                                // short read makes the next request start where this one stopped.
                                currentCount = reader.Read(buffer, offset, currentCount);
                                address += (uint)currentCount;
                                offset += currentCount;
                                // The retry count resets after each successful chunk, so every
                                // chunk gets one retry, while totalRetries counts every failure
                                // across the whole call.
                                retries = 0;
                            }
                            catch (Exception ex)
                            {
                                totalRetries += 1;
                                retries += 1;
                                // log read failure
                                if (logger != null)
                                    logger.Error(GetLogPrefix() + "ReadBlocks() failure. Address: " + address +
                                        " Requested Size: " + length + " Retry: " + totalRetries, ex);
                                // A second failure in a row on the same chunk rethrows; the first
                                // only logs and loops to resend the same request.
                                if (1 < retries)
                                    throw;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Read one or more MMC blocks.
            /// </summary>
            /// <param name="lun">The logical unit number (LUN) where the blocks will be read from.</param>
            /// <param name="address">The address (must be a multiple of 512 bytes) where the blocks will be read from.</param>
            /// <param name="length">The read stream length in bytes, must be a multiple of 512.</param>
            /// <param name="task">ProgressTask associated with the read task.</param>
            /// <param name="logger">The logger.</param>
            private byte[] ReadBlocks(int lun, uint address, uint length,
                ProgressTask task = null, ILogger logger = null)
            {
                // The length is a byte count and must be a multiple of 512; the overload it calls
                // checks this.
                byte[] buffer = new byte[(int)length];
                ReadBlocks(lun, address, buffer, 0, (int)length, task, logger);
                return buffer;
            }

            /// <summary>
            /// Write to the USB device memory.
            /// </summary>
            /// <param name="lun">Logical Unit Number.</param>
            /// <param name="address">The target memory address.</param>
            /// <param name="payload">The data to be written.</param>
            /// <param name="offset">The position in payload where write begins.</param>
            /// <param name="count">The number of bytes to be written.</param>
            /// <param name="logger">The logger.</param>
            /// <returns>The number of bytes written.</returns>
            public int Write(int lun, uint address, byte[] payload, int offset, int count,
                ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                    logger.Info(GetLogPrefix() + "Write()"
                        + " lun: " + lun
                        + " address: " + address
                        + " payload length: " + payload.Length
                        + " payload offset: " + offset
                        + " payload count:  " + count);
                // The request is a 4-byte address followed by the payload bytes, so it needs 4 +
                // count bytes.
                using (MemoryStream requestBuffer = new MemoryStream(4 + count))
                {
                    using (BinaryWriter input = new BinaryWriter(requestBuffer))
                    {
                        int maxBytes = MAX_WRITE_LENGTH;
                        // The count is checked before anything is written to the request or sent
                        // to the device.
                        if (maxBytes < count)
                        {
                            string msg = string.Format("Write length must be {0} bytes or less.", maxBytes);
                            throw new ArgumentOutOfRangeException("count", msg);
                        }
                        try
                        {
                            input.Write(address);
                            input.Write(payload, offset, count);
                            device.ControlOut(
                                VENDOR_REQUEST_OUT,
                                (byte)USB_REQUEST_CODE.WRITE,
                                (byte)lun, 0, requestBuffer.GetBuffer());
                        }
                        catch (Exception ex)
                        {
                            // log write failure
                            if (logger != null)
                                logger.Error(GetLogPrefix() + "Write() failure." +
                                    " Address: " + address +
                                    " Requested Size: " + count, ex);
                            // Write failures are logged and rethrown with no retry, unlike reads.
                            throw;
                        }
                    }
                }
                // This is the requested count; it is returned after ControlOut finishes without
                // throwing.
                return count;
            }

            /// <summary>
            /// Write log records to the device.
            /// </summary>
            /// <param name="lun">The logical unit number.</param>
            /// <param name="address">The target memory address.</param>
            /// <param name="payload">The data to be written.</param>
            /// <param name="logger">The logger.</param>
            /// <returns>The number of bytes written.</returns>
            public int Write(int lun, uint address, byte[] payload,
                ProgressTask task = null, ILogger logger = null)
            {
                // This writes the whole payload, so payload.Length must not go over 4220 bytes.
                return Write(lun, address, payload, 0, payload.Length, task, logger);
            }

            /// <summary>
            /// Write firmware to the USB device.
            /// </summary>
            /// <param name="firmware">The firmware to be written.</param>
            /// <param name="logger">The logger.</param>
            public override void WriteFirmware(byte[] firmware, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null) logger.Info(GetLogPrefix() + "WriteFirmware()");
                // Firmware goes to LUN 0 in 512-byte writes at matching byte addresses; a
                // 1300-byte image becomes writes of 512, 512 and 276 bytes.
                for (int address = 0; address < firmware.Length; address += MMC_BLOCKLEN)
                {
                    int length = Math.Min(firmware.Length - address, MMC_BLOCKLEN);
                    Write(Interface.LUN_FIRMWARE, (uint)address, firmware, address, length, task, logger);
                }
            }

            /// <summary>
            /// Each 512-byte block starts with an 8-byte header holding a sequence number at byte 0
            /// and a data length at byte 2; only the data bytes are kept.
            /// </summary>
            private void StripBlockHeaders(ref byte[] dst, byte[] src)
            {
                int dstIndex = 0;
                for (int srcIndex = 0; srcIndex < src.Length; srcIndex += MMC_BLOCKLEN)
                {
                    UInt16 sequenceNumber = BitConverter.ToUInt16(src, srcIndex + BLOCK_SEQNUM_INDEX);
                    UInt16 blockLength = BitConverter.ToUInt16(src, srcIndex + BLOCK_LENGTH_INDEX);
                    // A zero sequence number or a length over 504 (512 minus the 8-byte header)
                    // marks the end of valid data, and the blocks after it are ignored.
                    if (sequenceNumber == 0x00 || blockLength > MAX_BLOCK_DATA_LENGTH)
                        break;
                    // The same array can be both src and dst, because dstIndex never passes
                    // srcIndex and BlockCopy allows overlapping ranges.
                    Buffer.BlockCopy(src, srcIndex + BLOCK_HEADER_SIZE, dst, dstIndex, blockLength);
                    dstIndex += blockLength;
                }
                // The array is trimmed to the bytes that were kept; three full blocks give 3 * 504
                // = 1512 bytes.
                Array.Resize(ref dst, dstIndex);
            }

            /// <summary>
            /// Read all log record payloads from the device.
            /// </summary>
            /// <param name="logger">The logger.</param>
            /// <returns>An array of data buffers.</returns>
            public override IEnumerable<byte[]> ReadMetadata(ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null) logger.Info(GetLogPrefix() + "ReadMetadata()");

                // The metadata area is the first 4096 bytes of LUN 1, which is eight 512-byte
                // blocks.
                byte[] buffer = ReadBlocks(INTERNAL_LOG_LUN, 0, MMC_METADATA_BLOCKLEN, task, logger);
                StripBlockHeaders(ref buffer, buffer);
                if (buffer == null)
                    yield break;

                uint pos = 0;
                for (; ; )
                {
                    // must be able to read at least a record header
                    if (!IsValidLogHeader(buffer, offset: pos)) yield break;

                    // The little-endian payload length sits at bytes 6 and 7 of the 9-byte record
                    // header.
                    ushort totalLength = BitConverter.ToUInt16(buffer, (int)pos + 6);

                    // copy out the record payload
                    if (IsValidLogHeader(buffer, offset: pos, typeDesired: LOG_RECORD_TYPE_USER))
                    {
                        byte[] payload = new byte[totalLength];
                        Buffer.BlockCopy(buffer, (int)(pos + LOG_HEADER_SIZE - 1), payload, 0, payload.Length);
                        yield return payload;
                    }

                    // advance to the next record header
                    pos += (uint)totalLength + LOG_HEADER_SIZE;

                    // stop yielding data at the end of read buffer
                    if (buffer.Length <= pos) yield break;
                }
            }

            /// <summary>
            /// Peek inside the log record to determine if the record is valid.
            /// </summary>
            /// <param name="buf">The data buffer.</param>
            /// <param name="offset">Where the log record starts.</param>
            /// <param name="typeDesired">The type of log record expected. This is useful to filter out empty or invalid records.</param>
            private bool IsValidLogHeader(byte[] buf, uint offset, uint? typeDesired = null)
            {
                // must have at least entire header
                if (buf.Length < offset + LOG_HEADER_SIZE) return false;

                byte recordVersion = buf[offset];
                byte recordType = buf[offset + 1];
                ushort totalLength = BitConverter.ToUInt16(buf, (int)offset + 6);

                // shortcut validation if the record is the wrong type
                if (recordVersion != LOG_RECORD_VERSION)
                    return false;
                if (typeDesired.HasValue && recordType != typeDesired)
                    return false;

                // the log payload must be contained within the available bytes left in the buffer
                return offset + LOG_HEADER_SIZE - 1 + totalLength <= buf.Length;
            }

            /// <summary>
            /// Update (or create) log records from the data and size provided.
            /// Note: this is not protected by any locking because there is no shared state.
            /// </summary>
            /// <param name="metadata">The device metadata contained; timestamp, log key, description, record names.</param>
            /// <param name="logger">The logger.</param>
            public override void WriteMetadata(byte[] metadata, ProgressTask task = null, ILogger logger = null)
            {
                // A null metadata array is ignored and nothing is written or logged.
                if (metadata == null)
                    return;
                if (logger != null)
                    logger.Info(GetLogPrefix() + "WriteMetadata() metadata length: " + metadata.Length);
                // Metadata goes to address 0 of LUN 1, which is the area ReadMetadata reads; it is
                // limited to 4220 bytes by Write.
                Write(INTERNAL_LOG_LUN, 0, metadata, task, logger);
            }

            /// <summary>
            /// Copy the contents of a LUN buffer into a stream.
            /// </summary>
            /// <param name="lun">The logical unit number (LUN).</param>
            /// <param name="stream">The output stream.</param>
            /// <param name="logger">The logger.</param>
            public override void ReadLun(int lun, Stream stream, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                    logger.Info(GetLogPrefix() + "ReadLun() lun: " + lun);
                switch (lun)
                {
                    case Interface.LUN_FIRMWARE:
                        byte[] FWVersionBuffer;
                        // Block 255 of LUN 0 is read first, and its byte 496 decides how much of
                        // LUN 0 is copied.
                        FWVersionBuffer = ReadBlocks(lun, 255 * MMC_BLOCKLEN, MMC_BLOCKLEN, task, logger);
                        if (FWVersionBuffer[496] == 0x00)
                            FWVersionBuffer = ReadBlocks(lun, 0, 0x7E000, task, logger);		//Okay to read maximum, device will just ignore extra reads
                        else
                            FWVersionBuffer = ReadBlocks(lun, 0, 0x5E000, task, logger);		//Okay to read maximum, device will just ignore extra reads
                        // The firmware area is copied as read, with its block headers still in
                        // place.
                        stream.Write(FWVersionBuffer, 0, FWVersionBuffer.Length);
                        break;
                    case INTERNAL_LOG_LUN:
                    case EXTERNAL_LOG_LUN:
                        byte[] buffer = new byte[LOG_READ_CHUNK_SIZE];
                        uint logs_end;
                        if (INTERNAL_LOG_LUN == lun)
                            logs_end = Get(Interface.ADDRESS_SPACE_READONLY, Interface.VAR_LOG_BLOCK_COUNT);
                        else if (EXTERNAL_LOG_LUN == lun)
                            logs_end = Get(Interface.ADDRESS_SPACE_READONLY, Interface.VAR_EPOCH_LOG_BLOCK_COUNT);
                        else
                            logs_end = 0;

                        logs_end *= MMC_BLOCKLEN;

                        // Reads come in 4096-byte chunks, so the last chunk can go past logs_end
                        // by up to 7 blocks.
                        for (uint pos = 0; pos < logs_end; pos += (uint)buffer.Length)
                        {
                            ReadBlocks(lun, pos, buffer, 0, buffer.Length, task, logger);
                            for (int i = 0; i < buffer.Length; i += MMC_BLOCKLEN)
                            {
                                UInt16 sequenceNumber = BitConverter.ToUInt16(buffer, i + BLOCK_SEQNUM_INDEX);
                                UInt16 blockLength = BitConverter.ToUInt16(buffer, i + BLOCK_LENGTH_INDEX);
                                // The first empty or bad block ends the whole read with a return.
                                // An empty block ends it without logging, and any later blocks are
                                // not read.
                                if (sequenceNumber == 0x0000 || blockLength > MAX_BLOCK_DATA_LENGTH)
                                {
                                    if (sequenceNumber != 0x0000 && logger != null)
                                        logger.Error(GetLogPrefix() + "Bad data block detected! begin: " + pos + " :: blockLen: " + blockLength + " :: sequenceNumber: " + sequenceNumber);
                                    return;
                                }
                                // Progress moves by data bytes, not counting the headers.
                                if (task != null) { task.Current += blockLength; }
                                stream.Write(buffer, i + BLOCK_HEADER_SIZE, blockLength);
                            }
                        }
                        break;
                    default:
                        // Only LUNs 0, 1 and 5 can be read.
                        throw new NotSupportedException(string.Format("LUN {0} read is not supported.", lun));
                }
            }

            public override string ReadSerialNumber()
            {
                try
                {
                    // The serial number is asked for as a 13-byte vendor request and read as
                    // ASCII.
                    var ret = device.ControlIn(
                        VENDOR_REQUEST_IN,
                        (byte)USB_REQUEST_CODE.GET_SERIAL_NUMBER, 0, 0, Interface.SERIAL_NUMBER_SIZE);
                    return ASCIIEncoding.ASCII.GetString(ret);
                }
                catch
                {
                    // If the vendor request fails for any reason, the serial number from the
                    // standard USB descriptor is used instead.
                    return device.Descriptor.SerialNumber;
                }
            }
        }
    }
}
