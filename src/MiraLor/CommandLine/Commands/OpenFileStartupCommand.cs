using System.Threading.Tasks;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Opens a file in the window the way the window opens a file picked or dropped
    /// (MSWindow.OpenDocumentFile): a template as a new document, a PDF through its conversion,
    /// Apple iWork files not at all; a failure is shown there.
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
            window.OpenDocumentFile(filePath);
            return Task.CompletedTask;
        }
    }
}
