namespace MiraLor.Utils
{
    /// <summary>
    /// Combines the hash codes of several values into one, as System.HashCode does (it is that).
    /// </summary>
    public static class HashCode
    {
        public static int Combine<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
        {
            return global::System.HashCode.Combine(value1, value2, value3);
        }
    }
}
