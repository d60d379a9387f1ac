using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using QuareFen.Utils.FilesConversion;
using QuareFen.Logging;

namespace MiraLor
{
    /// <summary>
    /// The main window of an application of the suite. It binds the file commands (new, open,
    /// save, save as, print, close) to its view model, opens files dropped on it, shows and hides
    /// the file menu (at a page of it, ShowFileMenuCommand), and asks to save a changed document
    /// before it closes.
    /// </summary>
    public class MSWindow : OfficeWindowBase
    {
        private static WeakReference lastClickedElement;
        private static DateTime lastClickTime;
        private static Point lastClickPosition;
        private static int lastClickCount;

        private bool closeConfirmed;
        private bool isClosed;
        private bool fileAssociationsVerified;

        /// <summary>
        /// Shows the file menu at the page its parameter names ("New", "Open", "Settings" ...).
        /// </summary>
        public static readonly RoutedCommand ShowFileMenuCommand = new RoutedCommand(nameof(ShowFileMenuCommand), typeof(MSWindow));

        public MSWindow()
        {
            AllowDrop = true;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.New, (s, e) => RunFileOperation(() => ViewModel.NewDocument(), "OpenFileFailed"),
                (s, e) => e.CanExecute = ViewModel?.SupportsNew == true && !HasRunningTask));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, (s, e) => OpenPickedFile(),
                (s, e) => e.CanExecute = ViewModel != null && !HasRunningTask));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (s, e) => RunFileOperation(() => ViewModel.Save(), "SaveFileFailed"),
                (s, e) => e.CanExecute = CanSaveExecute()));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, (s, e) => RunFileOperation(() => ViewModel.SaveAs(), "SaveFileFailed"),
                (s, e) => e.CanExecute = CanSaveAsExecute()));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, (s, e) => ShowFileMenu(false, "Print"),
                (s, e) => e.CanExecute = ViewModel?.HasDocument == true && !HasRunningTask));
            CommandBindings.Add(new CommandBinding(ShowFileMenuCommand, (s, e) => ShowFileMenu(false, e.Parameter as string)));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (s, e) => Close()));
        }

        /// <summary>
        /// Raised with true when the file menu shows and with false when it hides.
        /// </summary>
        public event EventHandler<bool> ShowHideFileMenu;

        public OfficeWindowViewModel ViewModel => DataContext as OfficeWindowViewModel;

        /// <summary>
        /// Whether the file menu is shown.
        /// </summary>
        public bool IsFileMenuVisible { get; private set; }

        /// <summary>
        /// The extensions of Apple iWork files, which the application cannot open.
        /// </summary>
        protected virtual string[] AppleiWorkFileExtensions => new string[0];

        /// <summary>
        /// The extensions of the files the window opens when they are dropped on it.
        /// </summary>
        protected virtual string[] DragDropFileOpenExtensions => new string[0];

        /// <summary>
        /// Whether work on the document runs, during which it is neither saved nor closed.
        /// </summary>
        protected virtual bool HasRunningTask => ViewModel?.Document?.IsSaving == true;

        /// <summary>
        /// The application's own key bindings, added to the window's.
        /// </summary>
        protected virtual InputBindingCollection GetModuleInputBindings => null;

        /// <summary>
        /// Shows an error to the user: the error's own message when it is meant for the user
        /// (ErrorWithMessageException, nothing when that is empty), otherwise the text of
        /// messageKey. A cancelled operation shows nothing. The error is logged in every case.
        /// </summary>
        public static void ShowErrorForException(Window owner, Exception exception, string messageKey, string titleKey)
        {
            if (exception is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
            {
                exception = aggregate.InnerException;
            }

            Log.WriteError(nameof(MSWindow), "{0}", exception);
            if (exception is OperationCanceledException)
            {
                return;
            }

            string message = exception is ErrorWithMessageException
                ? exception.Message
                : LocalizersRegistry.Localize(messageKey) ?? exception?.Message;
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            string title = LocalizersRegistry.Localize(titleKey ?? "ErrorTitle") ?? MSApplication.ApplicationName;
            if (owner != null && owner.IsVisible)
            {
                MSMessageBox.Show(owner, message, title, MSMessageBoxButton.OK, MSMessageBoxImage.Error);
            }
            else
            {
                MSMessageBox.Show(message, title, MSMessageBoxButton.OK, MSMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Counts the clicks of a mouse button on an element: a press on the same element, within
        /// the system's double-click time and distance of the previous one, adds one; any other
        /// press starts again at one.
        /// </summary>
        public static int GetClickCountForElement(UIElement element, MouseButtonEventArgs e)
        {
            DateTime now = DateTime.Now;
            Point position = e.GetPosition(element);
            bool sameElement = lastClickedElement != null && ReferenceEquals(lastClickedElement.Target, element);
            bool inTime = (now - lastClickTime).TotalMilliseconds <= System.Windows.Forms.SystemInformation.DoubleClickTime;
            System.Drawing.Size area = System.Windows.Forms.SystemInformation.DoubleClickSize;
            bool near = Math.Abs(position.X - lastClickPosition.X) <= area.Width && Math.Abs(position.Y - lastClickPosition.Y) <= area.Height;

            lastClickCount = sameElement && inTime && near ? lastClickCount + 1 : 1;
            lastClickedElement = new WeakReference(element);
            lastClickTime = now;
            lastClickPosition = position;
            return lastClickCount;
        }

        /// <summary>
        /// Shows the file menu at one of its pages ("Open", "Print" ...).
        /// </summary>
        public void ShowFileMenu(bool disableBackCommand, string selectedMenu)
        {
            IsFileMenuVisible = true;
            ShowFileMenuWindow(selectedMenu, disableBackCommand);
            ShowHideFileMenu?.Invoke(this, true);
        }

        public void HideFileMenu()
        {
            if (!IsFileMenuVisible)
            {
                return;
            }

            IsFileMenuVisible = false;
            HideFileMenuWindow();
            ShowHideFileMenu?.Invoke(this, false);
        }

        /// <summary>
        /// Shows the application's file menu view at the given page.
        /// </summary>
        public virtual void ShowFileMenuWindow(string selectedMenu, bool disableBackCommand = false, IFileMenuItemParameters parameters = null)
        {
        }

        /// <summary>
        /// Hides the application's file menu view.
        /// </summary>
        public virtual void HideFileMenuWindow()
        {
        }

        protected virtual bool CanSaveExecute()
        {
            return ViewModel?.HasDocument == true && !HasRunningTask;
        }

        protected virtual bool CanSaveAsExecute()
        {
            return ViewModel?.HasDocument == true && !HasRunningTask;
        }

        /// <summary>
        /// The extensions of the templates the user may open as new documents.
        /// </summary>
        protected virtual string[] GetUserTemplateFileExtensions()
        {
            return new string[0];
        }

        /// <summary>
        /// Whether a PDF file is converted into a document when it is opened.
        /// </summary>
        protected virtual bool ShouldConvertPdf()
        {
            return false;
        }

        /// <summary>
        /// How a PDF file is converted when it is opened; null when the application has no
        /// preference.
        /// </summary>
        protected virtual PDFExportFormat? GetConvertFromPDFFormat()
        {
            return null;
        }

        /// <summary>
        /// Opens a file the way its kind asks: a template as a new document, a PDF through its
        /// conversion, Apple iWork files not at all (the user is told so), any other file as it is.
        /// </summary>
        public void OpenDocumentFile(string filePath)
        {
            if (HasExtension(filePath, AppleiWorkFileExtensions))
            {
                MSMessageBox.Show(this, LocalizersRegistry.Localize("AppleiWorkFilesNotSupported"), MSApplication.ApplicationName,
                    MSMessageBoxButton.OK, MSMessageBoxImage.Warning);
            }
            else if (HasExtension(filePath, GetUserTemplateFileExtensions()))
            {
                RunFileOperation(() => ViewModel.OpenTemplate(filePath), "OpenFileFailed");
            }
            else if (HasExtension(filePath, new[] { ".pdf" }) && ShouldConvertPdf())
            {
                ConvertPdf(filePath, GetConvertFromPDFFormat() ?? PDFExportFormat.Reflow);
            }
            else
            {
                RunFileOperation(() => ViewModel.OpenFile(filePath), "OpenFileFailed");
            }
        }

        /// <summary>
        /// Converting a PDF needs the conversion service, which cannot be had here; the user is
        /// told so and the file stays closed.
        /// </summary>
        private void ConvertPdf(string filePath, PDFExportFormat format)
        {
            Log.WriteRelease(nameof(MSWindow), "PDF conversion ({0}) of {1} is not available", format, filePath);
            MSMessageBox.Show(this, LocalizersRegistry.Localize("PdfConversionNotAvailable"), LocalizersRegistry.Localize("ConvertPdfToWordDialogTitle") ?? MSApplication.ApplicationName,
                MSMessageBoxButton.OK, MSMessageBoxImage.Information);
        }

        /// <summary>
        /// Whether the window may close; asked before the document is saved.
        /// </summary>
        protected virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Asks whether to save a changed document and saves it; the returned task is cancelled
        /// (or faulted) when the window must stay open.
        /// </summary>
        protected virtual async Task SaveDocumentBeforeClose()
        {
            OfficeDocumentViewModel document = ViewModel?.Document;
            if (document == null || !document.IsModified)
            {
                return;
            }

            string question = string.Format(LocalizersRegistry.Localize("SaveChangesBeforeCloseMessage") ?? "{0}", document.Title);
            MSMessageBoxResult answer = MSMessageBox.Show(this, question, MSApplication.ApplicationName, MSMessageBoxButton.YesNoCancel, MSMessageBoxImage.Question);
            if (answer == MSMessageBoxResult.Yes)
            {
                if (!await ViewModel.Save())
                {
                    throw new OperationCanceledException("The document was not saved.");
                }
            }
            else if (answer != MSMessageBoxResult.No)
            {
                throw new OperationCanceledException("The user kept the window open.");
            }
        }

        /// <summary>
        /// Checks, once the window has shown, whether the application is the default for its file
        /// types.
        /// </summary>
        protected virtual void OnVerifyFileAssociations()
        {
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            InputBindingCollection moduleBindings = GetModuleInputBindings;
            if (moduleBindings != null)
            {
                InputBindings.AddRange(moduleBindings.Cast<InputBinding>().ToList());
            }
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (!fileAssociationsVerified)
            {
                fileAssociationsVerified = true;
                Dispatcher.BeginInvoke(new Action(OnVerifyFileAssociations), DispatcherPriority.ApplicationIdle);
            }
        }

        /// <summary>
        /// A window whose document changed closes only after the user chose to save it or not.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel || closeConfirmed)
            {
                return;
            }

            if (HasRunningTask || !CanClose())
            {
                e.Cancel = true;
                return;
            }

            // The question is asked after the Closing event, since a window cannot close again
            // while it is closing.
            e.Cancel = true;
            Dispatcher.BeginInvoke(new Action(ConfirmAndClose));
        }

        protected override void OnClosed(EventArgs e)
        {
            isClosed = true;
            ViewModel?.CloseDocument();
            base.OnClosed(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = GetDroppedFiles(e).Any(f => IsOpenableFile(f) || HasExtension(f, AppleiWorkFileExtensions)) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Opens the first dropped file the window accepts.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            string[] files = GetDroppedFiles(e);
            if (files.Length == 0)
            {
                return;
            }

            e.Handled = true;
            string file = files.FirstOrDefault(f => IsOpenableFile(f) || HasExtension(f, AppleiWorkFileExtensions));
            if (file != null)
            {
                OpenDocumentFile(file);
            }
        }

        private void OpenPickedFile()
        {
            HideFileMenu();
            string filePath = ViewModel.PickFileToOpen();
            if (filePath != null)
            {
                OpenDocumentFile(filePath);
            }
        }

        private async void ConfirmAndClose()
        {
            try
            {
                await SaveDocumentBeforeClose();
                if (!isClosed)
                {
                    closeConfirmed = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                ShowErrorForException(this, ex, "SaveFileFailed", null);
            }
        }

        /// <summary>
        /// Runs a file operation from a command; its error is shown with the text of messageKey.
        /// </summary>
        private async void RunFileOperation(Func<Task> operation, string messageKey)
        {
            HideFileMenu();
            try
            {
                await operation();
            }
            catch (Exception ex)
            {
                ShowErrorForException(this, ex, messageKey, null);
            }
        }

        private bool IsOpenableFile(string filePath)
        {
            return HasExtension(filePath, DragDropFileOpenExtensions) || HasExtension(filePath, GetUserTemplateFileExtensions());
        }

        private static bool HasExtension(string filePath, string[] extensions)
        {
            return extensions != null && extensions.Any(x => filePath.EndsWith(x, StringComparison.OrdinalIgnoreCase));
        }

        private static string[] GetDroppedFiles(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DataFormats.FileDrop) ? (string[])e.Data.GetData(DataFormats.FileDrop) ?? new string[0] : new string[0];
        }
    }
}
