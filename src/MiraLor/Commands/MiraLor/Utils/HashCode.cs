using System.Collections.Generic;

namespace MiraLor.Utils
{
    /// <summary>
    /// Combines the hash codes of several values into one.
    /// </summary>
    public static class HashCode
    {
        public static int Combine<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
        {
            int hash = Start;
            hash = Add(hash, value1);
            hash = Add(hash, value2);
            return Add(hash, value3);
        }

        public static int Combine<T1, T2, T3, T4>(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            return Add(Combine(value1, value2, value3), value4);
        }

        private const int Start = 17;

        private static int Add<T>(int hash, T value)
        {
            unchecked
            {
                return hash * 31 + EqualityComparer<T>.Default.GetHashCode(value);
            }
        }
    }
}
