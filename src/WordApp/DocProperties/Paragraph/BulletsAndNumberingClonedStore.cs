/*
 * Makes a throw-away copy of the user's bullets-and-numbering library under a random name in the
 * system temp folder, so the copy can be edited without touching the shared file. The constructor
 * redirects the inherited paths, Initialize fills the copy while holding the cross-process lock,
 * and Dispose deletes the copy and its folder.
 */
using System;
using System.IO;

namespace WordApp.DocProperties.Paragraph
{
    public class BulletsAndNumberingClonedStore : BulletsAndNumberingStore, IDisposable
    {
        string tempParentFolder;
        public BulletsAndNumberingClonedStore() : base()
        {
            string random = Guid.NewGuid().ToString();

            tempParentFolder = Path.Combine(Path.GetTempPath(), "OfficeSuite");
            // This is read before the paths are redirected, so the inherited copy step copies from
            // the user's library file rather than the template.
            numberFormatsFile = fileName;
            tempFolder = Path.Combine(tempParentFolder, random);
            fileName = Path.Combine(tempParentFolder, random) + ".docx";
            tempFileName = Path.Combine(tempParentFolder, random) + ".temp";
        }

        public override BulletsAndNumberingFileNames Initialize()
        {
            using (BulletsAndNumberingLocker crossProcessLock = new BulletsAndNumberingLocker())
            {
                if (crossProcessLock.Lock())
                {
                    if (!Directory.Exists(tempParentFolder))
                    {
                        Directory.CreateDirectory(tempParentFolder);
                    }

                    // Makes sure the user's library exists before base.Initialize copies it into
                    // the clone.
                    new BulletsAndNumberingStore().Initialize();

                    return base.Initialize();
                }
            }

            return new BulletsAndNumberingFileNames();
        }

        public void Dispose()
        {
            File.Delete(fileName);
            File.Delete(tempFileName);

            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }
        }
    }
}
