// Stands in for the native document engine: a stream of bytes handed from the engine to the program.
using System;
using System.IO;

namespace quarefen.wordbe
{
    /// <summary>
    /// A readable stream; its native object is a .NET stream.
    /// </summary>
    public class InputStream : NativeWrapper
    {
        internal InputStream(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        private Stream Stream => NativeObject as Stream;

        /// <summary>
        /// The bytes left to read.
        /// </summary>
        public int available()
        {
            Stream stream = Stream;
            return stream == null ? 0 : (int)Math.Max(0, stream.Length - stream.Position);
        }

        public int read(byte[] buffer, int offset, int count)
        {
            Stream stream = Stream;
            return stream == null ? 0 : stream.Read(buffer, offset, count);
        }
    }
}
