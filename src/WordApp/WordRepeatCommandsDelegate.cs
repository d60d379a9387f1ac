/*
 * Routes repeatable editing commands from the base RepeatCommandUIDelegate to Word's editor
 * commands. Clipboard, hyperlink, find-replace and crop calls go to the commands passed to the
 * constructor. Picture, text box and shape insertion go to the page view's own commands, reached
 * through the document view model. All the canInsert checks share one rule about the page view.
 */
using quarefen;
using quarefen.wordbe;
using MiraLor;

namespace WordApp
{
    public class WordRepeatCommandsDelegate : RepeatCommandUIDelegate
    {
        private WordDocumentEditorCommands _documentEditorCommands;

        /// <summary>
        /// These three are evaluated on every access, so they follow whatever pages view the
        /// document has at that moment.
        /// </summary>
        private WordDocumentViewModel _wordDocumentView => _documentEditorCommands.TextDocumentViewModel.DocumentViewModel;
        private WordApp.PageView.WordPagesViewModel _wordPagesView => _wordDocumentView.PagesViewModel;
        private WordDocumentEditorCommands _pageViewEditCommands => _wordPagesView.DocumentEditorCommands;

        public WordRepeatCommandsDelegate(WordDocumentEditorCommands documentEditorCommands)
        {
            _documentEditorCommands = documentEditorCommands;
        }

        /// <summary>
        /// True only when a pages view exists, the document accepts change commands and no
        /// sub-document is being edited. The &amp;&amp; stops at the first false, so a null pages
        /// view is never dereferenced.
        /// </summary>
        private bool canExecutePageViewMainTextChangeCommand()
        {
            return (_wordPagesView != null) &&
                        _wordDocumentView.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand) &&
                            (_wordPagesView.IsEditingSubDocument == false);
        }

        public override bool canPaste()
        {
            return _documentEditorCommands.TextDocumentViewModel.CanPaste;
        }

        public override void copy()
        {
            _documentEditorCommands.Copy();
        }

        public override void copyHyperlink()
        {
            _documentEditorCommands.copyHyperlinkUrl();
        }

        public override void paste()
        {
            _documentEditorCommands.Paste();
        }

        public override void cut()
        {
            _documentEditorCommands.Cut();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void editHyperlink()
        {
            _documentEditorCommands.EditHyperlink();
        }

        public override void insertHyperlink()
        {
            _documentEditorCommands.InsertHyperlink();
        }

        /// <summary>
        /// Uses the page view's commands, not the ones given to the constructor.
        /// </summary>
        public override void insertPicture()
        {
            _pageViewEditCommands.RepeatInsertImage();
        }

        public override void insertTextBox()
        {
            _pageViewEditCommands.InsertTextBox();
        }

        public override void replace()
        {
            _documentEditorCommands.TextDocumentViewModel.OpenFindReplace(1);
        }

        public override void insertShape(ShapeType shapeType, TwipsRect boundsTw, LineEndType lineHeadType, LineEndType lineTailType)
        {
            // Only the shape type and bounds are passed on; the two line end types are dropped.
            _pageViewEditCommands.InsertShape(shapeType, boundsTw);
        }

        public override void toggleCrop()
        {
            // Does nothing when any link in the chain, including the selected graphic, is null.
            _documentEditorCommands?.TextDocumentViewModel?.SelectedGraphic?.ShapeEditorViewModel?.ToggleCrop();
        }

        public override bool canInsertTextBox()
        {
            return canExecutePageViewMainTextChangeCommand();
        }

        public override bool canInsertShape()
        {
            return canExecutePageViewMainTextChangeCommand();
        }

        public override bool canInsertPicture()
        {
            return canExecutePageViewMainTextChangeCommand();
        }

        public override bool canInsertFootnoteEndnote()
        {
            return canExecutePageViewMainTextChangeCommand();
        }
    }
}
