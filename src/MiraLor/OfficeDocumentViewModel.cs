using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;
using QuareFen.Logging;

namespace MiraLor
{
    /// <summary>
    /// A document open in the application's window: the file behind it, whether it changed since
    /// it was saved, and the file operations (new, open, save, save a copy, export, close). An
    /// application carries them out on its own document model by overriding the asynchronous
    /// operations; the base keeps the file and state in step and gives each document a temporary
    /// folder for the model's working files.
    /// </summary>
    public abstract class OfficeDocumentViewModel : ViewModelBase, ICollaborationDocumentViewModel
    {
        private static int newDocumentCount;

        private DocumentFile currentFile;
        private bool isModified;
        private bool hasProtection;
        private bool isSaving;
        private string realContentType;
        private string tempFolder;

        /// <summary>
        /// Gives the document its co-editing delegate, when the application supports co-editing.
        /// </summary>
        protected readonly CollaborationManager collaborationManager;

        protected OfficeDocumentViewModel(DocumentViewModelDependencies dependencies, bool isMainDocument)
        {
            IsMainDocument = isMainDocument;
            collaborationManager = dependencies?.CollaborationManager;
            Authors = new DocumentAuthorsViewModel(this);
        }

        /// <summary>
        /// Raised after the document was saved to its file.
        /// </summary>
        public event EventHandler Saved;

        /// <summary>
        /// False for a document that an application opens beside its main one.
        /// </summary>
        public bool IsMainDocument { get; }

        /// <summary>
        /// The file behind the document; null before a document is opened or created.
        /// </summary>
        public DocumentFile CurrentFile
        {
            get { return currentFile; }
            private set
            {
                if (SetProperty(ref currentFile, value))
                {
                    NotifyPropertyChanged(nameof(Title));
                    NotifyPropertyChanged(nameof(LocalFilePath));
                    NotifyPropertyChanged(nameof(IsNewFile));
                }
            }
        }

        /// <summary>
        /// The path of the document's file; null for a document never saved.
        /// </summary>
        public string LocalFilePath => CurrentFile?.LocalFilePath;

        public bool IsNewFile => CurrentFile?.IsNew ?? true;

        /// <summary>
        /// The name shown for the document, such as "Report.docx" or "New Document 1.docx".
        /// </summary>
        public string Title => CurrentFile?.FileName;

        /// <summary>
        /// Whether the document changed since it was opened or last saved.
        /// </summary>
        public bool IsModified
        {
            get { return isModified; }
            protected set { SetProperty(ref isModified, value); }
        }

        /// <summary>
        /// Whether the document is protected by a password.
        /// </summary>
        public bool HasProtection
        {
            get { return hasProtection; }
            protected set { SetProperty(ref hasProtection, value); }
        }

        /// <summary>
        /// Whether a save is running.
        /// </summary>
        public bool IsSaving
        {
            get { return isSaving; }
            private set { SetProperty(ref isSaving, value); }
        }

        /// <summary>
        /// The extension of the format the document's content really has (".docx" for a DOCX
        /// opened from a misnamed file), as the last open or save found it.
        /// </summary>
        public string RealContentType
        {
            get { return realContentType; }
            private set { SetProperty(ref realContentType, value); }
        }

        /// <summary>
        /// The document's co-editing state.
        /// </summary>
        public DocumentCollaboration Collaboration { get; } = new DocumentCollaboration();

        /// <summary>
        /// Whether the document is exchanging changes with its co-editing session.
        /// </summary>
        public bool Syncing => collaborationManager?.Syncing ?? false;

        /// <summary>
        /// The authors of the document's comments and changes.
        /// </summary>
        public DocumentAuthorsViewModel Authors { get; }

        public abstract string CurrentAuthor { get; set; }

        public abstract List<string> DocumentAuthors { get; set; }

        public virtual bool SupportsExportToHtml => false;

        /// <summary>
        /// The name of a new document, with {0} for its number.
        /// </summary>
        protected abstract string NewFileFormat { get; }

        /// <summary>
        /// The newest co-editing model version the application's document model understands.
        /// </summary>
        protected virtual int MaxCollabModelVersion => 0;

