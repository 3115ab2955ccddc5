/*
 * Defines a progress callback taking current and total counts plus optional status text.
 */
using System;

namespace Cletus
{
    public static class Delegates
    {
        public delegate void ProgressCountDelegate(Int64 current, Int64 total, string status = "");
    }
}
