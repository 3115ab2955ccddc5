// Stand-in for the device hardware: one folder holds a device's settings (device.txt), its
// variables (variables.txt, "space key value" lines) and its memory areas (lunN.bin). It answers
// the control requests the way the project's callers expect; writes go back to the files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace MadWizard.WinUSBNet
{
    internal class DeviceFolder
    {
        private const int CLETUS_PAGE = 2048;
        private const int CLETUS_PAGE_HEADER = 9;
        private const int BLOCK = 512;
        private const int BLOCK_HEADER = 8;
        private const byte GET_SERIAL_NUMBER = 0x0D;

        public readonly string Path;
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly Dictionary<Tuple<int, int>, uint> variables = new Dictionary<Tuple<int, int>, uint>();
        private uint logNextPointer;

        /// <summary>
        /// The last init request (0x01) the device received.
        /// </summary>
        public int InitRequest { get; private set; }

        public DeviceFolder(string path)
        {
            Path = path;
            foreach (string line in ReadLines("device.txt"))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            foreach (string line in ReadLines("variables.txt"))
            {
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 3)
                    variables[Tuple.Create(int.Parse(parts[0]), int.Parse(parts[1]))] = uint.Parse(parts[2]);
            }
        }

        public string Setting(string key, string defaultValue)
        {
            string value;
            return settings.TryGetValue(key, out value) ? value : defaultValue;
        }

        private bool IsCletus { get { return Setting("family", "") == "cletus"; } }

        private IEnumerable<string> ReadLines(string name)
        {
            string file = System.IO.Path.Combine(Path, name);
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        private string AreaFile(int lun)
        {
            return System.IO.Path.Combine(Path, "lun" + lun + ".bin");
        }

        private byte[] Area(int lun)
        {
            return File.Exists(AreaFile(lun)) ? File.ReadAllBytes(AreaFile(lun)) : new byte[0];
        }

        public void ControlOut(byte request, int value, int index, byte[] data, USBPipe pipe)
        {
            switch (request)
            {
                case 0x01:
                    InitRequest = value;
                    break;
                case 0x05:
                    variables[Tuple.Create(value, index)] = BitConverter.ToUInt32(data, 0);
                    SaveVariables();
                    break;
                case 0x0A:
                    int end = Array.IndexOf(data, (byte)0);
                    settings["serial"] = Encoding.ASCII.GetString(data, 0, end < 0 ? data.Length : end);
                    File.WriteAllLines(System.IO.Path.Combine(Path, "device.txt"), settings.Select(s => s.Key + "=" + s.Value));
                    break;
                case 0x0B:
                    variables[Tuple.Create(0, 9)] = BitConverter.ToUInt32(data, 0);
                    SaveVariables();
                    break;
                case 0x0C:
                    break;
                case 6:
                    if (IsCletus)
                        pipe.Enqueue(Stored(value, BitConverter.ToUInt32(data, 0), (int)BitConverter.ToUInt32(data, 4)));
                    else
                        pipe.Enqueue(Blocks(value, BitConverter.ToUInt32(data, 0), BitConverter.ToUInt32(data, 4)));
                    break;
                case 7:
                    Write(value, BitConverter.ToUInt32(data, 0), data.Skip(4).ToArray());
                    break;
                case 16 when IsCletus:
                    byte[] area = Area(value);
                    for (int sent = 0; sent < area.Length; sent += CLETUS_PAGE - CLETUS_PAGE_HEADER)
                        pipe.Enqueue(Page(area, sent, CLETUS_PAGE));
                    break;
                case 17 when IsCletus:
                    string fastRead2 = Setting("fastread2", "yes");
                    if (fastRead2 == "no")
                        throw new IOException("FASTREAD2 failed.", new Win32Exception(31));
                    if (fastRead2 == "timeout")
                        break;
                    uint address = BitConverter.ToUInt32(data, 0);
                    byte[] log = Area(value);
                    byte[] page = Page(log, (int)address, BitConverter.ToInt32(data, 4));
                    pipe.Enqueue(page);
                    uint next = address + BitConverter.ToUInt16(page, 3) - CLETUS_PAGE_HEADER;
                    logNextPointer = next >= log.Length ? 0 : next;
                    break;
                default:
                    throw new IOException("Unknown control request " + request + ".");
            }
        }

        public byte[] ControlIn(byte request, int value, int index, int length)
        {
            if (request == 0x04)
                return BitConverter.GetBytes(Get(value, index));
            if (request == GET_SERIAL_NUMBER && !IsCletus && Setting("serialrequest", "yes") != "no")
                return Encoding.ASCII.GetBytes(Setting("serial", "").PadRight(length).Substring(0, length));
            throw new IOException("Control request " + request + " failed.");
        }

        private uint Get(int space, int key)
        {
            if (space == 0 && IsCletus && key == 14)
                return (uint)Area(1).Length;
            if (space == 0 && IsCletus && key == 30)
                return logNextPointer;
            if (space == 0 && !IsCletus && (key == 35 || key == 36))
                return (uint)((Area(key == 35 ? 1 : 5).Length + BLOCK - BLOCK_HEADER - 1) / (BLOCK - BLOCK_HEADER));
            uint value;
            return variables.TryGetValue(Tuple.Create(space, key), out value) ? value : 0;
        }

        private void SaveVariables()
        {
            File.WriteAllLines(System.IO.Path.Combine(Path, "variables.txt"),
                variables.Select(v => v.Key.Item1 + " " + v.Key.Item2 + " " + v.Value));
        }

        private void Write(int lun, uint address, byte[] payload)
        {
            byte[] area = Area(lun);
            if (area.Length < address + payload.Length)
            {
                int old = area.Length;
                Array.Resize(ref area, (int)address + payload.Length);
                for (int i = old; i < address; i++)
                    area[i] = 0xFF;
            }
            Buffer.BlockCopy(payload, 0, area, (int)address, payload.Length);
            File.WriteAllBytes(AreaFile(lun), area);
        }

        /// <summary>
        /// The area's bytes as stored, 0xFF past its end.
        /// </summary>
        private byte[] Stored(int lun, uint address, int length)
        {
            byte[] area = Area(lun);
            byte[] result = Enumerable.Repeat((byte)0xFF, length).ToArray();
            if (address < area.Length)
                Buffer.BlockCopy(area, (int)address, result, 0, Math.Min(length, area.Length - (int)address));
            return result;
        }

        /// <summary>
        /// A Cletus page: 24-bit sequence number, u16 page length (header included), u32 area
        /// length, then the area's bytes from sent, padded with 0xFF.
        /// </summary>
        private static byte[] Page(byte[] area, int sent, int length)
        {
            byte[] page = Enumerable.Repeat((byte)0xFF, length).ToArray();
            int payload = Math.Max(0, Math.Min(length - CLETUS_PAGE_HEADER, area.Length - sent));
            byte[] sequence = BitConverter.GetBytes(sent / (length - CLETUS_PAGE_HEADER) + 1);
            Buffer.BlockCopy(sequence, 0, page, 0, 3);
            Buffer.BlockCopy(BitConverter.GetBytes((ushort)(CLETUS_PAGE_HEADER + payload)), 0, page, 3, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(area.Length), 0, page, 5, 4);
            Buffer.BlockCopy(area, sent, page, CLETUS_PAGE_HEADER, payload);
            return page;
        }

        /// <summary>
        /// Quadetro blocks: the logs (areas 1 and 5) as 512-byte blocks with an 8-byte header
        /// (u16 sequence number, u16 data length, u32 area length), all zero past the data; other
        /// areas as stored.
        /// </summary>
        private byte[] Blocks(int lun, uint first, uint count)
        {
            if (lun != 1 && lun != 5)
                return Stored(lun, first * BLOCK, (int)count * BLOCK);
            byte[] area = Area(lun);
            byte[] result = new byte[count * BLOCK];
            for (int i = 0; i < count; i++)
            {
                int start = (int)(first + i) * (BLOCK - BLOCK_HEADER);
                int length = Math.Min(BLOCK - BLOCK_HEADER, area.Length - start);
                if (length <= 0)
                    break;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)(first + i + 1)), 0, result, i * BLOCK, 2);
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)length), 0, result, i * BLOCK + 2, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(area.Length), 0, result, i * BLOCK + 4, 4);
                Buffer.BlockCopy(area, start, result, i * BLOCK + BLOCK_HEADER, length);
            }
            return result;
        }
    }
}
