using System.Windows.Input;
using MiraLor;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow.FileNew
{
    /// <summary>
    /// The New page: a blank document, or a new document from a template the user picks. Both
    /// run the main window's New command, with no parameter for a blank document and
    /// <see cref="FromTemplateParameter"/> for a template.
    /// </summary>
    public class FileMenuNewViewModel : ViewModelBase, IFileMenuPage
    {
        public const string FromTemplateParameter = "Template";

        private readonly FileMenuWindowViewModel _fileMenuWindow;

        public FileMenuNewViewModel(FileMenuWindowViewModel fileMenuWindow, IPaidTemplates paidTemplates)
        {
            _fileMenuWindow = fileMenuWindow;
            PaidTemplates = paidTemplates;
            BlankDocumentCommand = new DelegateCommand(arg => _fileMenuWindow.ExecuteWindowCommand(ApplicationCommands.New, null));
            FromTemplateCommand = new DelegateCommand(arg => _fileMenuWindow.ExecuteWindowCommand(ApplicationCommands.New, FromTemplateParameter));
        }

        public IPaidTemplates PaidTemplates { get; }

        public ICommand BlankDocumentCommand { get; }

        public ICommand FromTemplateCommand { get; }

        public void OnActivated(IFileMenuItemParameters parameters)
        {
        }

        public void OnDeactivated()
        {
        }
    }
}
