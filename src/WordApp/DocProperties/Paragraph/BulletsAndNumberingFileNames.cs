/*
 * Immutable set of the three paths a store hands out: the library document, its temporary save
 * file and its working folder.
 */
namespace WordApp.DocProperties.Paragraph
{
    public struct BulletsAndNumberingFileNames
    {
        public BulletsAndNumberingFileNames(string fileName, string tempFileName, string tempFolder)
        {
            FileName = fileName;
            TempFileName = tempFileName;
            TempFolder = tempFolder;
        }

        public string FileName { get; }
        public string TempFileName { get; }
        public string TempFolder { get; }
    }
}