        /// <summary>
        /// The folder of the documents' temporary folders, where RecoveryFilesManager looks for
        /// the ones a stopped session left.
        /// </summary>
        public static string TempRoot => Path.Combine(Path.GetTempPath(), "OfficeSuite", MSApplication.ModuleName ?? "Common");

        /// <summary>
        /// The document's folder for the model's working files, named by the process id and a
        /// unique part; made on first use and deleted when the document closes.
        /// </summary>
        protected string TempFolder
        {
            get
            {
                if (tempFolder == null)
                {
                    tempFolder = Path.Combine(TempRoot, Process.GetCurrentProcess().Id + "-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(tempFolder);
                }

                return tempFolder;
            }
        }

        /// <summary>
        /// Starts a new, empty document, named by NewFileFormat.
        /// </summary>
        public async Task OpenNewFile()
        {
            await New(TempFolder);
            CurrentFile = new DocumentFile(null, string.Format(NewFileFormat, ++newDocumentCount));
            RealContentType = CurrentFile.Extension;
            IsModified = false;
            Authors.RefreshDocumentAuthors();
        }

        /// <summary>
        /// Opens a file from disk. The file is known as the current one while it loads; when the
        /// load fails or is cancelled the document has no file again and the error is passed on.
        /// Once loaded, the document joins the co-editing session that runs for the file, if any.
        /// </summary>
        public async Task OpenMultisessionLocalFile(string filePath)
        {
            CurrentFile = DocumentFile.FromPath(filePath);
            try
            {
                RealContentType = await OpenAsync(filePath, TempFolder, MaxCollabModelVersion);
                IsModified = false;
                Authors.RefreshDocumentAuthors();
                Log.WriteRelease(nameof(OfficeDocumentViewModel), "Opened {0}", filePath);
                await (collaborationManager?.JoinActiveSession(this, Collaboration, filePath) ?? Task.CompletedTask);
            }
            catch
            {
                CurrentFile = null;
                throw;
            }
        }

        /// <summary>
        /// Opens a template as a new document: its content is loaded, and saving asks for a name.
        /// The new document's file is known while the template loads.
        /// </summary>
        public async Task OpenTemplateFile(string templatePath)
        {
            CurrentFile = new DocumentFile(null, string.Format(NewFileFormat, ++newDocumentCount));
            await OpenTemplateAsync(templatePath, TempFolder);
            RealContentType = CurrentFile.Extension;
            IsModified = false;
        }

        /// <summary>
        /// Saves the document to a file in the format of the extension; the file becomes the
        /// document's file.
        /// </summary>
        public Task SaveMultisessionLocalFile(string filePath, string extension)
        {
            return SaveAs(filePath, extension, null);
        }

        /// <summary>
        /// Saves the document to a file in the format of fileType, picked by the save dialog's
        /// filter of selectedSaveExtensionKey (null when no dialog was involved).
        /// </summary>
        public async Task SaveAs(string filePath, string fileType, string selectedSaveExtensionKey)
        {
            IsSaving = true;
            try
            {
                RealContentType = await SaveAsAsync(filePath, fileType, selectedSaveExtensionKey);
                CurrentFile = DocumentFile.FromPath(filePath);
                IsModified = false;
                Log.WriteRelease(nameof(OfficeDocumentViewModel), "Saved {0}", filePath);
                Saved?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                IsSaving = false;
                EndSave();
            }
        }

        /// <summary>
        /// Saves the document to its own file, in the format its content has (the file's
        /// extension when that format is unknown).
        /// </summary>
        public Task Save()
        {
            if (IsNewFile)
            {
                throw new InvalidOperationException("A new document needs a file name to be saved.");
            }

            string fileType = string.IsNullOrEmpty(RealContentType) ? CurrentFile.Extension : RealContentType;
            return SaveAs(LocalFilePath, fileType, null);
        }

        /// <summary>
        /// Writes a copy of the document to a file in the format of its extension; the document
        /// keeps its own file.
        /// </summary>
        public Task SaveCopy(string filePath)
        {
            return SaveCopyAsync(filePath, Path.GetExtension(filePath).ToLowerInvariant());
        }

        public Task ExportToPdf(string filePath, object parameter)
        {
            return ExportToPdfAsync(filePath, parameter);
        }

        /// <summary>
        /// Recovers a document from the working files a crashed session left in recoveryFolder:
        /// they are copied to the document's own folder, loaded from there, and recoveryFolder is
        /// deleted. The document keeps the file (a new name when it had none) and is modified.
        /// </summary>
        public async Task Recover(string filePath, string recoveryFolder)
        {
            CurrentFile = filePath != null ? DocumentFile.FromPath(filePath) : new DocumentFile(null, string.Format(NewFileFormat, ++newDocumentCount));
            foreach (string file in Directory.GetFiles(recoveryFolder))
            {
                File.Copy(file, Path.Combine(TempFolder, Path.GetFileName(file)));
            }

            await RecoverAsync(filePath, TempFolder);
            Directory.Delete(recoveryFolder, true);
            IsModified = true;
        }

        /// <summary>
        /// Marks the document as changed, so that it is saved again.
        /// </summary>
        public void MarkDocumentNotSaved()
        {
            IsModified = true;
        }

        /// <summary>
        /// Leaves the document's co-editing session, closes the document model and deletes the
        /// document's temporary folder.
        /// </summary>
        public void CloseDocumentFile()
        {
            collaborationManager?.Leave(this);
            Close();
            DeleteTempFolder();
        }

        public abstract Task ReloadFile(string filepath);

        /// <summary>
        /// Writes a copy of the document, for a translation service, to a temporary file made by
        /// createTempFileFn.
        /// </summary>
        public virtual async Task<FileInfo> SaveCopyForTranslation(Func<FileInfo> createTempFileFn)
        {
            FileInfo fileInfo = createTempFileFn();
            await SaveCopy(fileInfo.FullName);
            return fileInfo;
        }

        public abstract void ProtectDocument(string password);

        public abstract bool RemoveProtection(string password);

        /// <summary>
        /// Adds the document's own rows to the file menu's information page, after the rows the
        /// menu shows for every file.
        /// </summary>
        public virtual void LoadDocumentProperties(BindingList<FileMenuInfoPropertyViewModel> properties)
        {
        }

        /// <summary>
        /// Counts the words of the document.
        /// </summary>
        public virtual Task<int> GetWordsCount()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Runs after every save, whether it succeeded or not.
        /// </summary>
        protected virtual void EndSave()
        {
        }

        protected abstract Task New(string tempFolder);

        protected abstract void Close();

        /// <summary>
        /// Loads a file into the document model; the result is the extension of the format found.
        /// </summary>
        protected abstract Task<string> OpenAsync(string filepath, string tempDir);

        protected virtual Task<string> OpenAsync(string filepath, string tempDir, int collabModelVersion)
        {
            return OpenAsync(filepath, tempDir);
        }

        protected virtual Task<string> OpenTemplateAsync(string filePath, string tempDir)
        {
            return OpenAsync(filePath, tempDir);
        }

        protected abstract Task RecoverAsync(string filepath, string tempDir);

        /// <summary>
        /// Saves the document model to a file; the result is the extension of the format written.
        /// </summary>
        protected abstract Task<string> SaveAsAsync(string filepath, string fileType, string selectedSaveExtensionKey);

        protected abstract Task SaveCopyAsync(string fileName, string fileType);

        protected abstract Task ExportToPdfAsync(string filepath);

        protected virtual Task ExportToPdfAsync(string filepath, object parameter)
        {
            return ExportToPdfAsync(filepath);
        }

        protected virtual Task ExportToHtmlAsync(string filePath)
        {
            throw new NotSupportedException("The document cannot be exported to HTML.");
        }

        private void DeleteTempFolder()
        {
            if (tempFolder == null)
            {
                return;
            }

            try
            {
                Directory.Delete(tempFolder, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.WriteRelease(nameof(OfficeDocumentViewModel), "Temporary folder {0} not deleted: {1}", tempFolder, ex.Message);
            }

            tempFolder = null;
        }
    }
}
