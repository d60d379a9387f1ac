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

        /// <summary>
        /// Deletes the file (a temporary file the engine handed out); a file that cannot be
        /// deleted stays.
        /// </summary>
        public void deleteFile()
        {
            try
            {
                if (!string.IsNullOrEmpty(_path) && System.IO.File.Exists(_path))
                {
                    System.IO.File.Delete(_path);
                }
            }
            catch (Exception exception) when (exception is System.IO.IOException || exception is UnauthorizedAccessException)
            {
                WordBEDotNet.Log("file not deleted: " + exception.Message);
            }
        }
    }
}
