// Stand-in for the WinUSBNet library (namespace MadWizard.WinUSBNet) and the USB devices behind
// it: only the members the project calls. Each subfolder of the folder named by the environment
// variable WINUSBNET_DEVICES is one attached device (see DeviceFolder.cs and the README).
using System;
using System.IO;
using System.Linq;

namespace MadWizard.WinUSBNet
{
    public class USBDeviceInfo
    {
        public string DevicePath { get; internal set; }

        /// <summary>
        /// The product name the device reports.
        /// </summary>
        public string DeviceDescription { get; internal set; }
    }

    public class USBDeviceDescriptor
    {
        public string SerialNumber { get; internal set; }
        public string FullName { get; internal set; }
    }

    public class USBDevice : IDisposable
    {
        private readonly DeviceFolder folder;
        private readonly USBPipe pipe = new USBPipe();

        public static USBDeviceInfo[] GetDevices(Guid interfaceGuid)
        {
            string root = Environment.GetEnvironmentVariable("WINUSBNET_DEVICES");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                return new USBDeviceInfo[0];
            return Directory.GetDirectories(root).OrderBy(d => d)
                .Select(d => new DeviceFolder(d))
                .Where(f => Guid.Parse(f.Setting("interface", Guid.Empty.ToString())) == interfaceGuid)
                .Select(f => new USBDeviceInfo { DevicePath = f.Path, DeviceDescription = f.Setting("product", "") })
                .ToArray();
        }

        public USBDevice(USBDeviceInfo deviceInfo) : this(deviceInfo.DevicePath)
        {
        }

        public USBDevice(string devicePath)
        {
            if (!File.Exists(System.IO.Path.Combine(devicePath, "device.txt")))
                throw new IOException("No device at " + devicePath);
            folder = new DeviceFolder(devicePath);
        }

        public USBPipe[] Pipes { get { return new[] { pipe }; } }

        /// <summary>
        /// Stored but never applied in this stub, so requests never time out, unlike WinUSBNet.
        /// </summary>
        public int ControlPipeTimeout { get; set; }

        public USBDeviceDescriptor Descriptor
        {
            get
            {
                return new USBDeviceDescriptor
                {
                    SerialNumber = folder.Setting("serial", ""),
                    FullName = folder.Setting("manufacturer", "") + " " + folder.Setting("product", ""),
                };
            }
        }

        public void ControlOut(byte requestType, byte request, int value, int index)
        {
            ControlOut(requestType, request, value, index, new byte[0]);
        }

        /// <summary>
        /// The requestType argument is ignored here, whereas WinUSBNet sends it in the setup
        /// packet.
        /// </summary>
        public void ControlOut(byte requestType, byte request, int value, int index, byte[] data)
        {
            folder.ControlOut(request, value, index, data, pipe);
        }

        public byte[] ControlIn(byte requestType, byte request, int value, int index, int length)
        {
            return folder.ControlIn(request, value, index, length);
        }

        /// <summary>
        /// Does nothing in this stub, whereas WinUSBNet releases its device handle.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
