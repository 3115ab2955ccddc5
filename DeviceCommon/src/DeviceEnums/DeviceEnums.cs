/*
 * Defines the device-side enumerations: model identifiers, firmware families, states, battery and
 * wear settings, actions, and a 32-bit capability bit set.
 */
using System;

namespace DeviceCommon.DeviceEnums
{
    /// <summary>
    /// Only Reset has an explicit value and the rest count up from it, so Delay is 1 and DFU is 7.
    /// Inserting a member shifts every later value.
    /// </summary>
    public enum DeviceState
    {
        Reset = 0,
        Delay,
        Active,
        Halt,
        Calibrate,
        Error,
        Mothball,
        DFU
    }

    /// <summary>
    /// Apart from Unknown, each model has its own power-of-two value, from 2 for GT1M to 4096 for
    /// Link.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        GT1M = 2,
        GT3X = 4,
        ActiTrainer = 8,
        ActiGO = 16,
        ActiSleep = 32,
        GT3XPlus = 64,
        wGT3XPlus = 128,
        wGT3XBT = 256,
        ActiSleepPlus = 512,
        wActiSleepPlus = 1024,
        wActiSleepBT = 2048,
        Link = 4096        
    }

    [Flags]
    public enum DeviceFirmwareType : byte
    {
        Undefined = 0x00,
        Neo = 0x02,
        Cletus = 0x04,
        Quadetro = 0x08,
        Cytara = 0x10,
        /// <summary>
        /// Adding distinct single bits equals OR-ing them: 0x02 + 0x04 + 0x08 + 0x10 = 0x1E. So
        /// WinUSB has every named family bit set, and HasFlag on it is true for each family.
        /// </summary>
        WinUSB = Neo + Cletus + Quadetro + Cytara
    }

    public enum BatteryState
    {
        Charging = 0,
        Charged = 1,
        Normal = 2,
        Warn = 3,
        Shutdown = 4,
        Fault = 5,
        Unknown = 6
    }

    public enum DeviceAction
    {
        None = 0x00,
        Refresh = 0x01,
        FirmwareFlash = 0x02,
        Download = 0x04,
        Initialize = 0x08,
        Identify = 0x10,
        FactoryReset = 0x20,
        Error = 0x40
    }

    public enum Gender
    {
        Undefined = 0,
        Male,
        Female
    }

    public enum InclinometerOutput
    {
        Single,
        Multiple
    }

    public enum Filter
    {
        Normal,
        LowFrequencyExtension,
        None,
        Unknown
    }

    [Flags]
    public enum DeviceCapabilities : uint
    {
        NoCapabilities = 0x00000000,
        ThreeAxis = 0x00000002,
        CanChangeAxis = 0x00000004,
        StoresBioInfo = 0x00000008,
        StoresExtendedBioInfo = 0x00000010,
        HasDisplay = 0x00000020,
        HasLUXSensor = 0x00000040,
        SupportsRAWSampleRates = 0x00000080,
        SupportsANT = 0x00000100,
        SupportsWirelessPIN = 0x00000200,
        SleepDevice = 0x00000400,
        SupportsHR = 0x00000800,
        SupportsDataSummary = 0x00001000,
        CanDisableSleepMode = 0x00002000,
        SupportsProximityTagging = 0x00004000,
        SupportsEpochData = 0x00008000,
        CanDisableRAW = 0x00010000,
        SupportsBluetoothLE = 0x00020000,
        HasLEDs = 0x00040000,
        SupportsGroupInitialization = 0x00080000,
        SupportsImuData = 0x00100000,
        CanAdjustProximityInterval = 0x00200000,
        /// <summary>
        /// Sets all 32 bits, named or not, so it contains every capability above.
        /// </summary>
        AllCapabilities = 0xFFFFFFFF
    }

    /// <summary>
    /// Values run 0 to 7 in declaration order, with Wrist first.
    /// </summary>
    public enum DeviceWearLocation : uint
    {
        Wrist = 0,
        Waist,
        Ankle,
        UpperArm,
        Thigh,
        Chest,
        Back,
        Other
    }

    public enum BluetoothWirelessMode : uint
    {
        Disabled = 0x00000000,
        Central = 0x00000001,
        Peripheral = 0x00000002
    }
}
