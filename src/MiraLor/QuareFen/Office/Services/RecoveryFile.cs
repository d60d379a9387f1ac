using System.IO;

namespace QuareFen.Office.Services
{
    /// <summary>
    /// A document that can be recovered: the folder that holds its working copy and the path of
    /// its file (null for a document never saved).
    /// </summary>
    public class RecoveryFile
    {
        public RecoveryFile(string folder, string filePath)
        {
            Folder = folder;
            FilePath = filePath;
        }

        public string Folder { get; }

        public string FilePath { get; }

        public string FileName => Path.GetFileName(FilePath);
    }
}
