/*
 * Turns the word processor's ribbon, menu and keyboard commands into calls on the editor view of
 * the current presentation model (Model.getEditorView()). It covers the clipboard, breaks, tables,
 * images, shapes, hyperlinks, bookmarks, track changes, columns, lists, styles and page setup.
 * Some document changes run inside DocumentViewModel.callAsyncTask under a command-type flag;
 * others call the editor view directly, and many then scroll the selection into view.
 * TextDocumentViewModel is the shared state every command reads, and setting it also caches it as
 * a paged or a web view model, which header/footer, page-number and watermark commands use.
 * Graphic inserts compute the target area (main text, header or footer) before leaving
 * header/footer editing, and deletes record the selected graphic's area first so the matching
 * header or footer can be reopened afterwards. Accept, reject and tracking toggles, and any switch
 * away from the entire-text view, pass a locked-feature check first.
 */
using System;
using System.Windows.Input;
using MiraLor;
using quarefen.wordbe;
using System.Windows;
using Path = System.IO.Path;
using MSString = quarefen.wordbe.String;
using WordApp.Dialogs;
using WordApp.CopyPaste;
using System.IO;
using WordApp.PageView;
using WordApp.WebView;
using WordApp.DocProperties.Paragraph;
using System.Windows.Controls;
using DataObject = System.Windows.DataObject;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using System.Windows.Controls.Primitives;
using OnlineImageSearch;
using System.Collections.Generic;
using WordApp.DocProperties.Paragraph.ViewModels;
using WordApp.Dialogs.BulletsAndNumbering.Views;
using WordApp.Dialogs.BulletsAndNumbering;
using WordApp.Dialogs.BulletsAndNumbering.ViewModels;
using WordApp.DocProperties.CharacterStyle;
using WordApp.Dialogs.Mailings.Labels.ViewModels;
using WordApp.Dialogs.Mailings.Envelopes.ViewModels;
using WordApp.Dialogs.Mailings.Envelopes.Views;
using OfficeSuite;
using OfficeSuite.Localization;
using System.Linq;
using System.Threading.Tasks;
using QuareFen;
using QuareFen.Logging;
using WordApp.Sidebars.Bookmarks;
using WordApp.Dialogs.StyleEdit.ViewModels;
using WordApp.Dialogs.StyleEdit.Views;
using WordApp.Utils;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for WordDocumentEditorCommands.cs
    /// </summary>
    public class WordDocumentEditorCommands : ViewModelBase
    {
        #region Private members

        /// <summary>
        /// Prefix that marks email links: it is matched in any letter case when a URL is parsed and
        /// put back in front of the address when an email link is inserted.
        /// </summary>
        private static readonly string MailTo = "mailto:";
        /// <summary>
        /// Separator between the address and the subject in a mailto link, used both to split an
        /// existing link and to build a new one.
        /// </summary>
        private static readonly string UrlSubject = "?subject=";

        private WBEWordDocument _document;
        private WordBasePresenterViewModel _textDocumentViewModel;
        private WordPagesViewModel _pagesViewModel;
        private WordWebViewModel _webViewModel;
        /// <summary>
        /// Lazily built cache behind FontSizes; it stays null until the first read of that
        /// property.
        /// </summary>
        private UnsignedVector _fontSizes;
        /// <summary>
        /// Chooses what RepeatInsertImage repeats: true opens the online gallery, false the file
        /// dialog. Every image insert that has at least one file updates it, and it starts true.
        /// </summary>
        private bool RepeatInsertOnlineImages = true;

        #endregion

        #region Constructor & Init & Dispose & InitDocument

        /// <summary>
        /// Only stores the three collaborators; assigning the presenter through its setter also
        /// fills the paged and web caches, so they are ready right after construction.
        /// </summary>
        public WordDocumentEditorCommands(WBEWordDocument document, WordBasePresenterViewModel viewModel, BookmarksViewModel bookmarksVM)
        {
            this.document = document;
            this.TextDocumentViewModel = viewModel;
            this.BookmarksVM = bookmarksVM;
        }
        #endregion

        #region Properties

        public WBEWordDocument document
        {
            get { return _document; }
            set
            {
                _document = value;
            }
        }

        public WordBasePresenterViewModel TextDocumentViewModel
        {
            get
            { return _textDocumentViewModel; }
            set
            {
                // Setting the presenter also recomputes the two typed caches; each one is null
                // unless the presenter is of that type, and both become null when the presenter is
                // set to null.
                _textDocumentViewModel = value;
                _pagesViewModel = _textDocumentViewModel as WordPagesViewModel;
                _webViewModel = _textDocumentViewModel as WordWebViewModel;

                // Model is derived from the presenter and has no setter of its own, so its change
                // is announced here as well.
                NotifyPropertyChanged(nameof(TextDocumentViewModel));
                NotifyPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Resolves through the document view model to the presenter that is currently active,
        /// which can differ from TextDocumentViewModel; paste and graphic-area lookups use it,
        /// while many other edits go through Model. Any null link in the chain gives null.
        /// </summary>
        public WordBasePresenterViewModel ActiveViewModel => TextDocumentViewModel?.DocumentViewModel?.ActiveViewModel;

        private BookmarksViewModel BookmarksVM { get; set; }

        private WordPagesViewModel PagesViewModel => _pagesViewModel;

        private WordWebViewModel WebViewModel => _webViewModel;

        /// <summary>
        /// Presentation model of the assigned presenter, or null when none is assigned; many
        /// commands call getEditorView() on it without a null check, so they need a presenter to be
        /// set.
        /// </summary>
        private WBEDocPresentation Model => _textDocumentViewModel?.Model;

        #endregion

        #region OnMouseUp_OnMouseDown_OnKeyDown

        /// <summary>
        /// Copying is allowed only when a presenter with a document view model exists, that view
        /// model accepts read commands right now, a presentation model exists and the editor view
        /// reports something to copy; the first failing check returns false. Cut and Copy both use
        /// this gate.
        /// </summary>
        public bool CanCopy()
        {
            if (TextDocumentViewModel == null)
            {
                return false;
            }

            if (TextDocumentViewModel.DocumentViewModel == null ||
                !TextDocumentViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ReadCommand))
            {
                return false;
            }

            if (Model == null)
            {
                return false;
            }

            return Model.getEditorView().canCopy();
        }

        /// <summary>
        /// Like the other async void handlers, Cut returns to its caller at the first await; the
        /// selection scroll and graphic handling run only after the cut task has finished.
        /// </summary>
        public async void Cut()
        {
            if (CanCopy())
            {
                // The graphic area must be read before the cut, because the cut removes the
                // selection it is read from; HandleGraphicDelete uses it afterwards to reopen a
                // header or footer.
                HitGraphicArea? hitArea = GetSelectedGraphicHitArea();

                await TextDocumentViewModel.DocumentViewModel.callAsyncTask(
                    InternalCut,
                    CommandTypeFlags.ChangeCommand,
                    "CutAsynTask");

                TextDocumentViewModel.MakeSelectionVisible(false);

                HandleGraphicDelete(hitArea);
            }
        }

        /// <summary>
        /// Copy uses the same gate as Cut but is queued as a read command, since the document stays
        /// unchanged, and no selection scrolling follows.
        /// </summary>
        public async void Copy()
        {
            if (CanCopy())
            {
                await TextDocumentViewModel.DocumentViewModel.callAsyncTask(
                    InternalCopy,
                    CommandTypeFlags.ReadCommand,
                    "CopyAsynTask");
            }
        }

        /// <summary>
        /// Runs inside the task queued by Cut; the using block disposes the WindowsClipboard
        /// wrapper as soon as the model has written to it.
        /// </summary>
        void InternalCut()
        {
            using (var windowsClipboard = new WindowsClipboard())
            {

                Model.cut(windowsClipboard);
            }
        }

        void InternalCopy()
        {
            using (var windowsClipboard = new WindowsClipboard())
            {
                Model.copy(windowsClipboard);
            }
        }

        /// <summary>
        /// Puts the URL of the hyperlink under the selection on the clipboard; it calls the model
        /// directly rather than through callAsyncTask and does not check CanCopy.
        /// </summary>
        public void copyHyperlinkUrl()
        {
            using (var windowsClipboard = new WindowsClipboard())
                Model.copyHyperlinkUrl(windowsClipboard);
        }

        /// <summary>
        /// Files on the clipboard come first: if the file drop list has entries,
        /// InsertImages(string[]) keeps only names with a known image extension and inserts them.
        /// Otherwise the clipboard content is pasted with the default format. If every dropped file
        /// is rejected, nothing is pasted, because the text branch is not tried.
        /// </summary>
        public void Paste()
        {
            // paste images from files
            System.Collections.Specialized.StringCollection fileNames = Clipboard.GetFileDropList();
            if (fileNames != null && fileNames.Count > 0)
            {
                // The StringCollection is copied into a plain array because the image insert
                // overload takes a string array.
                var temp = new string[fileNames.Count];
                fileNames.CopyTo(temp, 0);
                InsertImages(temp);
            }
            // paste text
            else
            {
                PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType));
            }
        }

        /// <summary>
        /// Each paste variant only builds a PasteType with one option changed, either formatting,
        /// list handling or table handling, keeps the others at their defaults and hands it to
        /// PasteWithType.
        /// </summary>
        public void PasteUseThemeFormatting() => PasteWithType(new PasteType(PasteFormatType.UseThemeFormatting));

        public void PasteKeepSourceFormatting() => PasteWithType(new PasteType(PasteFormatType.KeepSourceFormatting));

        public void PasteMergeFormatting() => PasteWithType(new PasteType(PasteFormatType.MergeFormatting));

        public void PastePicture() => PasteWithType(new PasteType(PasteFormatType.Picture));

        public void PasteKeepTextOnly() => PasteWithType(new PasteType(PasteFormatType.KeepTextOnly));

        public void PasteNewList() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.NewList));

        public void PasteContinueList() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.ContinueList));

        public void PasteMergeList() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.MergeList));

        public void PasteDontMergeList() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.DontMergeList));

        public void PasteTableOverwrite() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.DefaultPasteListType, PasteTableType.Overwrite));

        public void PasteTableNested() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.DefaultPasteListType, PasteTableType.Nested));

        /// <summary>
        /// The paste-special variants add a fourth argument that names the clipboard format to
        /// read; the plain-text variant also forces KeepTextOnly so no formatting is carried over.
        /// </summary>
        public void PasteSpecialDOCXformat() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.DefaultPasteListType, PasteTableType.DefaultPasteTableType, ISystemClipboard.DocxClipboardType));

        public void PasteSpecialRTFformat() => PasteWithType(new PasteType(PasteFormatType.DefaultPasteFormatType, PasteListType.DefaultPasteListType, PasteTableType.DefaultPasteTableType, ISystemClipboard.RtfClipboardType));

        public void PasteSpecialTEXTformat() => PasteWithType(new PasteType(PasteFormatType.KeepTextOnly, PasteListType.DefaultPasteListType, PasteTableType.DefaultPasteTableType, ISystemClipboard.PlainTextClipboardType));

        /// <summary>
        /// Picture formats skip PasteType: the clipboard data of one MIME type is written to a
        /// temporary file, and that file is inserted as an image.
        /// </summary>
        public void PasteSpecialPNGformat() => PastePictureWithMimeType(ISystemClipboard.PngClipboardType);

        public void PasteSpecialBMPformat() => PastePictureWithMimeType(ISystemClipboard.BmpClipboardType);

        public void PasteSpecialEMFformat() => PastePictureWithMimeType(ISystemClipboard.EmfClipboardType);

        /// <summary>
        /// Reads EMF data but inserts it declared as PNG: the EMF-in, PNG-out pair takes a
        /// dedicated clipboard read, and the output type is what pasteImage receives.
        /// </summary>
        public void PasteSpecialEMF2PNGformat() => PastePictureWithMimeType(ISystemClipboard.EmfClipboardType, ISystemClipboard.PngClipboardType);

        public void PasteSpecialJPGformat() => PastePictureWithMimeType(ISystemClipboard.JpegClipboardType);

        public void PasteSpecialGIFformat() => PastePictureWithMimeType(ISystemClipboard.GifClipboardType);

        /// <summary>
        /// Returns at once if there is no document view model yet. Otherwise the paste runs as a
        /// change command and the selection is scrolled into view afterwards; the lambda captures
        /// pasteType, so the queued task sees the caller's options.
        /// </summary>
        public async void PasteWithType(PasteType pasteType)
        {
            if (TextDocumentViewModel?.DocumentViewModel == null)
            {
                return;
            }
            await TextDocumentViewModel?.DocumentViewModel?.callAsyncTask(() => InternalPaste(pasteType),
                CommandTypeFlags.ChangeCommand, "PasteAsynTask");

            TextDocumentViewModel?.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Applies the direction to the current selection through the editor view as a change
        /// command; no selection scrolling follows.
        /// </summary>
        public async void SetTextDirection(TextDirectionProperty textDirection)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                EditorView.setTextDirection(textDirection);
            },
            CommandTypeFlags.ChangeCommand,
            "TableSetTextDiretionTask");
        }

        /// <summary>
        /// The dialog is given whether a table is selected, which decides whether table directions
        /// are offered, and the presenter's current direction as the starting choice.
        /// </summary>
        public void ShowTextDirectionOptionsDialog()
        {
            var textDirectionDialog = new TextDirectionDialog
            {
                ShowTableDirections = TextDocumentViewModel.IsTableSelected(),
                TextDirection = TextDocumentViewModel.TextDirection
            };

            var showDialog = textDirectionDialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true applies the chosen
            // direction, while null or false leaves the text unchanged.
            if (showDialog.HasValue && (bool)showDialog)
            {
                SetTextDirection(textDirectionDialog.TextDirection);
            }
        }

        /// <summary>
        /// Switches the selected table between inline and floating placement; both variants run as
        /// change commands and do nothing more once the task ends.
        /// </summary>
        public async void MakeTableInline()
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                EditorView.makeSelectedTableInline();
            },
            CommandTypeFlags.ChangeCommand,
            "MakeTableInlineTask");
        }

        public async void MakeTableFloating()
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                EditorView.makeSelectedTableFloating();
            },
            CommandTypeFlags.ChangeCommand,
            "MakeTableFloatingTask");
        }

        /// <summary>
        /// Runs inside the task started by PasteWithType. Only the CannotPasteTextBox result
        /// produces a message; every other PasteResult is left unreported here.
        /// </summary>
        private void InternalPaste(PasteType pasteType)
        {
            PasteResult pasteResult = PasteResult.Ok;

            using (var windowsClipboard = new WindowsClipboard())
            {
                // Dispatcher.Invoke runs the header/footer switch on the UI thread and waits for
                // it, so ActiveViewModel, read on the next line, already refers to the
                // header/footer presenter when the paste lands on a header/footer graphic.
                Application.Current.Dispatcher.Invoke(SwitchToHeaderFooterIfPastingOverHeaderFooterGraphic);

                // The paste goes to the active presenter's model rather than Model, so it lands in
                // whatever view is active; the current keyboard input language is passed along
                // with the requested PasteType.
                pasteResult = ActiveViewModel.Model.paste(windowsClipboard, WordWindow.CurrentInputLanguageCode, pasteType);
            }

            // The clipboard has already been disposed at this point. The error box is shown
            // through the dispatcher, the same way as the header/footer switch above.
            if (pasteResult == PasteResult.CannotPasteTextBox)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MSMessageBox.Show(LocalizersRegistry.Localize("CannotPasteShapeInShapeMessage"),
                        LocalizersRegistry.Localize("ErrorTitle"),
                        MSMessageBoxButton.MSMessageBoxOK,
                        MSMessageBoxImage.Error);
                });
            }
        }

        /// <summary>
        /// Queues the picture paste as a change command and then scrolls the selection into view;
        /// outputMimeType stays null except for the EMF-to-PNG variant.
        /// </summary>
        public async void PastePictureWithMimeType(string mimeType, string outputMimeType = null)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() => InternalPastePictureWithMimeType(mimeType, outputMimeType),
                            CommandTypeFlags.ChangeCommand, "PasteWithMimeTypeAsyncTask");

            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        private void InternalPastePictureWithMimeType(string mimeType, string outputMimeType)
        {
            using (var windowsClipboard = new WindowsClipboard())
            {
                string tempPath = null;

                try
                {
                    // Only the exact pair EMF in, PNG out uses GetEmfPictureFromClipboard; every
                    // other call, including EMF with no output type, reads the clipboard data for
                    // mimeType.
                    if (mimeType == ISystemClipboard.EmfClipboardType && outputMimeType == ISystemClipboard.PngClipboardType)
                    {
                        tempPath = windowsClipboard.GetEmfPictureFromClipboard();
                    }
                    else
                    {
                        tempPath = windowsClipboard.GetPictureFromClipboardByMimeType(mimeType);
                    }

                    // A missing temp path is turned into an exception so it ends in the same catch
                    // as every other failure: the problem is logged at debug level, nothing is
                    // pasted and no message is shown.
                    if (tempPath == null)
                    {
                        throw new NullReferenceException("Could not get path to a temp file");
                    }

                    // Picks the area for the image. Outside header/footer editing mode it is the
                    // main text. Inside that mode it is the header when the current sub-document
                    // reports a header and the footer otherwise, so a null sub-document info also
                    // gives FOOTER_AREA.
                    HitGraphicArea location = PagesViewModel?.IsEditingHeaderFooterMode == true ?
                        (PagesViewModel?.GetSubDocumentInfo()?.isHeaderSubDocInfo() == true ? HitGraphicArea.HEADER_AREA : HitGraphicArea.FOOTER_AREA) : HitGraphicArea.MAIN_TEXT_AREA;

                    var pasteModel = Model?.getEditorView();

                    if (pasteModel == null)
                    {
                        // With no model or editor view, the method returns without inserting; the
                        // using block still disposes the clipboard wrapper.
                        return; // not yet ready
                    }

                    pasteModel.pasteImage(tempPath, outputMimeType ?? mimeType, location);
                }
                catch (Exception ex)
                {
                    // Only the stack trace of the exception is written to the log, not its
                    // message.
                    Log.WriteDebug("Could not create temp file from clipboard data: {0}", ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Can-execute test for the bookmark commands below: true while the document view model
        /// accepts change commands. TextDocumentViewModel and its DocumentViewModel must both be
        /// non-null.
        /// </summary>
        private bool EditCommand_CanExecute()
        {
            return TextDocumentViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
        }

        #endregion

        #region Format painter
        /// <summary>
        /// Format painter copy and paste are forwarded to the document view model;
        /// FormatPainterCanPaste later asks the document whether copied properties exist.
        /// </summary>
        public void FormatPainterCopy(object parameter)
        {
            TextDocumentViewModel.DocumentViewModel.FormatPainterCopy(parameter);
        }

        /// <summary>
        /// Wraps the awaitable FormatPainterPaste for UI handlers that cannot await, and passes a
        /// null cursor.
        /// </summary>
        public async void FormatPainterPasteNoCursor()
        {
            await FormatPainterPaste(null);
        }

        public Task FormatPainterPaste(quarefen.wordbe.Cursor cursor)
        {
            // We need to know the target cursor in order to determine the subdocument, eg. headerfooter
            return TextDocumentViewModel.DocumentViewModel.FormatPainterPaste(cursor);
        }

        /// <summary>
        /// Pasting is possible when the document holds text format-painter properties or graphic
        /// ones; either kind is enough.
        /// </summary>
        public bool FormatPainterCanPaste()
        {
            return document.HasTextFormatPainterProperties() || document.HasGraphicFormatPainterProperties();
        }
        #endregion

        #region Insert controls

        /// <summary>
        /// The four section-break commands differ only in the SectionBreakProperty value, cast to
        /// int for insertSectionBreak; each one runs synchronously on the editor view and then
        /// scrolls the selection into view.
        /// </summary>
        public void InsertSectionBreakNextPage()
        {
            Model.getEditorView().insertSectionBreak((int)SectionBreakProperty.NEXT_PAGE);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertSectionBreakContinuous()
        {
            Model.getEditorView().insertSectionBreak((int)SectionBreakProperty.CONTINUOUS);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertSectionBreakEvenPage()
        {
            Model.getEditorView().insertSectionBreak((int)SectionBreakProperty.EVEN_PAGE);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertSectionBreakOddPage()
        {
            Model.getEditorView().insertSectionBreak((int)SectionBreakProperty.ODD_PAGE);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Page, column and text-wrapping breaks, and the soft hyphen further down, each pass their
        /// own single Private Use Area character to insertTextBreak instead of going through
        /// handleText.
        /// </summary>
        public void InsertPageBreak()
        {
            Model.getEditorView().insertTextBreak(new MSString("\uE000"));
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertColumnBreak()
        {
            Model.getEditorView().insertTextBreak(new MSString("\uE001"));
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertTextWrappingBreak()
        {
            Model.getEditorView().insertTextBreak(new MSString("\uE002"));
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        #endregion

        #region TOC
        /// <summary>
        /// CanInsertTableOfContents asks the same editor view whether a table of contents may be
        /// inserted at the current selection.
        /// </summary>
        public void InsertTableOfContents()
        {
            Model.getEditorView().insertTOCAtSelection();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public bool CanInsertTableOfContents()
        {
            return Model.getEditorView().canInsertTOCAtSelection();
        }

        public bool CanUpdateTOC()
        {
            return Model.getEditorView().canUpdateTOC();
        }

        public bool CanDeleteTOC()
        {
            return Model.getEditorView().canDeleteTOC();
        }

        /// <summary>
        /// The update itself happens inside UpdateTOCDialog, which receives the presenter; the
        /// dialog result is not read here.
        /// </summary>
        public void UpdateTableOfContents()
        {
            var dlg = new UpdateTOCDialog(TextDocumentViewModel);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Uses null-conditional calls, so with no model or editor view nothing happens.
        /// </summary>
        public void DeleteTableOfContents()
        {
            Model?.getEditorView()?.deleteNextTOCInCurrentTextDocument();
        }
        #endregion

        #region Advanced feature

        /// <summary>
        /// Backspace deletes to the left of the cursor or the selection. The graphic area is
        /// captured before deleteLeft because the deletion removes the selection the area is read
        /// from.
        /// </summary>
        public void HandleBackspace()
        {
            // get the type of the selected graphic before we delete the selection
            HitGraphicArea? area = GetSelectedGraphicHitArea();

            Model.getEditorView().deleteLeft();
            TextDocumentViewModel.MakeSelectionVisible(false);

            // if we deleted a zone marker, switch from the main text to the selected zone
            HandleGraphicDelete(area);
        }

        public void HandleDelete()
        {
            // get the type of the selected graphic before we delete the selection
            HitGraphicArea? area = GetSelectedGraphicHitArea();

            Model.getEditorView().deleteRight();
            TextDocumentViewModel.MakeSelectionVisible(false);

            // if we deleted a zone marker, switch from the main text to the selected zone
            HandleGraphicDelete(area);
        }

        /// <summary>
        /// Returns null when there is no active presenter, model or editor view; otherwise it
        /// returns the editor view's area for the selected graphic.
        /// </summary>
        private HitGraphicArea? GetSelectedGraphicHitArea()
        {
            return ActiveViewModel?.Model?.getEditorView()?.getSelectedGraphicArea();
        }

        /// <summary>
        /// Only the paged view reacts: a header area opens the header, a footer area the footer,
        /// and any other or null area opens neither. In the paged view
        /// saveRedoViewStateForLastOperation is called whatever the area; in other views nothing
        /// happens.
        /// </summary>
        private void HandleGraphicDelete(HitGraphicArea? area)
        {
            if (ActiveViewModel is WordPagesViewModel)
            {
                if (area == HitGraphicArea.HEADER_AREA)
                {
                    (ActiveViewModel as WordPagesViewModel).OpenHeader();
                }
                else if (area == HitGraphicArea.FOOTER_AREA)
                {
                    (ActiveViewModel as WordPagesViewModel).OpenFooter();
                }

                // make sure the selection is set
                ActiveViewModel?.Model?.getEditorView()?.saveRedoViewStateForLastOperation();
            }
        }

        /// <summary>
        /// Deletes the previous word by extending the selection one word to the left and then
        /// deleting that selection with deleteLeft; HandleDeleteNextWord mirrors this to the right
        /// with deleteRight.
        /// </summary>
        public void HandleDeletePreviousWord()
        {
            Model.getEditorView().moveCursorWordLeft(/*selecting*/ true);
            Model.getEditorView().deleteLeft();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void HandleDeleteNextWord()
        {
            Model.getEditorView().moveCursorWordRight(/*selecting*/ true);
            Model.getEditorView().deleteRight();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Space, paragraph break and tab go through Model.handleText with the current input
        /// language, the same path as typed text; the paragraph break sends a newline character.
        /// </summary>
        public void HandleSpace()
        {
            Model.handleText(" ", WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertParagraphBreak()
        {
            var text = "\n";
            Model.handleText(text, WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// En dash (U+2013), em dash (U+2014) and non-breaking hyphen (U+2011) are inserted as
        /// ordinary text through handleText, while the soft hyphen goes through insertTextBreak.
        /// </summary>
        public void InsertEnDash()
        {
            Model.handleText(new MSString("\u2013"), WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertEmDash()
        {
            Model.handleText(new MSString("\u2014"), WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertNonbreakingHyphen()
        {
            Model.handleText(new MSString("\u2011"), WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void InsertSoftHyphen()
        {
            Model.getEditorView().insertTextBreak(new MSString("\uE00B"));
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void HandleTab()
        {
            var text = "\t";
            Model.handleText(text, WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Shift+Tab and the insert-tab command call dedicated editor-view methods, while HandleTab
        /// sends a tab character through handleText.
        /// </summary>
        public void HandleShiftTab()
        {
            Model.getEditorView().insertShiftTab(WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void HandleInsertTab()
        {
            Model.getEditorView().insertTab(WordWindow.CurrentInputLanguageCode);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }
        #endregion

        #region Table

        /// <summary>
        /// Zero or negative sizes return silently. Valid sizes start the insert and return before
        /// it completes, because InsertTableAsync is async void.
        /// </summary>
        public void InsertTable(int numRows, int numCols)
        {
            if (numRows <= 0 || numCols <= 0)
            {
                return;
            }

            InsertTableAsync(numRows, numCols);
        }

        /// <summary>
        /// Inserts the table as a change command, then scrolls to the selection and tells the
        /// presenter a table was inserted; both steps run only after the insert task ends. Calling
        /// this method directly skips the size check in InsertTable.
        /// </summary>
        public async void InsertTableAsync(int numRows, int numCols)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().insertTable(numRows, numCols);
            },
            CommandTypeFlags.ChangeCommand,
            "InsertTableComamnd");

            TextDocumentViewModel.MakeSelectionVisible(false);
            TextDocumentViewModel.NotifyTableInserted();
        }

        /// <summary>
        /// Takes either a System.Windows.Size or null; null opens the Insert Table dialog, and any
        /// other parameter type throws. A track-changes warning can cancel either path before it
        /// starts.
        /// </summary>
        public void InsertTableCommand(object parameter)
        {
            // When WarningNoTrackChangesForTables returns false, the insert is cancelled.
            if (TextDocumentViewModel.DocumentViewModel.WarningNoTrackChangesForTables() == false)
            {
                return;
            }

            if (parameter != null)
            {
                if (!(parameter is Size))
                {
                    throw new Exception("WordPagesView.InsertTable: Expecting paramter of type System.Windows.Size");
                }
                // Width becomes the column count and Height the row count, each truncated to int:
                // a Size of 4 by 2 gives 2 rows and 4 columns.
                var rowsAndCols = (Size)parameter;
                InsertTable((int)rowsAndCols.Height, (int)rowsAndCols.Width);
            }
            else
            {
                // The dialog's inputs are limited to 63 columns and 100 rows through its view
                // model.
                var tableViewModel = new InsertTableControlViewModel
                {
                    MaxColumns = 63,
                    MaxRows = 100
                };
                var dlg = new InsertTableDialog
                {
                    DataContext = tableViewModel
                };

                dlg.ShowDialog();

                // Only an explicit OK inserts. The view model's counts are truncated to int and
                // still pass through the positive-size check in InsertTable.
                if (dlg.DialogResult.HasValue)
                {
                    if (dlg.DialogResult.Value)
                    {
                        InsertTable((int)tableViewModel.NumberRows, (int)tableViewModel.NumberColumns);

                    }
                }
            }
        }

        /// <summary>
        /// The left/right and above/below variants pass true or false to the same editor-view
        /// method; here true is used for left and for above.
        /// </summary>
        public void TableInsertColumnLeftCommand()
        {
            Model.getEditorView().insertTableColumns(true);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableInsertColumnRightCommand()
        {
            Model.getEditorView().insertTableColumns(false);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableInsertRowsAboveCommand()
        {
            Model.getEditorView().insertTableRows(true);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableInsertRowsBelowCommand()
        {
            Model.getEditorView().insertTableRows(false);
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        // Not implemented
        public void TableInsertCellsCommand()
        {
        }

        /// <summary>
        /// Delete Cells and Shift Left
        /// </summary>
        public void TableDeleteCellsCommand()
        {
            // Cell, row, column and table deletions run directly on the editor view rather than as
            // change tasks, and the selection is scrolled into view afterwards.
            Model.getEditorView().deleteTableCells();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Delete CellsShift Up
        /// </summary>
        public void TableDeleteCellsShiftUpCommand()
        {
            Model.getEditorView().deleteTableCellsShiftUp();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableDeleteColumnCommand()
        {
            Model.getEditorView().deleteTableColumn();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableDeleteRowsCommand()
        {
            Model.getEditorView().deleteTableRow();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableDeleteEntireTableCommand()
        {
            Model.getEditorView().deleteTable();
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Merging runs as a change command through callAsyncTask, and the selection is scrolled
        /// into view once the task ends.
        /// </summary>
        public void TableMergeCellsCommand()
        {
            ExecuteMergeCellTask();
        }

        protected async void ExecuteMergeCellTask()
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().mergeTableCells();
            },
            CommandTypeFlags.ChangeCommand,
            "TableMergeCellTask");
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        public void TableSplitCellCommand(int numRows, int numColumns)
        {
            ExecuteSplitCellsTask(numRows, numColumns);
        }

        /// <summary>
        /// The split passes the requested rows and columns unchanged, with no range check here, and
        /// is queued under the same task label as merging.
        /// </summary>
        protected async void ExecuteSplitCellsTask(int numRows, int numColumns)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().splitTableCell(numRows, numColumns);
            },
            CommandTypeFlags.ChangeCommand,
            "TableMergeCellTask");
            TextDocumentViewModel.MakeSelectionVisible(false);
        }

        #endregion

        #region Styles

        /// <summary>
        /// The theme loaders return a Task so callers can await the change; LoadCustomTheme passes
        /// the path straight to applyCustomTheme inside a change command.
        /// </summary>
        public async Task LoadCustomTheme(string path)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().applyCustomTheme(path);
            },
            CommandTypeFlags.ChangeCommand,
            "ApplyStyleAsynTask");
        }

        public async Task loadDefaultTheme()
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().applyDefaultTheme();
            },
            CommandTypeFlags.ChangeCommand,
            "ApplyStyleAsynTask");
        }

        /// <summary>
        /// Clears formatting by passing -1 to changeStyle inside a change command, then scrolls the
        /// selection into view.
        /// </summary>
        public async void ClearFormattingCommand()
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().changeStyle(-1);
            },
            CommandTypeFlags.ChangeCommand,
            "ClearFormattingsAsynTask");

            TextDocumentViewModel.MakeSelectionVisible(false);
        }
        #endregion

        #region Insert elements

        /// <summary>
        /// Graphics placed in a header or footer get the INFRONTOF_BELOW_TEXT wrap; graphics in the
        /// main text get NONE.
        /// </summary>
        private WordprocesingMLWrapTypes CalcWrapTypeForGraphic(HitGraphicArea location)
        {
            var wrapType = location != HitGraphicArea.MAIN_TEXT_AREA ? WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT : WordprocesingMLWrapTypes.NONE;
            return wrapType;
        }

        /// <summary>
        /// Builds two parallel vectors in the same order, so index i of the paths matches index i
        /// of the MIME types; an empty image list gives two empty vectors.
        /// </summary>
        private (StringVector imagePaths, StringVector mimeTypes) getImagesInfo(DisposableList<ImageResult> images)
        {
            var imagePaths = new StringVector(images.Select(x => x.Path).ToList());
            var mimeTypes = new StringVector(images.Select(x => x.MIME).ToList());
            return (imagePaths, mimeTypes);
        }

        /// <summary>
        /// Opens the online gallery limited to these MIME types; picture replacement sets
        /// singleSelectionMode so that only one image can be picked.
        /// </summary>
        public DisposableList<ImageResult> SelectOnlineImagesFromDialog(bool singleSelectionMode = false)
        {
            // supported mime types for insert online images dialog
            var mimeTypes = new[]
            {
                "image/x-emf",
                "image/x-wmf",
                "image/jpeg",
                "image/png",
                "image/gif",
                "image/tiff",
                "image/bmp"
            };

            return OnlineGallery.ShowGallery(mimeTypes, singleSelectionMode);
        }

        /// <summary>
        /// Inserts the gallery choice without starting edit mode and marks the next repeat as an
        /// online insert. The analytics event is sent whether or not any image was chosen.
        /// </summary>
        public void InsertOnlineImages()
        {
            var images = SelectOnlineImagesFromDialog();
            var (imagePaths, mimeTypes) = getImagesInfo(images);
            InsertImages(imagePaths, mimeTypes, false, true);

            //ga
            MiraLor.Utils.Analytics.MSGA4Analytics.TrackEvent(
                Utils.Analytics.InsertEvents.insert_graphic_object
                , new Dictionary<Enum, object>
                {
                    {Utils.Analytics.InsertEventParameters.object_type, "Online Picture"}
                });
        }

        /// <summary>
        /// Shows a file picker limited to image extensions. The result is one file with its MIME
        /// type, or two empty vectors when the user cancels or the extension is unknown to
        /// GetMimeTypeFromFileExtension.
        /// </summary>
        public (StringVector fileNames, StringVector mimeTypes) SelectImageWithDialog()
        {
            var fileSelector = new MiraLor.FileDialogs.OpenFileSelector(MSApplication.Current.LastOpenedPictureStore);
            var title = LocalizersRegistry.Localize("dtInsertPicture");
            // Each filter is a label followed by its pattern list, separated by '|'; the first
            // entry lists every supported extension together.
            var fileFilters = "All Pictures|*.jpg;*.jpeg;*.jfif;*.jpe;*.emf;*.wmf;*.png;*.bmp;*.dib;*.gif" +
                       "|JPEG (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe" +
                       "|Windows Enhanced Metafile (*.emf)|*.emf" +
                       "|Windows Metafile (*.wmf)|*.wmf" +
                       "|Portable Network Graphics (*.png)|*.png" +
                       "|Windows Bitmap (*.bmp;*.dib)|*.bmp;*.dib;" +
                       "|Graphics Interchange Format (*.gif)|*.gif";


            // TryGetFileName reports whether a file was chosen; the selector is built with the
            // application's store of the last picture location.
            if (fileSelector.TryGetFileName(fileFilters,
                    title,
                    out string fileName))
            {
                var mimeType = GetMimeTypeFromFileExtension(fileName);
                if (mimeType != null && mimeType.Length > 0)
                {
                    return (new StringVector() { fileName }, new StringVector() { mimeType });
                }
            }

            return (new StringVector(), new StringVector());
        }

        /// <summary>
        /// An empty list does nothing, so a cancelled dialog has no effect. Otherwise the target
        /// area is fixed, header/footer editing is left as needed, and all images are inserted with
        /// that area's wrap type in one editor-view call.
        /// </summary>
        public void InsertImages(StringVector fileNames, StringVector mimeTypes, bool startEditing, bool onlineInsert)
        {
            if (fileNames.Count > 0)
            {
                var location = PrepareInsertGraphicAndGetLocation();

                var wrapType = CalcWrapTypeForGraphic(location);

                Model.getEditorView().insertImages(fileNames, mimeTypes, startEditing, location, wrapType);
                TextDocumentViewModel.MakeSelectionVisible(false);

                // Records which source to repeat for RepeatInsertImage; when nothing was inserted
                // the flag is left as it was.
                this.RepeatInsertOnlineImages = onlineInsert;
            }
        }

        /// <summary>
        /// A local file insert starts editing the new image (startEditing true) and marks the next
        /// repeat as a file insert; the analytics event is sent even if the dialog was cancelled.
        /// </summary>
        public void InsertImage()
        {
            var (fileNames, mimeTypes) = SelectImageWithDialog();
            InsertImages(fileNames, mimeTypes, true, false);

            //ga
            MiraLor.Utils.Analytics.MSGA4Analytics.TrackEvent(
                Utils.Analytics.InsertEvents.insert_graphic_object,
                new Dictionary<Enum, object>
                {
                    {Utils.Analytics.InsertEventParameters.object_type, "Picture"}
                });
        }

        /// <summary>
        /// Picture replacement uses the same pickers as insertion and leaves the work to
        /// ChangeSelectedPictureImage.
        /// </summary>
        public void ChangePictureFile()
        {
            var (fileNames, mimeTypes) = SelectImageWithDialog();
            ChangeSelectedPictureImage(fileNames, mimeTypes);
        }

        public void ChangePictureOnline()
        {
            var images = SelectOnlineImagesFromDialog(singleSelectionMode: true);
            var (imagePaths, mimeTypes) = getImagesInfo(images);
            ChangeSelectedPictureImage(imagePaths, mimeTypes);
        }

        /// <summary>
        /// Delegates to the active presenter, so ActiveViewModel must be non-null when this is
        /// read.
        /// </summary>
        public bool CanChangePicture => ActiveViewModel.CanChangePicture;

        /// <summary>
        /// Insert the image with the file name specified into the model
        /// </summary>
        /// <param name="filename">the name of the image file to be loaded into the model</param>
        public bool InsertImage(string filename)
        {
            // Returns false without inserting when the extension yields no MIME type. This
            // single-file insert neither computes a header/footer area nor leaves header/footer
            // editing, unlike the vector overloads.
            var mimeType = GetMimeTypeFromFileExtension(filename);
            if (mimeType != null && mimeType.Length > 0)
            {
                Model.getEditorView().insertImage(filename, mimeType);
                TextDocumentViewModel.MakeSelectionVisible(false);

                this.RepeatInsertOnlineImages = false;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Change the currently selected graphic image to the one in the specified fileName
        /// </summary>
        /// <param name="fileNames">the name of the image file toreplace the graphic with</param>
        private void ChangeSelectedPictureImage(StringVector fileNames, StringVector mimetypes)
        {
            // Exactly one file is required: a cancelled dialog gives zero names and the
            // replacement is skipped. Only the first MIME type is used, together with the first
            // name.
            if (fileNames.Count == 1)
            {
                Model.getEditorView().updateSelectedGraphicImage(fileNames[0], mimetypes[0]);
                TextDocumentViewModel.MakeSelectionVisible(false);
            }
        }

        /// <summary>
        /// Order matters: the area is computed while the header/footer state is still in place, and
        /// only then is that state left; leaving first would lose the header or footer area.
        /// </summary>
        private HitGraphicArea PrepareInsertGraphicAndGetLocation()
        {
            HitGraphicArea location = CalcInsertLocationForGraphic();
            SwitchToMainTextForInsertGraphic();

            return location;
        }

        /// <summary>
        /// Starts from the main text, which is kept in a web view and outside header/footer editing
        /// mode.
        /// </summary>
        private HitGraphicArea CalcInsertLocationForGraphic()
        {
            var location = HitGraphicArea.MAIN_TEXT_AREA;

            if (PagesViewModel != null && PagesViewModel.IsEditingHeaderFooterMode)
            {
                // When header/footer text is being edited, the area follows the edited
                // sub-document; otherwise a selected header/footer graphic supplies its own area;
                // with neither, the main text stays.
                if (PagesViewModel.IsEditingHeaderFooter())
                {
                    // determin insertion point from current edited subdocument
                    location = (PagesViewModel.GetSubDocumentInfo().isHeaderSubDocInfo() ? HitGraphicArea.HEADER_AREA : HitGraphicArea.FOOTER_AREA);
                }
                else if (PagesViewModel.SelectedGraphic?.HasSelectedGraphic == true)
                {
                    // determin insertion point from selected graphic
                    location = PagesViewModel.Model.getEditorView().getSelectedGraphicArea();
                }
            }

            return location;
        }

        /// <summary>
        /// Leaves header/footer or sub-document editing so the graphic is inserted from the main
        /// text, while the area computed earlier still says where it belongs. In a web view nothing
        /// happens.
        /// </summary>
        private void SwitchToMainTextForInsertGraphic()
        {
            if (PagesViewModel == null)
            {
                return;
            }

            if (PagesViewModel.IsEditingHeaderFooterMode)
            {
                // if text from header footer currently bein edited, switch to main text
                if (PagesViewModel.IsEditingHeaderFooter())
                {
                    if (PagesViewModel.IsEditingSubDocument)
                    {
                        PagesViewModel.StopEditSubDocument();
                    }
                }
                // if in header footer mode but no selected graphic, switch to main text
                else
                {
                    // Leaves header/footer mode only when a graphic view model exists and reports
                    // no selected graphic; with SelectedGraphic null the comparison is false and
                    // the mode stays on.
                    if (PagesViewModel.SelectedGraphic?.HasSelectedGraphic == false)
                    {
                        PagesViewModel.IsEditingHeaderFooterMode = false;
                    }
                }
            }
            // if not in graphic mode (meaning text editing from a subdocument has ended) but pasting a graphic
            // then switch to main text mode
            else
            {
                // Outside header/footer mode, any ongoing sub-document editing is stopped.
                if (PagesViewModel.IsEditingSubDocument)
                {
                    PagesViewModel.StopEditSubDocument();
                }
            }
        }

        /// <summary>
        /// When the selected graphic belongs to a header or footer and a paged view exists, editing
        /// of that page's header or footer starts before the paste; the flag is true for a header
        /// and false for a footer.
        /// </summary>
        private void SwitchToHeaderFooterIfPastingOverHeaderFooterGraphic()
        {
            GraphicViewModel selectedGraphic = ActiveViewModel?.SelectedGraphic;
            if (selectedGraphic != null)
            {
                var pagesVM = PagesViewModel;
                if (pagesVM != null && selectedGraphic.IsHeaderFooter)
                {
                    pagesVM.StartEditHeaderFooter(selectedGraphic.PageIdx, selectedGraphic.StartEditCursor.getHitGraphicArea() == HitGraphicArea.HEADER_AREA);
                }
            }
        }

        /// <summary>
        /// Used for clipboard file lists. Names whose extension maps to no MIME type are dropped,
        /// so two pictures and a text file insert two pictures. Returns true only if at least one
        /// image was inserted, and then marks the next repeat as a file insert.
        /// </summary>
        public bool InsertImages(string[] filenames)
        {
            StringVector filteredFileNames = new StringVector();
            StringVector mimeTypes = new StringVector();
            // Each kept name and its MIME type are appended together, so the two vectors stay
            // index-aligned.
            for (int i = 0; i < filenames.Length; i++)
            {
                var mimeType = GetMimeTypeFromFileExtension(filenames[i]);
                if (mimeType != null && mimeType.Length > 0)
                {
                    filteredFileNames.Add(filenames[i]);
                    mimeTypes.Add(mimeType);
                }
            }

            if (filteredFileNames.Count > 0)
            {
                var location = PrepareInsertGraphicAndGetLocation();

                var wrapType = CalcWrapTypeForGraphic(location);

                Model.getEditorView().insertImages(filteredFileNames, mimeTypes, /*startEditing*/ false, location, wrapType);
                TextDocumentViewModel.MakeSelectionVisible(false);

                this.RepeatInsertOnlineImages = false;
                return true;
            }
            return false;
        }
        #endregion
        #region Bookmark



        /// <summary>
        /// Repeats the last kind of image insert: the online gallery when the flag is set, the file
        /// dialog otherwise. The flag starts true, so before any image insert this opens the online
        /// gallery.
        /// </summary>
        public void RepeatInsertImage()
        {
            if (RepeatInsertOnlineImages)
            {
                InsertOnlineImages();
            }
            else
            {
                InsertImage();
            }
        }
        /// <summary>
        /// A new DelegateCommand is created on every read of the property; the argument is cast
        /// with 'as', so a non-Bookmark argument reaches GotoBookmark as null.
        /// </summary>
        public ICommand GoToBookmarkCommand => new DelegateCommand(arg =>
        {
            TextDocumentViewModel.DocumentViewModel.MainTextViewModel.GotoBookmark(arg as Bookmark);
        });

        /// <summary>
        /// Bookmark delete and insert are enabled only while change commands may run, through
        /// EditCommand_CanExecute.
        /// </summary>
        public ICommand DeleteBookmarkCommand => new DelegateCommand(arg =>
        {
            DeleteBookmark(arg);
        }, arg => EditCommand_CanExecute());

        public ICommand InsertBookmarkCommand => new DelegateCommand(arg =>
        {
            InsertBookmark();
        }, arg => EditCommand_CanExecute());

        /// <summary>
        /// The dialog is built for the active presenter and also given the main presenter. A
        /// bookmark is inserted only after OK, with a non-empty trimmed name that the active editor
        /// view accepts; a missing editor view counts as an invalid name.
        /// </summary>
        public void InsertBookmark()
        {
            var bmDialog = new InsertBookmarkDialog(ActiveViewModel)
            {
                TextViewModel = TextDocumentViewModel
            };
            var showResult = bmDialog.ShowDialog();
            if (showResult.HasValue && (bool)showResult && !string.IsNullOrEmpty(bmDialog.TrimmedBookmarkName) && (ActiveViewModel?.Model?.getEditorView()?.isValidBookmarkName(bmDialog.TrimmedBookmarkName) ?? false))
            {
                BookmarksVM?.InsertBookmark(bmDialog.TrimmedBookmarkName);
            }
        }

        /// <summary>
        /// Accepts any enumerable of bookmarks; the foreach casts every element to Bookmark, and
        /// bookmarks with a null or empty name are skipped. A non-enumerable argument, or a list
        /// where everything is skipped, removes nothing.
        /// </summary>
        public void DeleteBookmark(object items)
        {
            var removedBookmarksVector = new BookmarksVector();

            if (items is System.Collections.IEnumerable bookmarks)
            {
                foreach (Bookmark bookmark in bookmarks)
                {
                    if (!string.IsNullOrEmpty(bookmark.name))
                    {
                        removedBookmarksVector.Add(bookmark);
                    }
                }
            }

            // The remaining bookmarks are removed in one call on the bookmark manager; with no
            // bookmarks view model or manager nothing happens.
            if (removedBookmarksVector.Count > 0)
            {
                BookmarksVM?.BookmarkManager?.removeBookmarks(removedBookmarksVector);
            }
        }

        #endregion

        #region Symbols
        /// <summary>
        /// Opens the symbol picker preset to the font of the current edit properties when that font
        /// has a name; otherwise the picker receives null.
        /// </summary>
        public void InsertSymbol()
        {
            FontListItemViewModel initialFont = null;

            // insert the symbol with same font as current editor
            if (TextDocumentViewModel.CurrentFontProperties?.EditFont?.Value?.FontName != null)
            {
                initialFont = TextDocumentViewModel.CurrentFontProperties.EditFont.Value;
            }

            TextDocumentViewModel.OpenFindInsertSymbol(initialFont);
        }

        #endregion

        #region Page Numbers

        /// <summary>
        /// Requires a paged view in the document view model; without one the command returns at
        /// once.
        /// </summary>
        public void InsertPageNumber()
        {
            var textDocumentViewModel = TextDocumentViewModel.DocumentViewModel.PagesViewModel;
            if (textDocumentViewModel == null) return;

            InsertPageNumbersDialog dialog = new InsertPageNumbersDialog();
            InsertPageNumbersViewModel viewModel = new InsertPageNumbersViewModel();
            // FetchPageNumberInfo fills the dialog view model with the current page-number
            // settings before the dialog is shown; it takes the view model by ref.
            TextDocumentViewModel.DocumentViewModel.PagesViewModel.FetchPageNumberInfo(ref viewModel);
            dialog.DataContext = viewModel;
            var result = dialog.ShowDialog();
            if (!result.HasValue || !result.Value)
            {
                return;
            }

            // The dialog's FromMainText choice picks the presenter: the paged view also receives
            // alignment and header placement, while the web view receives only start page, format
            // and continuation. The cached PagesViewModel and WebViewModel are used, and they
            // depend on the type of TextDocumentViewModel.
            if (viewModel.FromMainText)
            {
                PagesViewModel.InsertPageNumber(viewModel.StartingPage, viewModel.GetNumberFormat(), viewModel.ContinuePreviousSection, viewModel.Alignment, viewModel.InsertInHeader);

            }
            else
            {
                WebViewModel.InsertPageNumber(viewModel.StartingPage, viewModel.GetNumberFormat(), viewModel.ContinuePreviousSection);
            }
        }

        /// <summary>
        /// The dialog is blocked only when header/footer mode is on and a graphic is selected at
        /// the same time; a paged view must exist.
        /// </summary>
        public bool CanOpenPageNumberDialog()
        {
            return !PagesViewModel.IsEditingHeaderFooterMode || !TextDocumentViewModel.IsGraphicSelected();
        }

        #endregion

        #region Header Footer
        /// <summary>
        /// Acts only on a HeaderFooterInfoViewModel argument. That page's current header and footer
        /// distances go into the dialog, and new values are written only after OK and only if at
        /// least one of them changed.
        /// </summary>
        public void EditHeaderFooterPositions(object param)
        {
            if (param is HeaderFooterInfoViewModel hfInfo)
            {
                int pageIdx = hfInfo.PageIdx;

                var pagesViewModel = TextDocumentViewModel.DocumentViewModel.PagesViewModel;

                WBEPageHeaderFooterInfo hfPageInfo = pagesViewModel.GetHeaderFooterInfoForPage(pageIdx);

                var hfDialogViewModel = new HeaderFooterPositionsViewModel();
                // Chained assignment: each old value is the value just placed in the dialog, kept
                // so edits can be detected.
                int oldHeaderPosition = hfDialogViewModel.HeaderPosition = hfPageInfo.headerInfo.getSizeTo();
                int oldFooterPosition = hfDialogViewModel.FooterPosition = hfPageInfo.footerInfo.getSizeTo();

                var dialog = new HeaderFooterPositionsDialog(hfDialogViewModel);
                var result = dialog.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    if (hfDialogViewModel.HeaderPosition != oldHeaderPosition || hfDialogViewModel.FooterPosition != oldFooterPosition)
                    {
                        pagesViewModel.SetHeaderAndFooterPositions(hfInfo.PageTextPosition, hfDialogViewModel.HeaderPosition, hfDialogViewModel.FooterPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Drag-resize of a header or footer: the vertical change is converted to twips and added
        /// to the header distance or to the footer distance only, and the other distance is written
        /// back unchanged.
        /// </summary>
        public void HeaderFooterResize(object param)
        {
            if (param is HeaderFooterResizeCommandInfo hfResizeInfo)
            {
                HeaderFooterInfoViewModel hfInfo = hfResizeInfo.HFInfoViewModel;
                if (hfInfo != null)
                {
                    var pagesViewModel = TextDocumentViewModel.DocumentViewModel.PagesViewModel;

                    int pageIdx = hfInfo.PageIdx;

                    WBEPageHeaderFooterInfo hfPageInfo = pagesViewModel.GetHeaderFooterInfoForPage(pageIdx);
                    int newHeaderPosition = hfPageInfo.headerInfo.getSizeTo();
                    int newFooterPosition = hfPageInfo.footerInfo.getSizeTo();

                    if (hfInfo.IsForHeader)
                    {
                        // The result is clamped at zero: a header at 720 twips dragged by a change
                        // that converts to -900 becomes -180 and is stored as 0.
                        newHeaderPosition += (int)pagesViewModel.PixelsAndIPs.ipToTwips(hfResizeInfo.VerticalChange);
                        if (newHeaderPosition < 0)
                        {
                            newHeaderPosition = 0;
                        }
                    }
                    else
                    {
                        newFooterPosition += (int)pagesViewModel.PixelsAndIPs.ipToTwips(hfResizeInfo.VerticalChange);
                        if (newFooterPosition < 0)
                        {
                            newFooterPosition = 0;
                        }
                    }

                    // Both positions are written on every resize, even when they equal the current
                    // values.
                    pagesViewModel.SetHeaderAndFooterPositions(hfInfo.PageTextPosition, newHeaderPosition, newFooterPosition);
                }
            }
        }
        #endregion

        #region Insert Shapes
        /// <summary>
        /// The area is computed and header/footer editing is left before the argument is checked,
        /// so a non-ShapeListItem parameter still leaves that mode without inserting anything.
        /// </summary>
        public void InsertShape(object parameter)
        {
            var shapeListItem = parameter as ShapeListItem;

            var location = PrepareInsertGraphicAndGetLocation();

            if (shapeListItem != null)
            {
                // Freehand drawing first finishes any graphic being edited and then starts drawing
                // mode over the viewport for the computed area.
                if (shapeListItem.Type == ShapeType.FreehandDraw)
                {
                    TextDocumentViewModel.FinishEditGraphic(false, true);
                    TextDocumentViewModel.FreeHandDrawing.StartFreeHandDrawing(TextDocumentViewModel.Viewport, location);
                }
                else
                {
                    // We can insert a predefined shape on "Mouse down", so insert it immediately
                    if (shapeListItem.IsStylus)
                    {
                        // A stylus item is inserted at once with absolute position and the
                        // in-front/behind-text wrap; other items only prepare a drag in
                        // InsertShapeVM with the computed area.
                        Model.getEditorView().insertShape(shapeListItem.Type, location, WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute);
                    }
                    else
                    {
                        // We need to drag the mouse to specify the size and position of the shape.
                        TextDocumentViewModel?.InsertShapeVM?.PrepareCreateShapeByDrag(shapeListItem.Type, location);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a shape with explicit bounds in twips through the presenter's own model, after
        /// the usual area computation and header/footer exit.
        /// </summary>
        public void InsertShape(ShapeType shapeType, TwipsRect boundsTw)
        {
            var location = PrepareInsertGraphicAndGetLocation();
            TextDocumentViewModel.Model.getEditorView().insertShape(shapeType, location, WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute, boundsTw);
        }

        /// <summary>
        /// Order: insert the text box, start editing its text through the dispatcher, and only then
        /// save the redo view state of the active editing presenter, so the state is saved after
        /// editing has started.
        /// </summary>
        public void InsertTextBox()
        {
            var location = PrepareInsertGraphicAndGetLocation();
            Model.getEditorView().insertTextBox(WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute, location);

            Application.Current.Dispatcher.Invoke(() => TextDocumentViewModel.StartEditTextOfShape(true));

            TextDocumentViewModel.DocumentViewModel.ActiveEditingViewModel.SaveRedoViewStateForLastOperation();

            //ga
            MiraLor.Utils.Analytics.MSGA4Analytics.TrackEvent(
                Utils.Analytics.InsertEvents.insert_graphic_object,
                new Dictionary<Enum, object>
                {
                    {Utils.Analytics.InsertEventParameters.object_type, "Text Box"}
                });
        }


        #endregion

        #region Hyperlinks
        /// <summary>
        /// When the selected graphic already carries a hyperlink, the command edits that link;
        /// otherwise the hyperlink dialog opens with an empty URL.
        /// </summary>
        public void InsertHyperlink()
        {
            if (Model.getEditorView().hasSelectedGraphicHyperlink())
            {
                EditHyperlink();
                return;
            }

            InsertHyperlink(string.Empty);
        }
        #endregion

        #region Watermarks
        /// <summary>
        /// Watermark commands need the paged view; the list item supplies the watermark ID, and
        /// other parameter types are ignored.
        /// </summary>
        public void InsertWatermark(object parameter)
        {
            var item = parameter as WatermarkListItem;
            if (item != null)
            {
                PagesViewModel.InsertWatermark(item.ID);
            }
        }

        public void RemoveWatermark()
        {
            PagesViewModel.RemoveWatermark();
        }

        public bool CanRemoveWatermark()
        {
            return PagesViewModel.HasWatermark();
        }
        #endregion
        #region Utils

        /// <summary>
        /// Maps the text after a file name's last dot, in any letter case, to a MIME type; the
        /// image inserts and pickers use it to filter. For example photo.PNG gives image/png,
        /// scan.dib or scan.rle give image/dib, and an unknown extension gives null.
        /// </summary>
        public string GetMimeTypeFromFileExtension(string fileName)
        {
            int dotPos = fileName.LastIndexOf('.');
            // dotPos > 0 rejects both a name with no dot (-1) and a name whose only dot is its
            // first character (0).
            if (dotPos > 0)
            {
                // A backslash right before the dot means the dot begins a path part, so no
                // extension is taken; a dot inside a folder name when the file name has none still
                // produces text that matches no case and returns null.
                if (fileName[dotPos - 1] == '\\')
                {
                    return null; // extention not found, the dot is part of the path
                }
                // Takes the text after the dot, without the dot itself.
                var extensionWithDot = fileName.Substring(dotPos + 1);
                switch (extensionWithDot.ToLower())
                {
                    case "jpg":
                    case "jpe":
                    case "jpeg":
                    case "jfif":
                        return "image/jpeg";
                    case "emf":
                        return "image/x-emf";
                    case "wmf":
                        return "image/x-wmf";
                    case "png":
                        return "image/png";
                    case "bmp":
                    case "dib":
                    case "rle":
                        return "image/dib";
                    case "gif":
                        return "image/gif";
                }
            }
            return null;
        }

        #endregion
        #region Various Page actions

        /// <summary>
        /// Both orientation commands ignore their parameter; the change is made directly on the
        /// editor view and followed by a refresh of the presenter's floating models.
        /// </summary>
        public void PageSetupOrientationPortrait(object parameter)
        {
            SetPageOrientation(PageOrientationProperty.PORTRAIT);
        }

        public void PageSetupOrientationLandscape(object parameter)
        {
            SetPageOrientation(PageOrientationProperty.LANDSCAPE);
        }

        private void SetPageOrientation(PageOrientationProperty orientation)
        {
            Model.getEditorView().setSectionOrientation((int)orientation);
            TextDocumentViewModel.UpdateFloatingModels();
        }

        /// <summary>
        /// The margin is set on the section view model first and validated afterwards; if
        /// validation fails, nothing is applied and SectionPropertiesAreValid has already restored
        /// the displayed values.
        /// </summary>
        public async void SetPageMargin(object parameter)
        {
            if (parameter is FileMenuPrintMarginItem itemMargin)
            {
                TextDocumentViewModel.CurrentSectionPropertiesViewModel.SelectedMargin = itemMargin;

                if (!SectionPropertiesAreValid())
                {
                    return;
                }

                // Keeps the single margin menu item, when it exists, showing the margin being
                // applied.
                if (WordMarginMenuItemViewModel.TheOneInstance != null)
                {
                    WordMarginMenuItemViewModel.TheOneInstance.CurrentPageMargin = itemMargin;
                }

                // The section properties are applied asynchronously, and the floating models are
                // refreshed only after that completes.
                await TextDocumentViewModel.CurrentSectionPropertiesViewModel.ApplyPropertiesAsync();

                TextDocumentViewModel.UpdateFloatingModels();
            }
        }

        /// <summary>
        /// Built once on first read from the shared font-size list and reused afterwards. Each size
        /// is doubled and truncated to uint, so 10.5 becomes 21 and 11 becomes 22.
        /// </summary>
        public UnsignedVector FontSizes
        {
            get
            {
                if (_fontSizes == null)
                {
                    IList<float> sizes = FontSizesViewModel.FontSizes;
                    _fontSizes = new UnsignedVector(sizes.Count);
                    foreach (var size in sizes)
                    {
                        _fontSizes.Add((uint)(size * 2));
                    }
                }
                return _fontSizes;
            }
        }

        /// <summary>
        /// Grow and shrink hand the whole doubled size list to the editor view inside a change
        /// command; the object parameter is ignored.
        /// </summary>
        public async void IncreaseFont(object obj)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().increaseFontSize(FontSizes);
            },
            CommandTypeFlags.ChangeCommand,
            "ApplyTextPropertiesAsynTask");
        }

        public async void DecreaseFont(object obj)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(() =>
            {
                Model.getEditorView().decreaseFontSize(FontSizes);
            },
            CommandTypeFlags.ChangeCommand,
            "ApplyTextPropertiesAsynTask");
        }

        /// <summary>
        /// Only a PrinterPageSizes argument is handled: it is set on the section view model,
        /// validated and applied asynchronously. Floating models are not refreshed afterwards,
        /// unlike in SetPageMargin.
        /// </summary>
        public async void SetPageSize(object parameter)
        {
            if (parameter is PrinterPageSizes)
            {
                PrinterPageSizes printerPageSize = parameter as PrinterPageSizes;
                TextDocumentViewModel.CurrentSectionPropertiesViewModel.SelectedPaperSize = printerPageSize;
                if (!SectionPropertiesAreValid())
                {
                    return;
                }

                await TextDocumentViewModel.CurrentSectionPropertiesViewModel.ApplyPropertiesAsync();
            }
        }

        /// <summary>
        /// Two checks. First, input validation produces an error text; if there is one, the
        /// displayed values are restored and the text is shown in a page-setup message box. Second,
        /// AreSectionPropertiesValid can reject without any message from this method.
        /// </summary>
        private bool SectionPropertiesAreValid()
        {
            var inputValidation = TextDocumentViewModel.CurrentSectionPropertiesViewModel.Validate();
            var errorText = TextDocumentViewModel.CurrentSectionPropertiesViewModel.ValidateInput(inputValidation);

            if (!string.IsNullOrEmpty(errorText))
            {
                TextDocumentViewModel.UpdateSectionPropertiesInfo(); // restore original value
                string caption = LocalizersRegistry.Localize("PageSetupDialog_Title");
                MSMessageBox.Show(errorText, caption, MSMessageBoxButton.MSMessageBoxOK, MSMessageBoxImage.Information);
                return false;
            }

            if (!TextDocumentViewModel.CurrentSectionPropertiesViewModel.AreSectionPropertiesValid())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the chosen wrap type on the selected graphic's editor, applies that editor to the
        /// graphic and refreshes it. A parameter that is not a GraphicWrapType does nothing, and a
        /// selected graphic is required.
        /// </summary>
        public void SetWrapType(object parameter)
        {
            GraphicWrapType wrapType = parameter as GraphicWrapType;
            if (wrapType != null)
            {
                TextDocumentViewModel.SelectedGraphic.ActiveEditor.wrapTypeProperty.setValue(wrapType);
                var editor = TextDocumentViewModel.Model.getEditorView();
                editor.applyGraphicProperties(TextDocumentViewModel.SelectedGraphic.ActiveEditor);
                editor.refreshGraphicPropertiesEditor(TextDocumentViewModel.SelectedGraphic.ActiveEditor, 16383);
            }
        }

        #endregion

        #region Hyperlink
        /// <summary>
        /// Opens the hyperlink dialog prefilled from URL and the selection, and inserts the link on
        /// OK. The URL sets the starting tab: '#name' selects a bookmark, a 'mailto:' prefix in any
        /// letter case fills the email fields, and anything else, including an empty string,
        /// becomes the web address.
        /// </summary>
        public void InsertHyperlink(string URL)
        {
            var bookmarkCollection = BookmarksVM.Bookmarks;

            var dialog = new InsertHyperlinkDialog();

            // Bookmarks are offered only when the document has some; the last inserted bookmark is
            // preselected if it is still in the list.
            if (bookmarkCollection.Count > 0)
            {
                dialog.ViewModel.Bookmarks = bookmarkCollection;

                if (!string.IsNullOrEmpty(BookmarksVM.LastInsertedBookmarkName))
                {
                    dialog.ViewModel.SelectedItem = bookmarkCollection.FirstOrDefault(book => book.name == BookmarksVM.LastInsertedBookmarkName);
                }
            }
            else
            {
                dialog.ViewModel.Bookmarks = null;
            }

            // check if there is a selection to decide which tab to set as checked
            Selection selection = Model.getSelection();
            // The original selection bounds are kept so they can be restored after the dialog if
            // the next call removes the trailing paragraph break from the selection.
            int selectionStart = selection.getStartPosition();
            int selectionEnd = selection.getEndPosition();

            // deselectLastParagraphBreakInSelection reports whether it shrank the selection; the
            // selection is read again, so HasSelection reflects the shrunken range.
            bool selectionCanceled = Model.getEditorView().deselectLastParagraphBreakInSelection();
            selection = Model.getSelection();

            dialog.ViewModel.HasSelection = (selection.getLength() > 0);

            // When the display text cannot be edited, the dialog shows a fixed localized
            // placeholder instead of the current link text.
            dialog.ViewModel.ReadOnlyDisplayText = !Model.getEditorView().canEditHyperlinkDisplayText();
            if (dialog.ViewModel.ReadOnlyDisplayText)
            {
                dialog.ViewModel.DisplayText = LocalizersRegistry.Localize("SelectionInDocumentText");
            }
            else
            {
                dialog.ViewModel.DisplayText = Model.getEditorView().getCurrentLinkDisplayText().Trim();
            }

            // The starting display text is kept so the result can be compared with it to tell
            // whether the user changed it.
            var oldDisplayTextEditString = dialog.ViewModel.DisplayText;

            // check if URL is bookmark or email
            if (URL.StartsWith("#"))
            {
                // local document bookmark
                var bookmarkName = URL.Remove(0, 1);

                dialog.SelectBookmark(bookmarkName);
            }
            else if (URL.StartsWith(MailTo, StringComparison.InvariantCultureIgnoreCase))
            {
                // email link
                var validURL = URL.Remove(0, MailTo.Length);

                // Splitting on '?subject=' separates address and subject: 'abc?subject=Hi' gives
                // ['abc', 'Hi'], so the address is 'abc' and the subject 'Hi'; without a subject
                // there is one piece, and it becomes the address.
                int numberOfURLParams = validURL.Split(new[] { UrlSubject },
                    StringSplitOptions.None).Length;

                if (numberOfURLParams == 0)
                {
                    dialog.ViewModel.EmailAddress = validURL;
                }

                if (numberOfURLParams != 0)
                {
                    dialog.ViewModel.EmailAddress = validURL.Split(new[] { UrlSubject }, StringSplitOptions.None)[0];
                }

                if (numberOfURLParams > 1)
                {
                    // Only the text between the first and second separators becomes the subject:
                    // 'a?subject=b?subject=c' gives the subject 'b'.
                    dialog.ViewModel.SubjectURI = validURL.Split(new[] { UrlSubject }, StringSplitOptions.None)[1];
                }

                dialog.ViewModel.SelectedTabEnum = InsertHyperlinkViewModel.ESelectedTab.Email;
            }
            else
            {
                dialog.ViewModel.WebAddress = URL;
            }

            var showDialog = dialog.ShowDialog();

            if (showDialog.HasValue && showDialog.Value)
            {
                // Result provides the display text and the address entered in the dialog.
                var (displayTextEditString, addressString) = dialog.ViewModel.Result;

                // An empty display text is passed on when the text is read-only or still equal to
                // what the dialog started with.
                if (dialog.ViewModel.ReadOnlyDisplayText || displayTextEditString.Equals(oldDisplayTextEditString))
                {
                    displayTextEditString = string.Empty;
                }

                // The original selection, including the paragraph break, is restored before any
                // early return below.
                if (selectionCanceled)
                {
                    // restore the selection to contain the last paragraph mark
                    Model.getEditorView().goTo(selectionStart, selectionEnd, false);
                }

                // An empty address inserts nothing, even after OK.
                if (string.IsNullOrEmpty(addressString))
                {
                    // no URL specified
                    return;
                }

                switch (dialog.ViewModel.SelectedTabEnum)
                {
                    case InsertHyperlinkViewModel.ESelectedTab.HyperLink:
                        Model.getEditorView().insertHyperlink(addressString, displayTextEditString, WordWindow.CurrentInputLanguageCode);
                        break;
                    case InsertHyperlinkViewModel.ESelectedTab.Email:
                        // The email link is rebuilt as 'mailto:' plus the address, with
                        // '?subject=' and SubjectURI appended only when Subject is non-empty.
                        string emailAddress = MailTo + addressString;

                        if (!string.IsNullOrEmpty(dialog.ViewModel.Subject))
                        {
                            emailAddress += UrlSubject + dialog.ViewModel.SubjectURI;
                        }

                        Model.getEditorView().insertHyperlink(emailAddress, displayTextEditString, WordWindow.CurrentInputLanguageCode);
                        break;
                    case InsertHyperlinkViewModel.ESelectedTab.Bookmark:
                        // Bookmark links are stored as '#' plus the bookmark name, the same form
                        // that selects the bookmark tab when the dialog opens again.
                        Model.getEditorView().insertHyperlink("#" + addressString, displayTextEditString, WordWindow.CurrentInputLanguageCode);
                        break;
                    default:
                        // For any other tab the selection is set once more, after the restore
                        // above has already run.
                        if (selectionCanceled)
                        {
                            // restore the selection to contain the last paragraph mark
                            Model.getEditorView().goTo(selectionStart, selectionEnd, false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reopens the hyperlink dialog with the URL under the cursor or selection; with no URL
        /// nothing opens.
        /// </summary>
        public void EditHyperlink()
        {
            string url = Model.getEditorView().getLinkURLAtCursorOrSelection();

            if (!string.IsNullOrEmpty(url))
            {
                InsertHyperlink(url);
            }
        }

        /// <summary>
        /// Removes the link under the selection or the cursor. The selection is widened to the
        /// link's range only when both range bounds are non-negative; otherwise removeHyperlink
        /// acts on the selection as it is.
        /// </summary>
        public void RemoveHyperlink()
        {
            Selection selection = Model.getEditorView().getSelection();

            // With a selection, the original bounds are saved and restored after the removal, so
            // the user keeps the same selection.
            if (selection.getLength() > 0)
            {
                // save the initial selection
                int selectionStart = selection.getStartPosition();
                int selectionEnd = selection.getEndPosition();

                // select the entire hyperlink so the formating of the URL is removed toqo
                TDTextRange positionToSearch = Model.getEditorView().getLinkPositionInSelection();
                if (positionToSearch.getStartPosition() >= 0 && positionToSearch.getEndPosition() >= 0)
                {
                    Model.getEditorView().setSelection(Model.getEditorView().getSelectionFromTextPositions(
                        positionToSearch.getStartPosition(), positionToSearch.getEndPosition()));
                }

                Model.getEditorView().removeHyperlink();

                // restore the initial selection
                Model.getEditorView().setSelection(Model.getEditorView().getSelectionFromTextPositions(selectionStart, selectionEnd));
            }
            else
            {
                // select the entire hyperlink so the formating of the URL is removed toqo
                TDTextRange positionToSearch = Model.getEditorView().rangeOfTextLinkAtPosition(Model.getEditorView().getStaticCursor().getTextPos());

                // Without a selection, the link around the cursor's text position is selected and
                // removed, and that widened selection stays in place.
                if (positionToSearch.getStartPosition() >= 0 && positionToSearch.getEndPosition() >= 0)
                {
                    Model.getEditorView().setSelection(Model.getEditorView().getSelectionFromTextPositions(
                        positionToSearch.getStartPosition(), positionToSearch.getEndPosition()));
                }

                Model.getEditorView().removeHyperlink();
            }
        }
        #endregion

        #region Track Change

        /// <summary>
        /// Returns true when the feature may be used, meaning no locked-feature dialog was
        /// displayed; when the dialog is displayed, callers return without acting.
        /// </summary>
        private bool CheckForPremium()
        {
            return !MiraLor.MSApplication.CurrentMSApp.LockedFeaturesDialogService.ShowLockedFeatureDialogIfNeeded(
                "Track Changes",
                null,
                MiraLor.Utils.Analytics.TriggeredBySource.RibbonButton).IsDisplayed;
        }

        /// <summary>
        /// Event for toggle track changes button.
        /// </summary>
        public void DoTrackChanges()
        {
            // Toggling tracking passes the locked-feature check first.
            if (!CheckForPremium())
            {
                return;
            }

            Model.getEditorView().toggleTracking();
        }

        /// <summary>
        /// Event for show document filtering.
        /// </summary>
        public void ShowRevisionInBalloonsCmd()
        {
            // Only the paged view has balloons: the current balloon setting is read and its
            // opposite passed to showBalloonsPane, then the cursor is re-read from the model if
            // the active presenter has one.
            if (PagesViewModel != null)
            {
                //toggle isDocumentFilter value
                bool isDocumentFilter = TextDocumentViewModel.DocumentViewModel.RevisionBalloons;

                PagesViewModel.showBalloonsPane(!isDocumentFilter);

                // get the actual cursor
                if (TextDocumentViewModel.DocumentViewModel.ActiveViewModel.TheCursor != null)
                {
                    // update current cursor from the TW.Model cursor. We need to forse the update to scroll the selection into view.
                    TextDocumentViewModel.DocumentViewModel.ActiveViewModel.UpdateCursorFromModel();
                }
            }
        }

        /// <summary>
        /// Gated entry point; ShowRevisionInBalloonsCmd itself does not run the locked-feature
        /// check.
        /// </summary>
        public void ShowRevisionInBalloons()
        {
            if (!CheckForPremium())
            {
                return;
            }

            ShowRevisionInBalloonsCmd();
        }

        /// <summary>
        /// Event for accepting an change made at the ribbon.
        /// </summary>
        public void DoAcceptChange()
        {
            if (!CheckForPremium())
            {
                return;
            }

            // A selected comment takes priority: the accept goes to that item; otherwise the
            // change before the cursor or the current selection is accepted. The selected comment
            // is cleared afterwards in both cases.
            var pagesViewModel = PagesViewModel;

            if (pagesViewModel != null && pagesViewModel.SelectedCommentInfo != null)
            {
                // Accept the comment
                TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.acceptRejectChange(pagesViewModel.SelectedCommentInfo, true);
            }
            else
            {
                // Accept the change before the cursor or the current selection.
                TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.acceptChange();
            }

            PagesViewModel?.ClearSelectedComment();
        }

        /// <summary>
        /// Event for accepting all changes made in the document.
        /// </summary>
        public void DoAcceptAllChanges()
        {
            if (!CheckForPremium())
            {
                return;
            }

            // Accept-all first switches to the entire-text view with simple markup, a switch that
            // needs no locked-feature check, and then accepts every change.
            ReviewRevisionEntireText();
            TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.acceptAllChanges();

            PagesViewModel?.ClearSelectedComment();
        }

        /// <summary>
        /// Event for rejecting an change made at the ribbon.
        /// </summary>
        public void DoRejectChange()
        {
            if (!CheckForPremium())
            {
                return;
            }

            // Mirrors DoAcceptChange, passing false to acceptRejectChange for a selected comment
            // and calling rejectChange otherwise.
            var pagesViewModel = PagesViewModel;

            if (pagesViewModel != null && pagesViewModel.SelectedCommentInfo != null)
            {
                // Reject the comment
                TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.acceptRejectChange(pagesViewModel.SelectedCommentInfo, false);
            }
            else
            {
                // Reject the change before the cursor or the current selection.
                TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.rejectChange();
            }

            PagesViewModel?.ClearSelectedComment();
        }

        /// <summary>
        /// Event for rejecting all changes made in the document.
        /// </summary>
        public void DoRejectAllChanges()
        {
            if (!CheckForPremium())
            {
                return;
            }

            ReviewRevisionEntireText();
            TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.rejectAllChanges();

            PagesViewModel?.ClearSelectedComment();
        }

        /// <summary>
        /// Event for go to the nex change.
        /// </summary>
        public void GoToNextChange()
        {
            // Navigation switches to the entire-text view first, clears the selected comment and
            // then moves to the next change; GoToPrevChange moves back instead. Neither command
            // runs the locked-feature check itself.
            SetVisualizationMode(TrackingVisualMode.entire_text, simpleMarkup: true);

            PagesViewModel?.ClearSelectedComment();
            TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.nextChange();
        }

        /// <summary>
        /// Event for go to the previous change.
        /// </summary>
        public void GoToPrevChange()
        {
            SetVisualizationMode(TrackingVisualMode.entire_text, simpleMarkup: true);

            PagesViewModel?.ClearSelectedComment();
            TextDocumentViewModel.WordTrackChanges.ManagerTrackChanges.prevChange();
        }


        /// <summary>
        /// Event for Review Revision
        /// Set the document to show the entire text with revisioning (insertions and deletions displayed).
        /// </summary>
        public void ReviewRevisionEntireText()
        {
            // The four review views map to SetVisualizationMode pairs: entire text with simple
            // markup, original without it, final without it and final with it.
            SetVisualizationMode(TrackingVisualMode.entire_text, simpleMarkup: true);
        }

        /// <summary>
        /// Event for Review Revision
        /// Set the document to show the original text without revisioning.
        /// </summary>
        public void ReviewRevisionOriginal()
        {
            SetVisualizationMode(TrackingVisualMode.original, simpleMarkup: false);
        }

        /// <summary>
        /// Event for Review Revision
        /// Set the document to show the final text without revisioning.
        /// </summary>
        public void ReviewRevisionFinal()
        {
            SetVisualizationMode(TrackingVisualMode.final, simpleMarkup: false);
        }

        /// <summary>
        /// Event for Review Revision
        /// Set the document to show the final text with simple markup.
        /// </summary>
        public void ReviewRevisionSimpleMarkup()
        {
            SetVisualizationMode(TrackingVisualMode.final, simpleMarkup: true);
        }

        #endregion

        #region Columns
        /// <summary>
        /// An empty or null string opens the full columns dialog. '1', '2', '3', 'l'/'L' and
        /// 'r'/'R' select a preset, and any other string falls back to one column.
        /// </summary>
        public void SetPredefinedColumn(object parameter)
        {
            string column = parameter as string;
            if (string.IsNullOrEmpty(column))
            {
                OpenColumnDialog();
            }
            else
            {
                SectionPropertiesPredefinedColumns columnsType = SectionPropertiesPredefinedColumns.One;
                switch (column)
                {
                    case "1":
                        columnsType = SectionPropertiesPredefinedColumns.One;
                        break;
                    case "2":
                        columnsType = SectionPropertiesPredefinedColumns.Two;
                        break;
                    case "3":
                        columnsType = SectionPropertiesPredefinedColumns.Three;
                        break;
                    case "l":
                    case "L":
                        columnsType = SectionPropertiesPredefinedColumns.Left;
                        break;
                    case "r":
                    case "R":
                        columnsType = SectionPropertiesPredefinedColumns.Right;
                        break;
                }

                // The preset is applied by loading a columns editor from the current section
                // properties, changing only the column type and applying it to the selection.
                var editor = Model.getEditorView().createSectionPropertiesEditor(/*forNew*/false);

                var colEditor = new ColumnsEditor();
                colEditor.loadFromEditor(editor);
                colEditor.setColumnsType(columnsType);

                Model.getEditorView().applyColumnsEditor(colEditor);
            }
        }

        /// <summary>
        /// The dialog view model gets a new columns editor, the section properties editor and the
        /// editor view, and it loads the section properties before the dialog is shown.
        /// </summary>
        public void OpenColumnDialog()
        {
            var editor = Model.getEditorView().createSectionPropertiesEditor(/*forNew*/false);

            PageColumnsViewModel viewModel = new PageColumnsViewModel();


            viewModel.ColEditor = new ColumnsEditor();
            viewModel.Editor = editor;
            viewModel.EditorView = Model.getEditorView();
            viewModel.LoadSectionProperties();

            var dialog = new PageColumnsDialog();
            dialog.DataContext = viewModel;

            var result = dialog.ShowDialog();

            if (result != null && result.Value)
            {
                // OK with no changes applies nothing.
                if (!viewModel.IsChanged)
                {
                    return;
                }
                // The apply-to choice picks the editor-view call: whole document, selected text,
                // or from this point to the end. For this section or the selected sections, the
                // view model writes into the section properties editor, which is then applied.
                switch (viewModel.SelectedApplyToItem.ApplyToRange)
                {
                    case ColumnApplyToRange.WholeDocument:
                        Model.getEditorView().applyColumnsEditorOnWholeDocument(viewModel.ColEditor);
                        break;
                    case ColumnApplyToRange.SelectedText:
                        Model.getEditorView().applyColumnsEditor(viewModel.ColEditor);
                        break;
                    case ColumnApplyToRange.ThisPointOn:
                        Model.getEditorView().applyColumnsEditorTillTheEndOfDocument(viewModel.ColEditor);
                        break;

                    case ColumnApplyToRange.ThisSection:
                    case ColumnApplyToRange.SelectedSections:
                        viewModel.ApplySectionProperties();
                        Model.getEditorView().applySectionProperties(editor);
                        break;

                }
            }
        }
        #endregion Columns

        #region Citation

        /// <summary>
        /// Switches the track-changes view and resynchronizes the UI while keeping the scroll
        /// position. Any view other than entire text passes the locked-feature check first.
        /// </summary>
        public void SetVisualizationMode(TrackingVisualMode newVisualMode, bool simpleMarkup)
        {
            // Returns early when the mode is unchanged and, for the final view only, the markup
            // flag is unchanged too. Final without markup to final with markup goes on; entire
            // text with markup to entire text without markup returns, since the flag only counts
            // for final.
            if (TextDocumentViewModel.DocumentViewModel.TrackChangesVisualizationMode == newVisualMode &&
                (TextDocumentViewModel.DocumentViewModel.IsShowingTrackChangesSimpleMarkup == simpleMarkup || newVisualMode != TrackingVisualMode.final))
            {
                return;
            }

            // The entire-text view is free; original and final require CheckForPremium to pass.
            if (newVisualMode != TrackingVisualMode.entire_text && !CheckForPremium())
            {
                return;
            }

            WordBasePresenterViewModel mainTextViewModel = TextDocumentViewModel.DocumentViewModel.MainTextViewModel;

            // we need to keep the position (cause the scrollbar can change with the visualisation mode)
            int firstVisiblePosition = mainTextViewModel.GetFirstVisiblePosition();

            // clear the balloon because we are switching to another visualization mode
            if (PagesViewModel != null)
            {
                PagesViewModel.ClearSelectedComment();
            }

            // update model visualization settings
            bool tracking = newVisualMode == TrackingVisualMode.entire_text;
            // Tracking is true only for the entire-text view. The model switches first, and then
            // the document view model's copies of the mode and the markup flag are updated to
            // match.
            Model.switchTrackChangesVisualizationMode(newVisualMode, tracking: tracking, simpleMarkup);

            // update me
            TextDocumentViewModel.DocumentViewModel.TrackChangesVisualizationMode = newVisualMode;
            TextDocumentViewModel.DocumentViewModel.IsShowingTrackChangesSimpleMarkup = simpleMarkup;

            // remove revision balloons cause the document change and the comments lose synchronization
            PagesViewModel?.ResetBalloons();

            // After the balloons are reset, the cursor is re-read from the model and the main text
            // scrolls back to the saved first visible position.
            TextDocumentViewModel.DocumentViewModel.ActiveViewModel.UpdateCursorFromModel();

            mainTextViewModel.MakePositionVisible(firstVisiblePosition);
        }

        /// <summary>
        /// Updates the <see cref="DocumentViewModel.TrackChangesVisualizationMode"/>
        /// and <see cref="DocumentViewModel.IsShowingTrackChangesSimpleMarkup"/>
        /// with the values from the model.
        /// </summary>
        public void RefreshVisualizationMode()
        {
            // Reads the mode instead of setting it: balloons and the selected comment are cleared,
            // the mode comes from the document's visualization settings, and the markup flag is
            // true only if the paged view reports simple markup, so in a web view it is false.
            if (PagesViewModel != null)
            {
                PagesViewModel.ResetBalloons();
                PagesViewModel.ClearSelectedComment();
            }

            TrackingVisualMode visualizationMode = document.getVisualizationMode().trackingVisualMode;
            TextDocumentViewModel.DocumentViewModel.TrackChangesVisualizationMode = visualizationMode;

            bool isShowingTrackingMarkup = PagesViewModel?.isShowingTrackChangesSimpleMarkup() == true;
            TextDocumentViewModel.DocumentViewModel.IsShowingTrackChangesSimpleMarkup = isShowingTrackingMarkup;

            TextDocumentViewModel.DocumentViewModel.ActiveViewModel.UpdateCursorFromModel();
        }

        #endregion Citation

        #region Languages

        /// <summary>
        /// Opens the language dialog seeded with the language at the cursor, or with the current
        /// input language when the editor reports zero or less.
        /// </summary>
        public void SetLanguage()
        {
            int langCode = Model.getEditorView().getCurrentLanguageCode();

            if (langCode <= 0)
            {
                langCode = WordWindow.CurrentInputLanguageCode;
            }

            // check if the language is spell checked by the system
            var availableLanguages = new List<string>();

            // If the system spell checker fails to initialize, an empty language list is passed to
            // the dialog.
            using (var spellChecker = WindowsSpellChecker.create())
            {
                if (spellChecker.isInitializedOk())
                {
                    using (String16Vector langs = spellChecker.getSupportedLanguages())
                    {
                        availableLanguages = langs.ToList();
                    }
                }
            }

            // The dialog view model also receives the shared settings from the service locator and
            // the ISO language codes available to the engine.
            var dataContext = new LanguageDialogViewModel(availableLanguages, CommonServiceLocator.ServiceLocator.Current.GetInstance<OfficeSuite.Settings.ISharedSettingsRepository>(), WordBEDotNet.availableIsoLanguageCodes())
            {
                TextLanguageCode = langCode
            };
            var dlg = new LanguageDialog(isWord: true)
            {
                DataContext = dataContext
            };
            var showResult = dlg.ShowDialog();

            // On OK the chosen language is applied to the selection as a non-East-Asian language.
            if (showResult.Value)
            {
                langCode = dataContext.SelectedLanguage.LangCode;
                Model.getEditorView().setTextLanguage(langCode, /*languageEastAsia*/ false);
            }
        }


        #endregion

        #region Auto Correct

        /// <summary>
        /// Undo and redo of an autocorrection act only on an AppliedCorrection parameter that
        /// reports it can be undone or redone; otherwise nothing happens.
        /// </summary>
        public void UndoAutoCorrect(object parameter)
        {
            if (parameter is AppliedCorrection)
            {
                AppliedCorrection correctionInformation = parameter as AppliedCorrection;
                if (correctionInformation.canUndo())
                {
                    Model.getEditorView().undoCorrection(correctionInformation);
                }
            }
        }

        #endregion Auto Correct


        #region Text Case     
        /// <summary>
        /// Each case command ignores its parameter and passes one TextCapitalizationAndCaseType to
        /// ChangeTextCaseToType.
        /// </summary>
        public void ChangeCaseCapitalizeWords(object parameter)
        {
            ChangeTextCaseToType(TextCapitalizationAndCaseType.CapitalizeEachWord);
        }

        public void ChangeCaseLowerCase(object parameter)
        {
            ChangeTextCaseToType(TextCapitalizationAndCaseType.LowerCase);
        }

        public void ChangeCaseUpperCase(object parameter)
        {
            ChangeTextCaseToType(TextCapitalizationAndCaseType.UpperCase);
        }

        public void ChangeCaseToggleCase(object parameter)
        {
            ChangeTextCaseToType(TextCapitalizationAndCaseType.ToggleCase);
        }

        public void ChangeCaseSentenceCase(object parameter)
        {
            ChangeTextCaseToType(TextCapitalizationAndCaseType.SentenceCase);
        }
        /// <summary>
        /// Runs the case change as a change command; a missing model or editor view makes the
        /// queued action do nothing.
        /// </summary>
        private async void ChangeTextCaseToType(TextCapitalizationAndCaseType type)
        {
            await TextDocumentViewModel?.DocumentViewModel?.callAsyncTask(() =>
            {
                Model?.getEditorView()?.changeTextCase(type);
            },
            CommandTypeFlags.ChangeCommand,
            "ChangeTextCapitalization");
        }
        #endregion Text Case


        #region Redo Auto Correct

        public void RedoAutoCorrect(object parameter)
        {
            if (parameter is AppliedCorrection)
            {
                AppliedCorrection correctionInformation = parameter as AppliedCorrection;
                if (correctionInformation.canRedo())
                {
                    Model.getEditorView().redoCorrection(correctionInformation);
                }
            }
        }

        /// <summary>
        /// Turns off the autocorrect rule that produced this correction, by its rule ID.
        /// </summary>
        public void StopAutoCorrect(object parameter)
        {
            if (parameter is AppliedCorrection correction)
            {
                AutoCorrectRulesManager.StopAutoCorrectRule(correction.getRuleId());
            }
        }


        #endregion

        #region Bullets and Numbering

        /// <summary>
        /// Applies a list from the bullets and numbering library as a change command. The store
        /// prepares the library files and a lock is taken; if the lock fails, nothing is applied.
        /// The definition for the list ID is read and inserted at the cursor.
        /// </summary>
        public async void ApplyLibraryList(object param)
        {
            if (param is ParagraphListViewModel viewModel)
            {
                await ApplyParagraphPropertiesAsync(() =>
                {
                    var store = new BulletsAndNumberingStore();
                    using (var locker = new BulletsAndNumberingLocker())
                    {
                        var fileNames = store.Initialize();
                        if (locker.Lock())
                        {
                            using (WBEListLibraryManager manager = CreateLibraryManager(fileNames.FileName, fileNames.TempFolder))
                            {
                                using (NumberDefinitionEditor item = manager.getListDefinition(viewModel.ListId))
                                {
                                    // The list is inserted through the active presenter, not
                                    // Model. A replay action is then stored per numbering type;
                                    // calling it repeats this whole application with the same
                                    // parameter.
                                    TextDocumentViewModel.DocumentViewModel.ActiveViewModel.Model.getEditorView().insertList(item);

                                    //we need it for the following calls
                                    TextDocumentViewModel.DocumentViewModel.LastInsertedListCommand[viewModel.NumberingType] = new System.Action(() =>
                                    {
                                        ApplyLibraryList(param);
                                    });
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Document lists are applied by ID and level as a change command and store the same kind
        /// of replay action. The 'none' entry removes the list directly, outside callAsyncTask, and
        /// stores no replay.
        /// </summary>
        public async void ApplyDocumentList(object param)
        {
            if (param is DocumentListViewModel viewModel)
            {
                await ApplyParagraphPropertiesAsync(() =>
                {
                    TextDocumentViewModel.DocumentViewModel.ActiveViewModel.Model.getEditorView().insertListByIDAndLevel(viewModel.ListId, viewModel.Level);
                    TextDocumentViewModel.DocumentViewModel.LastInsertedListCommand[viewModel.NumberingType] = new System.Action(() =>
                    {
                        ApplyDocumentList(param);
                    });
                });
            }
            else if (param is NoneParagraphListViewModel)
            {
                TextDocumentViewModel.DocumentViewModel.ActiveViewModel.Model.getEditorView().removeList();
            }
        }

        /// <summary>
        /// Delegates to the paragraph properties' right-to-left command with the given flag.
        /// </summary>
        public void ApplyParagraphRTL(object isRTL)
        {
            TextDocumentViewModel.CurrentParagraphProperties.ApplyRightToLeftCommand.Execute(isRTL);
        }

        /// <summary>
        /// Shared wrapper for list and spacing edits: every action runs as a change command under
        /// one task label.
        /// </summary>
        private async Task ApplyParagraphPropertiesAsync(Action action)
        {
            await TextDocumentViewModel.DocumentViewModel.callAsyncTask(action, CommandTypeFlags.ChangeCommand, "ApplyParagraphPropertiesAsynTask");
        }

        /// <summary>
        /// Inside a bullet list, the current list's definition is edited; otherwise the default
        /// bullet definition is used. The level is clamped to at least zero, so -1 becomes 0.
        /// </summary>
        public async void DefineNewBullet(object param)
        {
            EditorView editor = EditorView;

            bool isBulletList = TextDocumentViewModel.CurrentParagraphProperties.IsBulletList;
            // The using block disposes the definition editor only after the awaited dialog
            // completes.
            using (var editorToEdit = isBulletList ? editor.getNumberDefinitionEditorForListID(editor.getCurrentListId()) : editor.getDefaultBulletListEditor())
            {
                int level = Math.Max(0, editor.getCurrentListLevel());
                await DefineNewList(EditorView.NumberingType.Bullet, level, editorToEdit, ApplyDefinition, document.getListPreviewDrawer);
            }
        }

        /// <summary>
        /// Shorthand for Model.getEditorView(), evaluated again on each read.
        /// </summary>
        private EditorView EditorView => Model.getEditorView();

        /// <summary>
        /// Callback for the define-list dialogs: the definition is inserted at the given level and
        /// then added to the saved library through BulletsAndNumberingSaver, both inside one change
        /// command.
        /// </summary>
        private async Task ApplyDefinition(NumberDefinitionEditor editor, int level)
        {
            await ApplyParagraphPropertiesAsync(() =>
            {
                EditorView.insertList(editor, level);
                var saver = new BulletsAndNumberingSaver();
                saver.Save((manager) =>
                {
                    manager.addListDefinition(editor, level);
                });
            });
        }

        /// <summary>
        /// Edits the current list's definition when the paragraph is in a numbered list; if no
        /// definition is found for the list ID, or the paragraph is not numbered, the default
        /// single-level definition is used.
        /// </summary>
        public async void DefineNewNumberFormat(object param)
        {
            EditorView editor = EditorView;
            bool isListNumbered = TextDocumentViewModel.CurrentParagraphProperties.IsNumberList;
            NumberDefinitionEditor nde = isListNumbered ? editor.getNumberDefinitionEditorForListID(editor.getCurrentListId()) ?? editor.getDefaultSingleLevelListEditor() : editor.getDefaultSingleLevelListEditor();
            using (var editorToEdit = nde)
            {
                int level = Math.Max(0, editor.getCurrentListLevel());
                await DefineNewList(EditorView.NumberingType.Numbering, level, editorToEdit, ApplyDefinition, document.getListPreviewDrawer);
            }
        }

        /// <summary>
        /// Opens the set-numbering-value dialog for the list at the cursor, seeded with that
        /// level's definition and several values read from the editor, and applies the chosen
        /// option as a change command after OK.
        /// </summary>
        public async void SetNumberingValue()
        {
            EditorView editor = EditorView;
            using (NumberDefinitionEditor aNDE = editor.getNumberDefinitionEditorForListID(editor.getCursorListId()))
            {
                int ilevel = editor.getCurrentListLevel();
                using (NumberLevelDefinitionEditor aNLDE = aNDE.getEditorForLevel(ilevel))
                {
                    SetNumberingValueViewModel vm = new SetNumberingValueViewModel(aNDE, aNLDE, editor.findNextListItemForPreviousList(), editor.findFirstAdvancedItemListValue(), editor.getListItemValueAtCursor(), editor.isCursorOnAdvancedListValue(), ilevel);
                    SetNumberingValueDialog dlg = new SetNumberingValueDialog();
                    dlg.DataContext = vm;
                    var showResult = dlg.ShowDialog();
                    if (showResult.HasValue && showResult.Value)
                    {
                        await ApplyParagraphPropertiesAsync(() =>
                        {
                            switch (vm.NumberingList)
                            {
                                case NumberingListOptions.StartNew:
                                    editor.startNewList(aNLDE.start.value());
                                    break;
                                case NumberingListOptions.AdvanceValue:
                                    // Advancing is a relative shift: a start value of 5 in the
                                    // level editor and a current item value of 2 advance the list
                                    // by 3.
                                    int advanceValue = aNLDE.start.value() - editor.getListItemValueAtCursor();
                                    editor.advanceListValues(advanceValue);
                                    break;
                                case NumberingListOptions.ContinueFromPrevious:
                                    editor.continueFromPreviousList();
                                    break;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Asks the editor view whether a numbering value may be set at the cursor.
        /// </summary>
        public bool CanExecuteSetNumberingValue()
        {
            return Model.getEditorView().canSetNumberingValue();
        }

        /// <summary>
        /// With a list ID of 0 or more, that list's definition is edited; a negative ID uses the
        /// default multi-level definition.
        /// </summary>
        public async void DefineNewMultilevelList(object param)
        {
            EditorView editor = EditorView;
            int listId = editor.getCurrentListId();
            using (var editorToEdit = listId >= 0 ?
                                                 editor.getNumberDefinitionEditorForListID(listId) :
                                                 editor.getDefaultMultiLevelListEditor())
            {
                int level = Math.Max(0, editor.getCurrentListLevel());
                await DefineNewList(EditorView.NumberingType.MultiLevel, level, editorToEdit, ApplyDefinition, document.getListPreviewDrawer);
            }
        }

        /// <summary>
        /// Removes a definition from the saved library by list ID, inside a change command.
        /// </summary>
        public async void RemoveLibraryList(object param)
        {
            if (param is LibraryListViewModel libraryListViewModel)
            {
                await ApplyParagraphPropertiesAsync(() =>
                { var saver = new BulletsAndNumberingSaver();
                    saver.Save((manager) =>
                    {
                        manager.removeListDefinition(libraryListViewModel.ListId);
                    });
                });
            }
        }

        #endregion

        #region DocStyles
        /// <summary>
        /// Builds a new-style view model that previews the style it is based on, and creates the
        /// style only on OK. The style list is rebuilt afterwards in every case, once the view
        /// model has been disposed.
        /// </summary>
        internal void OpenNewStyleDialog(object basedOn)
        {
            EditorView editor = EditorView;

            using (var viewModel = StyleEditViewModel.GetNewStyleViewModel(TextDocumentViewModel, editor))
            {
                viewModel.PreviewStyleListItem = basedOn as StyleListItem;
                var dialog = new NewStyleDialog(viewModel);

                var result = dialog.ShowDialog();

                if (result.HasValue && (bool)result)
                {
                    viewModel.CreateNewStyle();
                }
            }

            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        /// <summary>
        /// Edit, rename, hide and add-to-gallery each build an edit-style view model from the
        /// style's ID, name and document style info. The parameter must be a StyleListItem, since
        /// its fields are read without a null check.
        /// </summary>
        internal void OpenEditStyleDialog(object param)
        {
            EditorView editor = EditorView;

            StyleListItem styleItem = param as StyleListItem;
            using (var viewModel = StyleEditViewModel.GetEditStyleViewModel(
                TextDocumentViewModel,
                editor,
                document.getDocumentStyles().styleInfoById(styleItem.StyleId),
                styleItem.StyleId,
                styleItem.StyleName))
            {
                var dialog = new EditStyleDialog(viewModel);

                var result = dialog.ShowDialog();

                if (result.HasValue && (bool)result)
                {
                    viewModel.ApplyStyleProperties();
                }
            }

            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        /// <summary>
        /// Any non-null parameter enables the edit dialog.
        /// </summary>
        internal bool CanOpenEditStyleDialog(object param)
        {
            return param != null;
        }


        /// <summary>
        /// Renaming reuses the new-style dialog with an edit view model; RenameStyle runs only on
        /// OK.
        /// </summary>
        internal void OpenRenameStyleDialog(object param)
        {
            StyleListItem styleItem = param as StyleListItem;

            EditorView editor = EditorView;
            using (var viewModel = StyleEditViewModel.GetEditStyleViewModel(
                TextDocumentViewModel,
                editor,
                document.getDocumentStyles().styleInfoById(styleItem.StyleId),
                styleItem.StyleId,
                styleItem.StyleName))
            {
                var dialog = new NewStyleDialog(viewModel);

                var result = dialog.ShowDialog();

                if (result.HasValue && (bool)result)
                {
                    viewModel.RenameStyle();
                }
            }
            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        /// <summary>
        /// Removal here sets the style's gallery visibility to false; the style list is rebuilt
        /// afterwards.
        /// </summary>
        internal void RemoveStyle(object param)
        {
            StyleListItem styleItem = param as StyleListItem;

            EditorView editor = Model.getEditorView();
            using (var viewModel = StyleEditViewModel.GetEditStyleViewModel(
                TextDocumentViewModel,
                editor,
                document.getDocumentStyles().styleInfoById(styleItem.StyleId),
                styleItem.StyleId,
                styleItem.StyleName))
            {
                viewModel.SetStyleGalleryVisible(false);
            }
            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        internal void AddStyleToGallery(object param)
        {
            StyleListItem styleItem = param as StyleListItem;

            EditorView editor = Model.getEditorView();
            using (var viewModel = StyleEditViewModel.GetEditStyleViewModel(
                TextDocumentViewModel,
                editor,
                document.getDocumentStyles().styleInfoById(styleItem.StyleId),
                styleItem.StyleId,
                styleItem.StyleName))
            {
                viewModel.SetStyleGalleryVisible(true);
            }
            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        /// <summary>
        /// Hiding is enabled for styles whose info has isQFormat set and adding for those without
        /// it, and both need the document view model to accept commands.
        /// </summary>
        internal bool CanRemoveStyle(object param)
        {
            if (TextDocumentViewModel?.DocumentViewModel?.CanExecuteAnyCommand == true && param is StyleListItem styleItem)
            {
                return document.getDocumentStyles().styleInfoById(styleItem.StyleId).isQFormat;
            }

            return false;
        }

        internal bool CanAddStyleToGallery(object param)
        {
            if (TextDocumentViewModel?.DocumentViewModel?.CanExecuteAnyCommand == true && param is StyleListItem styleItem)
            {
                return !document.getDocumentStyles().styleInfoById(styleItem.StyleId).isQFormat;
            }

            return false;
        }

        /// <summary>
        /// Redefines the style from the selection through updateStyleToMatchSelection, then
        /// rebuilds the style list.
        /// </summary>
        internal void UpdateStyleToMatch(object param)
        {
            StyleListItem styleItem = param as StyleListItem;

            EditorView.updateStyleToMatchSelection(styleItem.StyleId);
            TextDocumentViewModel.DocumentViewModel.CurrentStyleList.InitStyleItems();
        }

        #endregion

        #region Helper

        /// <summary>
        /// Creates a library manager on the given file and temp folder; the caller in
        /// ApplyLibraryList disposes it with a using block.
        /// </summary>
        private WBEListLibraryManager CreateLibraryManager(string pathToFile, string tempsFileFolder)
        {
            return new WBEListLibraryManager(pathToFile, tempsFileFolder);
        }

        #endregion

        #region Close Document commands

        /// <summary>
        /// Detaches the commands from the closing document: clearing TextDocumentViewModel also
        /// clears the paged and web caches and raises change notifications, and commands called
        /// afterwards find no model.
        /// </summary>
        public void willCloseDocument()
        {
            TextDocumentViewModel = null;
            document = null;
        }
        #endregion

        #region Paragraph commands

        /// <summary>
        /// Opens the dialog that matches the numbering type and passes it the editor, start level,
        /// definition to edit, apply callback and preview drawer source; a type outside the three
        /// cases does nothing.
        /// </summary>
        public async Task DefineNewList(EditorView.NumberingType numberingType,
                                              int level,
                                              NumberDefinitionEditor numberDefinitionEditor,
                                              Func<NumberDefinitionEditor, int, Task> applyFunction,
                                              Func<WBEListPreviewDrawer> getListPreviewDrawer)
        {
            EditorView editor = EditorView;
            switch (numberingType)
            {
                case EditorView.NumberingType.Bullet:
                    await DefineNewBulletDialog.DefineNewBullet(editor, level, TextDocumentViewModel.DocumentViewModel, numberDefinitionEditor, applyFunction, getListPreviewDrawer);
                    break;
                case EditorView.NumberingType.Numbering:
                    await DefineNewNumberFormatDialog.DefineNewNumberFormat(editor, level, TextDocumentViewModel.DocumentViewModel, numberDefinitionEditor, applyFunction, getListPreviewDrawer);
                    break;
                case EditorView.NumberingType.MultiLevel:
                    await DefineNewMultilevelListDialog.DefineNewMultilevelList(editor, level, TextDocumentViewModel.DocumentViewModel, numberDefinitionEditor, applyFunction, getListPreviewDrawer);
                    break;
            }
        }
        #endregion Paragraph spacing


        #region Paragraph spacing

        /// <summary>
        /// Each spacing command supplies one call on the paragraph properties editor; ApplySpace
        /// runs it and then applies that editor to the document.
        /// </summary>
        public async void AddParagraphSpaceBefore()
        {
            await ApplySpace(ppe => ppe.addSpaceBefore(EditorView));
        }

        public async void AddParagraphSpaceAfter()
        {
            await ApplySpace(ppe => ppe.addSpaceAfter(EditorView));
        }

        public async void RemoveParagraphSpaceBefore()
        {
            await ApplySpace(ppe => ppe.removeSpaceBefore(EditorView));
        }

        public async void RemoveParagraphSpaceAfter()
        {
            await ApplySpace(ppe => ppe.removeSpaceAfter(EditorView));
        }

        /// <summary>
        /// Both steps run inside one change command: the current paragraph properties editor is
        /// changed first and then applied through the editor view.
        /// </summary>
        private async Task ApplySpace(Action<ParagraphPropertiesEditor> applySpace)
        {
            await ApplyParagraphPropertiesAsync(() =>
            {
                applySpace(TextDocumentViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor);
                EditorView.applyParagraphProperties(TextDocumentViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor);
            });
        }

        #endregion

        #region MAILINGS - LABELS AND ENVELOPES

        /// <summary>
        /// Static command that needs no document; a new command is created on each read, and the
        /// return-address view model is disposed when the dialog closes.
        /// </summary>
        public static ICommand OpenSetReturnAddressDialogCommand => new DelegateCommand(_ =>
        {
            using (var vm = new ReturnAddressViewModel())
            {
                var dialog = new Dialogs.Mailings.Labels.Views.LabelContentDialog();
                dialog.DataContext = vm;
                dialog.ShowDialog();
            }
        });

        /// <summary>
        /// Opens the labels dialog with a new view model; the dialog result is not read.
        /// </summary>
        public static ICommand OpenLabelsDialogCommand => new DelegateCommand(_ =>
            {
                var vm = new LabelsViewModel();
                var dialog = new Dialogs.Mailings.Labels.Views.LabelsDialog();
                dialog.DataContext = vm;
                dialog.ShowDialog();
            }
        );

        /// <summary>
        /// The envelopes view model works on the current editor view; after OK the table grid lines
        /// are shown.
        /// </summary>
        public void OpenEnvelopesDialogCommand(object a)
        {
            var vm = new EnvelopesViewModel(EditorView);

            var dialog = new EnvelopesDialog();
            dialog.DataContext = vm;
            var dialogResult = dialog.ShowDialog();

            if (dialogResult.GetValueOrDefault())
            {
                TextDocumentViewModel.ShowTableGridLines(true);
            }
        }

        #endregion MAILINGS - LABELS AND ENVELOPES
    }
};
