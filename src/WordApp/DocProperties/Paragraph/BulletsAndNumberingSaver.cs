/*
 * Writes changes to the user's bullets-and-numbering library while holding the cross-process lock.
 * Save prepares the library and lets the caller edit it through a library manager. It saves to the
 * temp file and only then copies that over the library. ReplaceMainLibraryWithClonedOne puts an
 * edited clone in place of the library. Without the lock, Save does nothing and the replace method
 * returns false.
 */
using quarefen.wordbe;
using System;
using System.IO;
using File = System.IO.File;

namespace WordApp.DocProperties.Paragraph
{
    public class BulletsAndNumberingSaver
    {
        public void Save(Action<WBEListLibraryManager> changeManager)
        {
            var store = new BulletsAndNumberingStore();

            using (var crossProcessLock = new BulletsAndNumberingLocker())
            {
                if (crossProcessLock.Lock())
                {
                    var fileNames = store.Initialize();

                    using (var manager = CreateLibraryManager(fileNames.FileName, fileNames.TempFolder))
                    {
                        changeManager(manager);
                        manager.save(fileNames.TempFileName);
                    }

                    File.Copy(fileNames.TempFileName, fileNames.FileName, true);
                    File.Delete(fileNames.TempFileName);
                }
            }
        }

        public bool ReplaceMainLibraryWithClonedOne(WBEListLibraryManager clonedLibrary, BulletsAndNumberingFileNames clonedLibraryFileNames)
        {
            var store = new BulletsAndNumberingStore();

            using (var crossProcessLock = new BulletsAndNumberingLocker())
            {
                if (crossProcessLock.Lock())
                {
                    BulletsAndNumberingFileNames fileNames = store.GetFileNames();
                    clonedLibrary.save(clonedLibraryFileNames.TempFileName);
                    clonedLibrary.closeListLibraryDocument();
                    // The clone's temp file takes the library's place and no backup is kept.
                    // File.Replace needs the library file to exist, and GetFileNames does not
                    // create it.
                    File.Replace(clonedLibraryFileNames.TempFileName, fileNames.FileName, null);

                    return true;
                }
            }

            return false;
        }

        private WBEListLibraryManager CreateLibraryManager(string pathToFile, string tempsFileFolder)
        {
            return new WBEListLibraryManager(pathToFile, tempsFileFolder);
        }
    }
}
