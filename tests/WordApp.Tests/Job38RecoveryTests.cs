using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using quarefen.wordbe;
using QuareFen.Office.Services;
using Xunit;
using MSString = quarefen.wordbe.String;

namespace WordApp.Tests
{
    public class Job38RecoveryTests
    {
        /// <summary>
        /// Job 38: documents open in folders named as OfficeDocumentViewModel.TempFolder names them,
        /// one of a process that has stopped, one of this running process, each typed in. The file
        /// menu's manager (from the service locator) offers only the stopped session's folder, under
        /// its file's name.
        /// </summary>
        [Fact]
        public void WorkingCopyOfAStoppedSessionIsFound()
        {
            string root = Path.Combine(TestData.Directory, "OfficeSuite", "Documents");
            string file = Path.Combine(TestData.Directory, "Documents", "Report.txt");
            File.WriteAllText(file, "saved");
            Process stopped = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            stopped.WaitForExit();
            string stoppedFolder = Directory.CreateDirectory(Path.Combine(root, stopped.Id + "-a")).FullName;
            string runningFolder = Directory.CreateDirectory(Path.Combine(root, Process.GetCurrentProcess().Id + "-b")).FullName;
            foreach (string folder in new[] { stoppedFolder, runningFolder })
            {
                WBEWordDocument document = WBEWordDocumentFactory.loadDocumentAsync(file, Format.PLAIN_TEXT, null, folder, null, CollabModelVersions.ZERO, null, null);
                Assert.True(document.isLoadedOk());
                document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView().insertString(new MSString("typed "), 1033);
            }

            RecoveryFile found = Assert.Single(TestApp.Services.GetInstance<IRecoveryFilesManager>().FindRecoveryFiles(root));
            Assert.Equal((stoppedFolder, "Report.txt"), (found.Folder, found.FileName));
        }
    }
}
