/*
 * Reads database timestamp bytes as a ulong. Reversing them makes the first byte the most
 * significant on little-endian machines, and empty input gives 0.
 */
using System;
using System.Linq;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities
{
    public static class DataMapping
    {
        public static ulong TimeStampToULong(byte[] timeStamp)
        {
            if (timeStamp.Length == 0)
            {
                return 0;
            }
            else
            {
                return BitConverter.ToUInt64(timeStamp.Reverse().ToArray(), 0);
            }
        }
    }
}
