// Stands in for the native document engine: a file path handed between the engine and the program.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// A file named by its path; its native object is the path string.
    /// </summary>
    public class File : NativeWrapper
    {
        private readonly string _path;

        internal File(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            _path = HandleTable.Get(cPtr) as string;
        }

        public File(string path) : base(HandleTable.Add(path ?? ""), true)
        {
            _path = path ?? "";
        }

        public string getPath()
        {
            return _path ?? "";
        }
    }
}
