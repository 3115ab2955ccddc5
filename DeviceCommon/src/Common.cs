/*
 * Defines log-record framing constants and the byte-valued kinds of epoch log.
 */
using DeviceCommon.DataParsing.LogRecords;

namespace DeviceCommon
{
    public enum LOG_RECORD { SYNC_BYTE = 0x1E, LOG_HEADER_LENGTH = 0x09 };

    public enum EpochLogType : byte
    {
        UNKNOWN = 0,
        EPOCH2 = 12,
        EPOCH3 = 15,
        EPOCH4 = 16
    }

}
