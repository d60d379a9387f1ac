/*
 * Backs a page that either prints or exports to PDF, fixed once by isExport. The factory makes the
 * panel view model and the settings view on first use, and both are kept for the page's life; the
 * settings view gets the panel view model as its DataContext. Each activation announces
 * SettingsView, makes a new preview and awaits the panel's activation, and deactivation undoes the
 * panel and preview. PrintCommand checks the pages first, then either asks for a PDF path and
 * exports through the file menu window, or starts printing, closes the menu and shows any failure
 * in a message box.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using MiraLor;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow.Print
{
    /// <summary>
    /// The Print page, or the Export to PDF page: the application's panel view model, its own
    /// settings view and a preview of the document, and the button that prints or exports.
    /// </summary>
    public class FileMenuPrintPageViewModel : ViewModelBase, IFileMenuPage
    {
        /// <summary>
        /// May be null: every use goes through ?., so the menu is then not closed after printing,
        /// and an export does not run at all because it goes through RunWindowOperation.
        /// </summary>
        private readonly FileMenuWindowViewModel _fileMenuWindow;
        private readonly MSFactoryCreator _factory;
        private FileMenuPrintViewModel _printViewModel;
        private UIElement _settingsView;
        private UserControl _preview;

        public FileMenuPrintPageViewModel(FileMenuWindowViewModel fileMenuWindow, MSFactoryCreator factory, bool isExport)
        {
            _fileMenuWindow = fileMenuWindow;
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            IsExport = isExport;
            // CanExecute reads the field rather than PrintViewModel, so asking whether the command
            // can run does not create the panel view model; before the panel exists the command is
            // enabled.
            PrintCommand = new DelegateCommand(arg => PrintOrExport(), arg => !(_printViewModel?.IsPrinting ?? false));
        }

        /// <summary>
        /// Whether the page exports to PDF rather than prints.
        /// </summary>
        public bool IsExport { get; }

        public bool IsPrint => !IsExport;

        public FileMenuPrintViewModel PrintViewModel
        {
            get
            {
                // IsExport never changes after construction, so the kind of panel made here stays
                // the same for the page's life.
                return _printViewModel ?? (_printViewModel = IsExport
                    ? _factory.CreateFileMenuExportToPDFSettingsViewModel()
                    : _factory.CreateFileMenuPrintViewModel());
            }
        }

        /// <summary>
        /// The application's own settings, bound to the panel's view model.
        /// </summary>
        public UIElement SettingsView
        {
            get
            {
                if (_settingsView == null)
                {
                    _settingsView = IsExport ? _factory.CreateFileMenuExportToPDFSettings() : _factory.CreateFileMenuPrintSettingsView();
                    // Only a FrameworkElement gets the panel as its DataContext; any other
                    // UIElement is shown unbound. Reading PrintViewModel here creates the panel if
                    // it does not exist yet.
                    if (_settingsView is FrameworkElement element)
                    {
                        element.DataContext = PrintViewModel;
                    }
                }

                return _settingsView;
            }
        }

        /// <summary>
        /// The document's preview; made anew each time the page is shown, as a preview takes the
        /// document's view only when it is made.
        /// </summary>
        public UserControl Preview
        {
            get { return _preview; }
            private set { SetProperty(ref _preview, value); }
        }

        public ICommand PrintCommand { get; }

        public async void OnActivated(IFileMenuItemParameters parameters)
        {
            // SettingsView is created lazily and raises no change on its own, so this notification
            // makes the view read it, and so create it, when the page is shown.
            NotifyPropertyChanged(nameof(SettingsView));
            Preview = IsExport ? _factory.CreateFileMenuExportToPDFPreview() : _factory.CreateFileMenuPrintPreview();
            try
            {
                // OnActivated is async void, so an exception left uncaught here would not return
                // to any caller; a failure is only logged and the page stays shown.
                await PrintViewModel.ActivateAsync();
            }
            catch (Exception ex)
            {
                QuareFen.Logging.Log.WriteRelease("FileMenu", "Reading the print settings failed: {0}", ex.Message);
            }
        }

        public void OnDeactivated()
        {
            // The ?. keeps leaving a page whose panel was never made from creating one.
            _printViewModel?.Deactivate();
            Preview = null;
        }

        private async void PrintOrExport()
        {
            // Both branches check the pages first: an ArgumentException from the panel is taken as
            // an invalid pages entry, and a warning replaces the print or export.
            if (IsExport)
            {
                object parameter;
                try
                {
                    parameter = PrintViewModel.CreateExportToPdfParameter();
                }
                catch (ArgumentException)
                {
                    ShowPagesError();
                    return;
                }

                ExportToPdf(parameter);
                return;
            }

            try
            {
                // The result is not used; the call serves only as that check.
                PrintViewModel.GetPrintWhatPages();
            }
            catch (ArgumentException)
            {
                ShowPagesError();
                return;
            }

            // Printing is started before the menu closes and awaited afterwards, so the menu goes
            // away while printing runs, and a failure is reported in a message box instead of on
            // the page.
            Task printing = PrintViewModel.Print();
            _fileMenuWindow?.RequestClose();
            try
            {
                await printing;
            }
            catch (Exception ex)
            {
                MSMessageBox.Show(ex.Message, OfficeSuite.Localization.LocalizersRegistry.Localize("PrintErrorTitle"), MSMessageBoxButton.OK, MSMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Asks where to put the PDF file, then exports the document there with the panel's
        /// pages and options.
        /// </summary>
        private void ExportToPdf(object parameter)
        {
            OfficeDocumentViewModel document = MSApplication.Current?.WindowViewModel?.Document;
            // Without a document the export quietly does nothing.
            if (document == null)
            {
                return;
            }

            // The filter falls back to "PDF|*.pdf" when the resource is missing. The suggested
            // name is the title without its extension, e.g. "Report.docx" gives "Report", and an
            // empty name when the title is null.
            var dialog = new SaveFileDialog
            {
                Filter = OfficeSuite.Localization.LocalizersRegistry.Localize("SaveFileDialogFilterPDF") ?? "PDF|*.pdf",
                DefaultExt = ".pdf",
                AddExtension = true,
                OverwritePrompt = true,
                FileName = Path.GetFileNameWithoutExtension(document.Title ?? string.Empty),
            };

            // A new document has no local path, so the dialog then opens in its own default
            // folder.
            if (!document.IsNewFile)
            {
                dialog.InitialDirectory = Path.GetDirectoryName(document.LocalFilePath);
            }

            // ShowDialog returns a nullable bool; a cancel or a null result exports nothing.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            string filePath = dialog.FileName;
            // The export uses the document of the window view model handed to the lambda, not the
            // one read above, and passes "ExportFileFailed" along to the window.
            _fileMenuWindow?.RunWindowOperation(windowViewModel => windowViewModel.Document.ExportToPdf(filePath, parameter), "ExportFileFailed");
        }

        private static void ShowPagesError()
        {
            MSMessageBox.Show(
                OfficeSuite.Localization.LocalizersRegistry.Localize("PrintPagesNotValidMessage"),
                OfficeSuite.Localization.LocalizersRegistry.Localize("PrintErrorTitle"),
                MSMessageBoxButton.OK,
                MSMessageBoxImage.Warning);
        }
    }
}
