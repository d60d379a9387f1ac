using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using MiraLor.FileDialogs;
using MiraLor.Preferences;
using MiraLor.RecentFiles.ViewModels;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// The view model of the application's window: the one document it shows and the file
    /// operations on it. A file is opened in this window while it shows no document or an
    /// untouched new one; otherwise it opens in a new instance of the application.
    /// </summary>
    public abstract class OfficeWindowViewModel : ViewModelBase, IMSFactoryCreatorProvider
    {
        private OfficeDocumentViewModel document;
        private Func<IDocumentCollaborationDelegate> collaborationDelegateCreator;
        private ICollaborationUI collaborationUI;

        protected OfficeWindowViewModel(IWindowViewModelParams windowViewModelParams)
        {
            Params = windowViewModelParams;
            collaborationDelegateCreator = windowViewModelParams?.CollaborationDelegateCreator;
            collaborationUI = windowViewModelParams?.CollaborationUI;
        }

        /// <summary>
        /// Raised after the window's document was replaced.
        /// </summary>
        public event EventHandler DocumentChanged;

        protected IWindowViewModelParams Params { get; }

        public RecentFilesViewModel RecentFiles => Params?.RecentFiles;

        /// <summary>
        /// The application's maker of the file menu's print and export panels.
        /// </summary>
        public MSFactoryCreator FactoryCreator => Params?.FactoryCreator;

        /// <summary>
        /// Remembers the folder of the documents last opened or saved.
        /// </summary>
        public ILastOpenedLocationStore LastOpenedDocumentStore { get; } = new LastOpenedLocationStore();

        /// <summary>
        /// The document the window shows; null before one is opened.
        /// </summary>
        public OfficeDocumentViewModel Document
        {
            get { return document; }
            private set
            {
                if (SetProperty(ref document, value))
                {
                    NotifyPropertyChanged(nameof(HasDocument));
                    DocumentChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool HasDocument => Document != null;

        /// <summary>
        /// Whether the application can start new, empty documents.
        /// </summary>
        public virtual bool SupportsNew => false;

        /// <summary>
        /// How the window tells the user about co-editing.
        /// </summary>
        public ICollaborationUI CollaborationUI => collaborationUI;

        /// <summary>
        /// The name under which a cloud drive lists this application's recent files.
        /// </summary>
        protected virtual string DriveRecentFilesApplicationName => MSApplication.ApplicationName;

        /// <summary>
        /// The file patterns the open dialog accepts, such as "*.docx", without the catch-all
        /// "*.*"; a new array on every call.
        /// </summary>
        public string[] FileAppOpenExtensions()
        {
            return FilterPatterns(FileOpenExtensions())
                .Where(p => p != "*.*")
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// The filter of the save dialog, one entry per save format, in the order of
        /// SaveExtensionsKeys.
        /// </summary>
        public string SaveFileFilter()
        {
            return string.Join("|", SaveExtensionsKeys().Select(LocalizersRegistry.Localize).Where(f => !string.IsNullOrEmpty(f)));
        }

        /// <summary>
        /// Starts a new, empty document.
        /// </summary>
        public async Task NewDocument()
        {
            if (!SupportsNew)
            {
                throw new NotSupportedException("The application does not create new documents.");
            }

            if (!CanReplaceDocument())
            {
                InstanceRunner.Runner.NewDocument();
                return;
            }

            OfficeDocumentViewModel newDocument = CreateDocumentViewModel();
            await newDocument.OpenNewFile();
            ReplaceDocument(newDocument);
        }

        /// <summary>
        /// Asks for a file to open with the open dialog; null when the user cancelled.
        /// </summary>
        public string PickFileToOpen()
        {
            return new OpenFileSelector(LastOpenedDocumentStore).TryGetFileName(FileOpenExtensions(), out string filePath) ? filePath : null;
        }

        /// <summary>
        /// Opens a file from disk.
        /// </summary>
        public async Task OpenFile(string filePath)
        {
            if (!CanReplaceDocument())
            {
                InstanceRunner.Runner.OpenFile(filePath);
                return;
            }

            OfficeDocumentViewModel newDocument = CreateDocumentViewModel();
            try
            {
                await newDocument.OpenMultisessionLocalFile(filePath);
            }
            catch
            {
                newDocument.CloseDocumentFile();
                throw;
            }

            ReplaceDocument(newDocument);
            LastOpenedDocumentStore.LastLocation = Path.GetDirectoryName(Path.GetFullPath(filePath));
        }

        /// <summary>
        /// Recovers the document whose working copy a stopped session left in recoveryFolder, as
        /// the document of filePath (null for a new document).
        /// </summary>
        public async Task RecoverFile(string filePath, string recoveryFolder)
        {
            if (!CanReplaceDocument())
            {
                InstanceRunner.Runner.RecoverFile(filePath, recoveryFolder);
                return;
            }

            OfficeDocumentViewModel newDocument = CreateDocumentViewModel();
            try
            {
                await newDocument.Recover(filePath, recoveryFolder);
            }
            catch
            {
                newDocument.CloseDocumentFile();
                throw;
            }

            ReplaceDocument(newDocument);
        }

        /// <summary>
        /// Opens a template as a new document.
        /// </summary>
        public async Task OpenTemplate(string templatePath)
        {
            if (!CanReplaceDocument())
            {
                InstanceRunner.Runner.OpenTemplateFile(templatePath, false);
                return;
            }

            OfficeDocumentViewModel newDocument = CreateDocumentViewModel();
            try
            {
                await newDocument.OpenTemplateFile(templatePath);
            }
            catch
            {
                newDocument.CloseDocumentFile();
                throw;
            }

            ReplaceDocument(newDocument);
        }

        /// <summary>
        /// Saves the document to its file, asking for one when it has none; false when it stays
        /// unsaved.
        /// </summary>
        public async Task<bool> Save()
        {
            if (Document == null)
            {
                return false;
            }

            if (Document.IsNewFile)
            {
                return await SaveAs();
            }

            await Document.Save();
            return true;
        }

        /// <summary>
        /// Asks for a file and a format with the save dialog and saves the document there; false
        /// when the user cancelled, or exported a PDF, which leaves the document unsaved.
        /// </summary>
        public async Task<bool> SaveAs()
        {
            if (Document == null)
            {
                return false;
            }

            List<string> keys = SaveExtensionsKeys().ToList();
            var dialog = new SaveFileDialog
            {
                Filter = SaveFileFilter(),
                FileName = Path.GetFileNameWithoutExtension(Document.Title ?? string.Empty),
                InitialDirectory = Document.IsNewFile ? LastOpenedDocumentStore.LastLocation : Path.GetDirectoryName(Document.LocalFilePath),
                AddExtension = true,
                OverwritePrompt = true,
            };

            int currentIndex = keys.FindIndex(k => FilterPatterns(LocalizersRegistry.Localize(k)).Contains("*" + Document.RealContentType, StringComparer.OrdinalIgnoreCase));
            dialog.FilterIndex = currentIndex >= 0 ? currentIndex + 1 : 1;

            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            string key = dialog.FilterIndex >= 1 && dialog.FilterIndex <= keys.Count ? keys[dialog.FilterIndex - 1] : null;
            string extension = Path.GetExtension(dialog.FileName).ToLowerInvariant();
            // A PDF is exported (with its watermark while unpaid); the document keeps its own file.
            await (extension == ".pdf" ? Document.ExportToPdf(dialog.FileName, null) : Document.SaveAs(dialog.FileName, extension, key));
            LastOpenedDocumentStore.LastLocation = Path.GetDirectoryName(dialog.FileName);
            return extension != ".pdf";
        }

        /// <summary>
        /// Closes the document; the window then shows none.
        /// </summary>
        public void CloseDocument()
        {
            OfficeDocumentViewModel closing = Document;
            closing?.CloseDocumentFile();
            Document = null;
        }

        /// <summary>
        /// Lets the application's documents take part in co-editing: each gets a delegate from
        /// the creator, and the window tells the user about co-editing through collaborationUI.
        /// </summary>
        protected void EnableSupportForCollaboration(Func<IDocumentCollaborationDelegate> creator, ICollaborationUI collaborationUI)
        {
            collaborationDelegateCreator = creator;
            this.collaborationUI = collaborationUI ?? this.collaborationUI;
        }

        protected abstract OfficeDocumentViewModel CreateDocumentViewModel(DocumentViewModelDependencies dependencies);

        /// <summary>
        /// The filter of the open dialog.
        /// </summary>
        protected virtual string FileOpenExtensions()
        {
            return LocalizersRegistry.Localize("OpenFileDialogFilterAllFiles") ?? "All Files|*.*";
        }

        /// <summary>
        /// The resource keys of the save dialog's filters, one per save format.
        /// </summary>
        protected virtual IEnumerable<string> SaveExtensionsKeys()
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// The resource keys of the formats a document can be saved in on a cloud drive.
        /// </summary>
        protected virtual IEnumerable<string> CloudFileSaveExtensions()
        {
            return SaveExtensionsKeys();
        }

        private OfficeDocumentViewModel CreateDocumentViewModel()
        {
            var dependencies = new DocumentViewModelDependencies(
                Params?.DialogService ?? new DocumentDialogService(),
                new CollaborationManager(collaborationDelegateCreator, collaborationUI));
            return CreateDocumentViewModel(dependencies);
        }

        /// <summary>
        /// Whether the window may drop its document for another: it has none, or an untouched new
        /// one.
        /// </summary>
        private bool CanReplaceDocument()
        {
            return Document == null || (Document.IsNewFile && !Document.IsModified);
        }

        private void ReplaceDocument(OfficeDocumentViewModel newDocument)
        {
            OfficeDocumentViewModel old = Document;
            old?.CloseDocumentFile();
            Document = newDocument;
        }

        /// <summary>
        /// The patterns of a dialog filter ("Documents|*.docx;*.doc|All|*.*" gives "*.docx",
        /// "*.doc", "*.*").
        /// </summary>
        private static IEnumerable<string> FilterPatterns(string filter)
        {
            string[] parts = (filter ?? string.Empty).Split('|');
            for (int index = 1; index < parts.Length; index += 2)
            {
                foreach (string pattern in parts[index].Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(pattern))
                    {
                        yield return pattern.Trim();
                    }
                }
            }
        }
    }
}
