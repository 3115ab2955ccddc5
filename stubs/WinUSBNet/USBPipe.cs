// Stand-in for WinUSBNet's bulk pipe: reads return what the device queued.
using System;
using System.Collections.Generic;
using System.IO;

namespace MadWizard.WinUSBNet
{
    public class USBPipePolicy
    {
        public bool AllowPartialReads { get; set; }
        public int PipeTransferTimeout { get; set; }
    }

    public class USBPipe
    {
        private readonly Queue<byte> queued = new Queue<byte>();

        public USBPipePolicy Policy { get; } = new USBPipePolicy();

        internal void Enqueue(IEnumerable<byte> data)
        {
            foreach (byte b in data)
                queued.Enqueue(b);
        }

        public void Flush()
        {
            queued.Clear();
        }

        public int Read(byte[] buffer)
        {
            return Read(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Returns what is queued, up to length bytes; with nothing queued the transfer times out.
        /// </summary>
        public int Read(byte[] buffer, int offset, int length)
        {
            if (queued.Count == 0)
                throw new IOException("Pipe transfer timed out.");
            int count = 0;
            while (count < length && queued.Count > 0)
                buffer[offset + count++] = queued.Dequeue();
            return count;
        }
    }
}
