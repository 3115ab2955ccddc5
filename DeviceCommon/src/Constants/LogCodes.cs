namespace DeviceCommon.Constants
{
    /// <summary>
    /// Log record types that the activity decoding reads.
    /// </summary>
    public static class LogCodes
    {
        public const byte ACTIVITY = 0x00;
        public const byte ZERO = 0x03;
        public const byte ACTIVITY2 = 0x1A;
    }
}
