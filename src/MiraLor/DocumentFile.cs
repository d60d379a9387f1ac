using System.IO;

namespace MiraLor
{
    /// <summary>
    /// The file behind a document: its local path (null for a document never saved) and the name
    /// shown for it.
    /// </summary>
    public class DocumentFile
    {
        public DocumentFile(string localFilePath, string fileName)
        {
            LocalFilePath = localFilePath;
            FileName = fileName;
        }

        /// <summary>
        /// A file on disk; its name is the file's name.
        /// </summary>
        public static DocumentFile FromPath(string localFilePath)
        {
            return new DocumentFile(localFilePath, Path.GetFileName(localFilePath));
        }

        public string LocalFilePath { get; }

        public string FileName { get; }

        /// <summary>
        /// The extension of the file, or of the name shown for a new document, lower case.
        /// </summary>
        public string Extension => Path.GetExtension(LocalFilePath ?? FileName ?? string.Empty).ToLowerInvariant();

        public bool IsNew => string.IsNullOrEmpty(LocalFilePath);
    }
}
