using System.Threading.Tasks;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Opens a file in the window.
    /// </summary>
    public class OpenFileStartupCommand : IStartupCommand
    {
        private readonly MSWindow window;
        private readonly string filePath;

        public OpenFileStartupCommand(MSWindow window, string filePath)
        {
            this.window = window;
            this.filePath = filePath;
        }

        public Task Execute()
        {
            return window.ViewModel.OpenFile(filePath);
        }
    }
}
