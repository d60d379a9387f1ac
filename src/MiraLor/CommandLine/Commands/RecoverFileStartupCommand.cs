using System.Threading.Tasks;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Recovers in the window the document whose working copy a stopped session left in a
    /// folder, picked in the file menu of another instance.
    /// </summary>
    public class RecoverFileStartupCommand : IStartupCommand
    {
        private readonly MSWindow window;
        private readonly string filePath;
        private readonly string recoveryFolder;

        public RecoverFileStartupCommand(MSWindow window, string filePath, string recoveryFolder)
        {
            this.window = window;
            this.filePath = filePath;
            this.recoveryFolder = recoveryFolder;
        }

        public Task Execute()
        {
            return window.ViewModel.RecoverFile(filePath, recoveryFolder);
        }
    }
}
