using System.Windows.Input;
using MiraLor;
using MiraLor.FileDialogs;
using MiraLor.Preferences;
using OfficeSuite.Localization;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow.FileNew
{
    /// <summary>
    /// The New page: a blank document (the main window's New command), or a new document made
    /// from a template or document the user picks.
    /// </summary>
    public class FileMenuNewViewModel : ViewModelBase, IFileMenuPage
    {
        private readonly FileMenuWindowViewModel _fileMenuWindow;

        public FileMenuNewViewModel(FileMenuWindowViewModel fileMenuWindow, IPaidTemplates paidTemplates)
        {
            _fileMenuWindow = fileMenuWindow;
            PaidTemplates = paidTemplates;
            BlankDocumentCommand = new DelegateCommand(arg => _fileMenuWindow.ExecuteWindowCommand(ApplicationCommands.New, null));
            FromTemplateCommand = new DelegateCommand(arg => NewFromTemplate(), arg => MSApplication.Current?.WindowViewModel != null);
        }

        public IPaidTemplates PaidTemplates { get; }

        /// <summary>
        /// The folder templates were last picked from.
        /// </summary>
        private static ILastOpenedLocationStore TemplatesLocation { get; } = new LastOpenedLocationStore();

        public ICommand BlankDocumentCommand { get; }

        public ICommand FromTemplateCommand { get; }

        /// <summary>
        /// The user picks the template among the files the application opens; the new document
        /// starts as a copy of it, untitled.
        /// </summary>
        private void NewFromTemplate()
        {
            OfficeWindowViewModel windowViewModel = MSApplication.Current.WindowViewModel;
            string patterns = string.Join(";", windowViewModel.FileAppOpenExtensions());
            string filter = (LocalizersRegistry.Localize("miFileMenuNewTemplatesFilter") ?? string.Empty) + "|" + patterns;
            if (new OpenFileSelector(TemplatesLocation).TryGetFileName(filter, LocalizersRegistry.Localize("miFileMenuNewFromTemplate"), out string templatePath))
            {
                _fileMenuWindow.RunWindowOperation(vm => vm.OpenTemplate(templatePath), "OpenFileFailed");
            }
        }

        public void OnActivated(IFileMenuItemParameters parameters)
        {
        }

        public void OnDeactivated()
        {
        }
    }
}
