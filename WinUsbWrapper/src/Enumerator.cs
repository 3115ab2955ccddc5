/*
 * Lists the connected USB devices that register the fixed device interface GUID below, using
 * WinUSBNet's device enumeration.
 */
using System;
using System.Collections.Generic;
using MadWizard.WinUSBNet;

namespace WinUsbWrapper
{
    public static class Enumerator
    {
        public readonly static Guid InterfaceGuid = new Guid("D696BFEB-1734-417d-8A04-86D01071C512");

        public static IEnumerable<USBDeviceInfo> GetDevices()
        {
            return USBDevice.GetDevices(InterfaceGuid);
        }
    }
}
