using System;
using System.Globalization;

namespace MiraLor
{
    public static class ByteToKBExt
    {
        private const double BytesPerKB = 1024.0;

        /// <summary>
        /// A size in bytes as kilobytes with the given number of decimals, in the current culture:
        /// 2560 bytes with 1 decimal gives "2.5 KB".
        /// </summary>
        public static string ToKBytesString(long bytes, int decimals)
        {
            double kiloBytes = Math.Round(bytes / BytesPerKB, decimals, MidpointRounding.AwayFromZero);
            return kiloBytes.ToString("N" + decimals, CultureInfo.CurrentCulture) + " KB";
        }
    }
}
