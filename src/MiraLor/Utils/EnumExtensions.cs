using System;

namespace MiraLor.Utils
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Whether the value is one of the given values: <c>key.In(Key.LeftShift, Key.RightShift)</c>.
        /// </summary>
        public static bool In<T>(this T value, params T[] values) where T : struct, Enum
        {
            return Array.IndexOf(values, value) >= 0;
        }
    }
}
