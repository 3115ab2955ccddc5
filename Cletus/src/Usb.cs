/*
 * Drives a device over WinUSB: vendor control requests start each read or write, and a bulk reader
 * inherited from the base connection carries the data back. Log and epoch-data downloads page
 * through FASTREAD2, feeding each page's next-address result into the following request. They fall
 * back to the streaming FASTREAD command when a bulk read fails with native error code 31
 * somewhere in the exception's inner chain. Every downloaded page goes through ProcessLogBuffer,
 * which checks its sequence number and length and appends its payload to the caller's stream. The
 * sequence state is passed by reference, so it spans the whole download. Metadata, firmware and
 * EEPROM use plain addressed reads and writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using MadWizard.WinUSBNet;

using Utils;
using Utils.Logging;
using Utils.ProgressTaskManager;

namespace Cletus
{
    public class Usb
    {
        /// <summary>
        /// Wraps the device info in a WinUSBNet USBDevice and hands it to Connection; because the
        /// Connection constructor is internal, callers outside this assembly get a connection only
        /// through this method.
        /// </summary>
        public static WinUsbWrapper.UsbConnection Open(MadWizard.WinUSBNet.USBDeviceInfo deviceInfo)
        {
            return new Connection(new USBDevice(deviceInfo));
        }

		// ___________________________________________________________________________________|

        public class Connection : WinUsbWrapper.UsbConnection
        {
            internal Connection(USBDevice device)
                : base(device)
            {
            }

			// ________| FASTREAD (LUN 5) |________________________________________________
            public IEnumerable<byte[]> FastRead(int lun, ProgressTask task = null, ILogger logger = null)
            {
                // As an iterator, none of this body, including the log line and the control
                // request, runs until the caller starts enumerating.
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "FastRead() lun:" + lun);
                }

                // One page-sized buffer is reused for every yielded page, so a caller must consume
                // or copy each array before moving the enumerator on; the next read overwrites it.
                byte[] buf = new byte[Interface.DATA_BYTES_PER_PAGE];

                reader.Flush();
                // The raised timeout is set on the device itself and stays in force for every
                // later control transfer on this connection.
                device.ControlPipeTimeout = 10000;
                // Request 16 carries the LUN as its value and has no data stage; the pages are
                // then read from the bulk pipe below.
                device.ControlOut(0x40, 16, lun, 0);

                // The loop has no end condition of its own: it yields pages until a bulk read
                // throws, which ends the sequence without an error, or until the caller stops
                // enumerating, as FastReadLun does when a page fails its checks.
                while (true)
                {
                    try
                    {
                        reader.Read(buf);
                    }
                    catch (Exception)
                    {
                        yield break;
                    }

                    yield return buf;
                }
            }

			// ________| READ (LUN 0, 2) |________________________________________________
            public byte[] Read(int lun, uint address, uint length, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "Read() lun:" + lun + " address: " + address + " length: " + length);
                }

                // The whole result is allocated up front, so length decides memory use; a length
                // of zero still sends the request and returns an empty array without any bulk
                // read.
                byte[] buffer = new byte[length];

                // The request payload is the address followed by the length, each written by
                // BinaryWriter as 4 little-endian bytes; with capacity 8 and exactly 8 bytes
                // written, GetBuffer hands ControlOut an 8-byte array.
                using (MemoryStream stream = new MemoryStream(8))
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        try
                        {
                            reader.Flush();
                            writer.Write(address);
                            writer.Write(length);
                            device.ControlOut(0x40, 6, lun, 0, stream.GetBuffer());
                        }
                        catch (Exception e)
                        {
                            if (logger != null)
                            {
                                logger.Error(GetLogPrefix() + "Read() failure. Address: " + address + " Requested Size: " + length, e);
                            }

                            throw;
                        }
                    }
                }

                // Data is read in chunks of at most 65536 bytes, and the loop advances by what the
                // reader actually returned, so short reads just take more passes; for a length of
                // 150000 with full reads the chunks are 65536, 65536 and 18928.
                for (int i = 0; i < length; )
                {
                    int count = Math.Min((int)length - i, 65536);
                    count = reader.Read(buffer, i, count);

                    i += count;

                    if (task != null)
                    {
                        // Progress advances by bytes received, the same unit ProcessLogBuffer uses
                        // when it adds payload bytes.
                        task.Current += count;
                    }
                }

                return buffer;
            }

			// ________| ReadLun (FASTREAD w/FASTREAD2 fallback) |__________________
            private bool ProcessLogBuffer(
                byte[] buf,
                ref int numPages,
                ref int actualLogSize,
                ref uint lastSequence,
                ref bool consecutiveSequenceNumber,
                Stream stream,
                ProgressTask task = null,
                ILogger logger = null)
            {
                // Returns true only when the page is accepted and its payload written to stream.
                // The ref arguments belong to the caller, so one set of sequence state spans every
                // page of a download, including across the FASTREAD2-to-FASTREAD fallback.
                if (buf.Length == 0)
                {
                    return false; // nothing to process
                }

                if (buf.Length != Interface.DATA_BYTES_PER_PAGE)
                {
                    return false; // malformed buffer
                }

                // The page number is the first three bytes, little-endian: bytes 0x95, 0x02, 0x00
                // give 0x000295.
                uint seq = 0;
                seq += (uint)buf[0]; 
                seq += (uint)buf[1] << 8;
                seq += (uint)buf[2] << 16;

                // A page must be numbered one more than the last. A page repeating the last number
                // is accepted once, flagged, and its payload is still written below; a second
                // repeat in a row, or any other gap, logs an error and rejects the page. After
                // 0x294, pages 0x295, 0x295, 0x296 all pass, while 0x295, 0x295, 0x295 fails on
                // the third.
                if (seq != lastSequence + 1)
                {
                    // a real bug I experienced on the Bolt, is that on the first fastread2 packet,
                    // the first page has a repeat sequence number
                    // ex:  0x0295 0x0295 0x0296 ~
                    // If this is encountered, then subsequent prducts will all be off by one,
                    // so here we are detecting that bug and marking it and fixing it
                    // by ignoring the repeat
                    if (!consecutiveSequenceNumber && seq == lastSequence)
                    {
                        consecutiveSequenceNumber = true;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.Error(GetLogPrefix() + "Got sequence out of order: Device# " + Descriptor.SerialNumber + " : last sequence " + lastSequence + " : current sequence " + seq);
                        }

                        return false;
                    }
                }
                else
                {
                    consecutiveSequenceNumber = false;
                }

                // Sequence and page count are updated before the length check, so a page rejected
                // for its length still advances lastSequence and numPages.
                lastSequence = seq;

                numPages++;

                // The stored page length includes the metadata header, so the payload is that
                // value minus METADATA_SIZE. A stored value below METADATA_SIZE goes negative, and
                // one larger than the buffer holds overshoots; both reject the page.
                int payloadLen = BitConverter.ToUInt16(buf, Interface.METADATA_PAGLEN_OFFSET) - Interface.METADATA_SIZE;
                if ((payloadLen < 0) || (payloadLen > buf.Length - Interface.METADATA_SIZE))
                {
                    if (logger != null)
                    {
                        logger.Error(
                            GetLogPrefix() + "ProcessLogBuffer() Bad Page: Device# " + Descriptor.SerialNumber 
                            + " : page # " + numPages + " : size " + payloadLen);

                        // A page with a bad length is dumped in hex, 16 bytes per line, each line
                        // led by its 4-digit hex offset.
                        logger.Debug(string.Format("Dumping {0} byte buffer:", buf.Length));
                        for (int i = 0; i < buf.Length; i += 16)
                        {
                            string str = string.Format(" {0:X04}:", i);
                            for (int j = 0; j < 16 && (i + j) < buf.Length; ++j)
                            {
                                str += string.Format(" {0:X02}", buf[i + j]);
                            }
                            logger.Debug(str);
                        }
                    }
                    return false;
                }

                actualLogSize += payloadLen;

                if (task != null)
                {
                    task.Current += payloadLen;
                }

                // Only the bytes after the metadata header reach the output, so the stream holds
                // the page payloads back to back without their headers.
                stream.Write(buf, Interface.METADATA_SIZE, payloadLen);

                return true;
            }

            /// <summary>
            /// Sequence state lives in these locals and carries into the FASTREAD fallback, so
            /// FASTREAD pages must continue the numbering already seen. When nothing was accepted
            /// before the fallback, the first page must be numbered 1, or 0 through the repeat
            /// rule, since lastSequence starts at 0.
            /// </summary>
            private void FastReadLun(int lun, Stream stream, ProgressTask task = null, ILogger logger = null)
            {
                Int32 numPages = 0;
                Int32 actualLogSize = 0;
                UInt32 lastSequence = 0;
                bool consecutiveSequenceNumber = false;

                try
                {
                    if (logger != null)
                    {
                        logger.Debug("Attempting Cletus FASTREAD2 download...");
                    }

                    UInt32 address = 0;
                    int len = Interface.DATA_BYTES_PER_PAGE;
                    byte[] buf = new byte[Interface.DATA_BYTES_PER_PAGE];
                    
                    // FASTREAD2 will always request the full buffer size, regardless of
                    // the the actual remaining log size;  it is not necessary to keep
                    // track of the actual log size.
                    do
                    {
                        // The returned value is the device's next-log pointer, fed back as the
                        // address of the following request; the first request starts at 0.
                        address = FastRead2(lun, buf, address, len);

                        if (!ProcessLogBuffer(
                            buf,
                            ref numPages,
                            ref actualLogSize,
                            ref lastSequence,
                            ref consecutiveSequenceNumber,
                            stream,
                            task,
                            logger))
                        {
                            if (logger != null)
                            {
                                logger.Debug("Cletus FASTREAD2 download terminated.");
                            }
                            
                            // A rejected page ends the whole download here; only an exception, not
                            // a bad page, leads to the FASTREAD fallback.
                            return;
                        }

                        // The page read with a zero address is the last one and is kept.
                        if (address == 0)
                        {
                            if (logger != null)
                            {
                                logger.Debug("Cletus FASTREAD2 download completed.");
                            }
                            
                            return;
                        }
                    } while (address > 0);
                }
                catch (Exception ex)
                {
                    Exception current = ex;
                    // Only a Win32Exception found in the inner-exception chain decides the
                    // outcome; an exception with no such inner one is rethrown.
                    while (current.InnerException != null)
                    {
                        if (current.InnerException is System.ComponentModel.Win32Exception)
                        {
                            System.ComponentModel.Win32Exception we = (System.ComponentModel.Win32Exception) current.InnerException;
                            if (we.NativeErrorCode == 31)
                            {
                                break; // fallthrough to FASTREAD
                            }
                            // all other Win32 errors, including cancellation, are rethrown
                            throw;
                        }
                        current = current.InnerException;
                    }
                    // The loop leaves a non-null inner exception here only when it broke on error
                    // 31, and execution then falls through to FASTREAD. A chain that ran out
                    // without any Win32Exception leaves null, and the original exception is
                    // rethrown.
                    if (current.InnerException == null)
                    {
                        throw;
                    }
                }
                                             
                if (logger != null)
                {
                    logger.Debug("Falling back to Cletus FASTREAD download...");
                }

                // FASTREAD fallback
                foreach (byte[] buf in FastRead(lun, task, logger))
                {
                    if (!ProcessLogBuffer(
                        buf,
                        ref numPages,
                        ref actualLogSize,
                        ref lastSequence,
                        ref consecutiveSequenceNumber,
                        stream,
                        task,
                        logger))
                    {
                        if (logger != null)
                        {
                            logger.Debug("Cletus FASTREAD download completed.");
                        }

                        break; // no more 
                    }
                }
            }

            // ________|  FASTREAD 2 (LUN 5) |__________________________________________________

            public UInt32 FastRead2(int lun, byte[] buf, UInt32 address, int length)
            {
                // The real length returned will either be length (if device has
                // enough remaining data) or something less

                int received = 0;
                // The 8-byte command holds the address and then the requested length, each 4 bytes
                // in the machine's byte order from BitConverter.
                byte[] cmd = new byte[8];

                for (int i = 0; i < Interface.METADATA_SIZE; ++i)
                {
                    buf[i] = 0xFF;
                }
                
                Array.Copy(BitConverter.GetBytes(address), 0, cmd, 0, 4);   // documented as 24-bit address, but this is actually a byte count
                Array.Copy(BitConverter.GetBytes(length), 0, cmd, 4, 4);

                device.ControlOut(0x40, 17, lun, 0, cmd);
               
                // The call blocks until exactly length bytes have arrived, however many bulk reads
                // that takes; buf must hold at least length bytes.
                while (received < length)
                {
                    received += reader.Read(buf, received, length - received);
                }

                // The result does not come from the page data but is fetched afresh from the
                // device's read-only variable space. Callers treat zero as the end of the log and
                // any other value as the address for the next call.
                return Get(Interface.ADDRESS_SPACE_READONLY, Interface.VAR_LOG_NEXT_POINTER);
            }

            /// <summary>
            /// Reads exactly length bytes of pending bulk data into buf starting at offset, then
            /// returns length.
            /// </summary>
            public int GetExcessBulkData(int lun, byte[] buf, int offset, int length)
            {
                int received = 0;
                while (received < length)
                {
                    received += reader.Read(buf, offset + received, length - received);
                }

                return received;
            }

            /// <summary>
            /// Continues a FASTREAD2 download whose first page is already in buf and whose next
            /// address came back with it, so no request is sent for that first page.
            /// </summary>
            private void FastRead2Log(byte[] buf, UInt32 address, Stream stream, ProgressTask task = null, ILogger logger = null)
            {
                int numPages = 0;
                int actualLogSize = 0;
                UInt32 lastSequence = 0;
                bool consecutiveSequenceNumber = false; // fix for first page sequence bug

                // lastSequence is seeded with the first page's number minus one so that page
                // passes the consecutive check: page 0x000295 seeds 0x000294. In the default
                // unchecked context, a first page numbered 0 wraps the seed to UInt32.MaxValue,
                // and MaxValue + 1 wraps back to 0, so it still passes.
                lastSequence += (UInt32)buf[0];
                lastSequence += (UInt32)buf[1] << 8;
                lastSequence += (UInt32)buf[2] << 16;
                lastSequence--;

                if (!ProcessLogBuffer(
                    buf,
                    ref numPages,
                    ref actualLogSize,
                    ref lastSequence,
                    ref consecutiveSequenceNumber,
                    stream,
                    task,
                    logger))
                {
                    if (logger != null)
                    {
                        logger.Debug("Cletus FASTREAD2 download terminated.");
                    }

                    return;
                }

                // A zero address from the first request skips the loop, leaving that single page
                // as the whole log; otherwise the page fetched when the address turns zero is
                // still processed before the loop ends.
                while (address > 0)
                {
                    address = FastRead2(Interface.LUN_LOG, buf, address, Interface.DATA_BYTES_PER_PAGE);
                    if (!ProcessLogBuffer(
                        buf,
                        ref numPages,
                        ref actualLogSize,
                        ref lastSequence,
                        ref consecutiveSequenceNumber,
                        stream,
                        task,
                        logger))
                    {
                        if (logger != null)
                        {
                            logger.Debug("Cletus FASTREAD2 download terminated.");
                        }

                        return;
                    }
                }

                if (logger != null)
                {
                    logger.Debug("Cletus FASTREAD2 download completed.");
                }
            }

            /// <summary>
            /// Only the first FASTREAD2 request is guarded, so a failure on a later page propagates
            /// out of FastRead2Log instead of falling back.
            /// </summary>
            private void ReadLog(Stream stream, ProgressTask task = null, ILogger logger = null)
            {
                byte[] buf = new byte[Interface.DATA_BYTES_PER_PAGE];

                UInt32 address = 0x00000000;    // read from beginning

                if (logger != null)
                {
                    logger.Debug("Attempting Cletus FASTREAD2 download...");
                }

                try
                {             
                    address = FastRead2(Interface.LUN_LOG, buf, address, Interface.DATA_BYTES_PER_PAGE);
                }
                catch (Exception ex)
                {                
                    Exception current = ex;
                    while (current.InnerException != null)
                    {
                        if (current.InnerException is System.ComponentModel.Win32Exception)
                        {
                            System.ComponentModel.Win32Exception we = (System.ComponentModel.Win32Exception)current.InnerException;
                            if (we.NativeErrorCode == 31)
                            {
                                if (logger != null)
                                {
                                    logger.Debug("Falling back to Cletus FASTREAD download...");
                                }

                                // FastReadLun starts over with its own FASTREAD2 attempt from
                                // address 0 and only switches to FASTREAD on the same error;
                                // nothing from the failed first request has been written to
                                // stream.
                                FastReadLun(Interface.LUN_LOG, stream, task, logger); // fallthrough to legacy
                                return;
                            }
                            // all other Win32 errors, including cancellation, are rethrown
                            throw;
                        }
                        current = current.InnerException;
                    }
                    // Any exception without a Win32Exception in its inner chain is rethrown as is.
                    throw;
                }

                FastRead2Log(buf, address, stream, task, logger);
            }
        
            /// <summary>
            /// Sends count bytes of payload from offset as one control transfer: a 4-byte
            /// little-endian address followed by the data, in a buffer sized exactly 4 + count so
            /// GetBuffer returns no spare bytes. It returns count as given.
            /// </summary>
            private int Write(int lun, uint address, byte[] payload, int offset, int count, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "Write() lun: " + lun + " address: " + address + " payload length: " + payload.Length + " payload offset: " + offset + " payload count:  " + count);
                }

                using (MemoryStream stream = new MemoryStream(4 + count))
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        try
                        {
                            writer.Write(address);
                            writer.Write(payload, offset, count);
                            device.ControlOut(0x40, 7, lun, 0, stream.GetBuffer());
                        }
                        catch (Exception e)
                        {
                            if (logger != null)
                            {
                                logger.Error(GetLogPrefix() + "Write() failure. Address: " + address + " Requested Size: " + count, e);
                            }

                            throw;
                        }
                    }
                }

                return count;
            }

			// ________| WRITE (LUN 0) |________________________________________________
            private int Write(int lun, uint address, byte[] payload, ProgressTask task = null, ILogger logger = null)
            {
                // Writes the entire payload, starting from offset 0.
                return this.Write(lun, address, payload, 0, payload.Length, task, logger);
            }

		    // ________| IUsbConnection IMPLEMENTATION |______________________________

			// ________| WriteFirmware (INTERNAL ONLY) |______________________________
            public sealed override void WriteFirmware(byte[] firmware, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "WriteFirmware()");
                }

                // The image goes out in MAX_WRITE_SIZE chunks, each addressed by its byte offset;
                // an image two and a half chunks long takes three writes, the last one half size,
                // and an empty image sends nothing.
                for (int i = 0; i < firmware.Length; i += Interface.MAX_WRITE_SIZE)
                {
                    int length = Math.Min(firmware.Length - i, Interface.MAX_WRITE_SIZE);
                    this.Write(Interface.LUN_FIRMWARE, (uint) i, firmware, i, length);
                }
            }

			// ________| ReadMetadata |________________________________________________
            public sealed override IEnumerable<byte[]> ReadMetadata(ProgressTask task = null, ILogger logger = null)
            {
                // As an iterator, it contacts the device only once the caller starts enumerating.
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "ReadMetadata()");
                }

                // LOG_SIZE gives the metadata size; zero means there is nothing to return, and the
                // read is capped at 2048 bytes.
                uint maxPayloadLength = Get(Interface.ADDRESS_SPACE_READONLY, Interface.VAR_LOG_SIZE);
                if (maxPayloadLength == 0)
                {
                    yield break;
                }

                maxPayloadLength = Math.Min(maxPayloadLength, 2048u);
                // The whole capped region of the log LUN is fetched in one Read from address 0
                // before any record is parsed.
                byte[] buf = Read(Interface.LUN_LOG, 0, maxPayloadLength, task, logger);
                if (buf == null)
                {
                    yield break;
                }

                uint idx = 0;
                // Records are walked back to back, each a header of LOG_HEADER_LENGTH bytes whose
                // bytes 6 and 7 give the data size. Any header passing the untyped check keeps the
                // walk going, but only type 6 records are returned. The first invalid header, or
                // an offset past the buffer, ends the walk.
                while (IsValidLogHeader(buf, idx, maxPayloadLength))
                {
                    UInt16 size = BitConverter.ToUInt16(buf, (int)idx + 6);
                    if (IsValidLogHeader(buf, idx, maxPayloadLength, 6))
                    {
                        byte[] result = new byte[size];

                        // this buffer copy makes a result as expected for the legacy driver
                        Buffer.BlockCopy(buf, (int)(idx + LOG_HEADER_LENGTH - 1), result, 0, result.Length);
                        yield return result;
                    }
                    idx += (uint)size + LOG_HEADER_LENGTH;
                    if (idx >= buf.Length)
                    {                        
                        break;
                    }
                }
            }

            /// <summary>
            /// A header is valid when it fits within buf, starts with LOG_HEADER_SYNC_BYTE, matches
            /// typeDesired if one is given, and has data that ends within maxLogLength.
            /// </summary>
            private bool IsValidLogHeader(byte[] buf, uint offset, uint maxLogLength, byte? typeDesired = null)
            {
                if (offset + LOG_HEADER_LENGTH > buf.Length)
                {
                    return false;
                }

                byte id = buf[offset];
                byte type = buf[offset + 1];
                UInt16 size = BitConverter.ToUInt16(buf, (int)offset + 6);              

                // 30 is a magic number for log, id 0x1E
                if (id == LOG_HEADER_SYNC_BYTE)
                {
                    if (typeDesired == null || type == typeDesired)
                    {
                        // The record is accepted only if its data, after the 8-byte header,
                        // lies within the payload length read.
                        return offset + LOG_HEADER_LENGTH - 1 + size <= maxLogLength;
                    }
                }

                return false;
            }
			
			// ________| WriteMetadata |________________________________________________
            public sealed override void WriteMetadata(byte[] metadata, ProgressTask task = null, ILogger logger = null)
            {
                // A null array writes nothing; otherwise the whole array goes to log LUN address 0
                // in a single control transfer, without the MAX_WRITE_SIZE chunking used for
                // firmware.
                if (metadata == null)
                {
                    return;
                }

                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "WriteMetadata() metadata length: " + metadata.Length);
                }

                this.Write(Interface.LUN_LOG, 0, metadata, task, logger);
            }

			// ________| ReadLun |________________________________________________
            public sealed override void ReadLun(int lun, Stream stream, ProgressTask task = null, ILogger logger = null)
            {
                if (logger != null)
                {
                    logger.Info(GetLogPrefix() + "ReadLun() lun: " + lun);
                }

                switch (lun)
                {
                    // EEPROM is read as a single 2048-byte block from address 0.
                    case Interface.LUN_EEPROM:
                        {
                            byte[] buffer = this.Read(lun, 0, 2048, task, logger);
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        break;
                    // Firmware is read as 64 blocks of 2048 bytes, each at its byte offset, and
                    // gathered into one 131072-byte array before a single write, so nothing
                    // reaches stream if any block read fails.
                    case Interface.LUN_FIRMWARE:
                        {
                            byte[] buffer = new byte[131072];
                            for (int i = 0; i < buffer.Length; i += 2048)
                            {
                                byte[] buf = this.Read(lun, (uint)i, 2048, task, logger);
                                Buffer.BlockCopy(buf, 0, buffer, i, buf.Length);
                            }
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        break;
                    // The log goes through ReadLog, which handles the first FASTREAD2 page itself
                    // before any fallback.
                    case Interface.LUN_LOG:
                        {
                            ReadLog(stream, task, logger);
                        }
                        break;
                    // Epoch data uses FastReadLun directly, paging with FASTREAD2 from address 0
                    // and falling back to FASTREAD on error 31.
                    case Interface.LUN_EPOCH_DATA:
                        {
                            FastReadLun(lun, stream, task, logger);
                        }
                        break;
                    // Any LUN not listed above throws before any device request is made.
                    default:                                            
                        throw new NotSupportedException(string.Format("LUN {0} read is not supported.", lun));                        
                }
            }
        }
    }
}
