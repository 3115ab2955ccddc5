namespace Quadetro
{
    /// <summary>
    /// Vendor request codes of the Quadetro protocol; READ and WRITE share Cletus's codes.
    /// </summary>
    public enum USB_REQUEST_CODE : byte
    {
        READ = 6,
        WRITE = 7,
        GET_SERIAL_NUMBER = 0x0D,
    }
}
