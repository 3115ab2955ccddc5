/*
 * Bit flags naming optional device capabilities; values combine by bitwise OR.
 */
using System;

namespace Cletus
{
    [Flags]
    public enum Features
    {
        NONE = 0,
        HEARTRATE_MONITOR = 1,
        DATA_SUMMARY = 2,
        SLEEP_MODE = 4
    }
}
