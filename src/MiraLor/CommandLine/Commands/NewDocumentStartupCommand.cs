using System.Threading.Tasks;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Starts a new, empty document in the window.
    /// </summary>
    public class NewDocumentStartupCommand : IStartupCommand
    {
        private readonly MSWindow window;

        public NewDocumentStartupCommand(MSWindow window)
        {
            this.window = window;
        }

        public Task Execute()
        {
            return window.ViewModel.NewDocument();
        }
    }
}
