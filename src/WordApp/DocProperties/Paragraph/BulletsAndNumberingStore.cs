/*
 * Knows where the user's bullets-and-numbering library lives and prepares it. Initialize seeds the
 * library from the template shipped beside the executable when the file is missing, and it clears
 * the working temp folder. The fields are protected so a derived store can point them elsewhere.
 */
using System.IO;
using MiraLor;
using MiraLor.Utils;

namespace WordApp.DocProperties.Paragraph
{
    public class BulletsAndNumberingStore
    {
        protected string fileName;
        protected string tempFileName;
        protected string bulletsAndNumberingDirectory;
        protected string numberFormatsFile;
        protected string tempFolder;
        public BulletsAndNumberingStore()
        {
            string exePath = Path.GetDirectoryName(ApplicationUtils.GetExePath());
            numberFormatsFile = Path.Combine(exePath, "Resources\\Paragraph\\BulletsAndNumberingTemplate.docx");
            bulletsAndNumberingDirectory = Path.Combine(ApplicationEx.ConfigurationUserDataPath, "BulletsAndNumbering");
            tempFolder = Path.Combine(bulletsAndNumberingDirectory, "Temp");
            fileName = Path.Combine(bulletsAndNumberingDirectory, "BulletsAndNumbering.docx");
            tempFileName = Path.Combine(bulletsAndNumberingDirectory, "BulletsAndNumbering.temp");
        }

        public BulletsAndNumberingFileNames GetFileNames()
        {
            return new BulletsAndNumberingFileNames(fileName, tempFileName, tempFolder);
        }

        public virtual BulletsAndNumberingFileNames Initialize()
        {
            if (!File.Exists(fileName))
            {
                Directory.CreateDirectory(bulletsAndNumberingDirectory);

                // This runs only when the user file is missing, so an existing library is never
                // overwritten by the template.
                File.Copy(numberFormatsFile, fileName);
            }

            if (Directory.Exists(tempFolder))
            {
                // Removes what an earlier run left behind, so the library manager starts with an
                // empty folder.
                Directory.Delete(tempFolder, true);
            }

            return GetFileNames();
        }
    }
}
