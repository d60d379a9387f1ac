/*
 * Implements the UI Automation text pattern for the document by handing out TextRangeProvider
 * objects for the whole text, the current selection or caret, and arbitrary positions. Ranges
 * built here share one TextChangesRangeUpdater, so they keep following edits after being returned.
 * The view model is looked up from the document view model on each call. The updater, however,
 * stays subscribed to the view model that was active at construction.
 */
using quarefen.wordbe;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using WordApp.Utils;

namespace WordApp
{
    public class TextProvider : ITextProvider
    {
        private PixelsTwipsAndIPs twipsAndIPs;
        private readonly IDispatcher dispatcher;
        private readonly TextChangesRangeUpdater textChangesRangeUpdater;

        public TextProvider(WordDocumentViewModel documentViewModel, IDispatcher dispatcher)
        {
            DocumentViewModel = documentViewModel;
            this.dispatcher = dispatcher;
            textChangesRangeUpdater = new TextChangesRangeUpdater(ViewModel);
        }

        private WordDocumentViewModel DocumentViewModel { get; }

        private WordBasePresenterViewModel ViewModel
        {
            get
            {
                return this.DocumentViewModel.ActiveViewModel;
            }
        }

        public PixelsTwipsAndIPs TwipsAndIPs => twipsAndIPs ?? (twipsAndIPs = new PixelsTwipsAndIPs());

        /// <summary>
        /// The "- 1" binds before "??", so the end is text length minus one, e.g. 100 characters
        /// give [0,99], and 0 when no editor view is reachable.
        /// </summary>
        public ITextRangeProvider DocumentRange => new TextRangeProvider(DocumentViewModel, textChangesRangeUpdater, dispatcher, 0, ViewModel?.Model?.getEditorView()?.getTextLength() - 1 ?? 0, "Document");

        public SupportedTextSelection SupportedTextSelection => SupportedTextSelection.Single;

        /// <summary>
        /// A valid selection wins; otherwise the caret becomes an empty range at its position; with
        /// neither, an empty array is returned.
        /// </summary>
        public ITextRangeProvider[] GetSelection()
        {
            var _selection = ViewModel?.Model?.getSelection();
            if (_selection?.isValid() == true) return new ITextRangeProvider[] { new TextRangeProvider(DocumentViewModel, textChangesRangeUpdater, dispatcher, _selection.getStartPosition(), _selection.getEndPosition(), "Selection") };
            var _cursor = ViewModel?.Model?.getCursor();
            if (_cursor?.isValid() == true) return new ITextRangeProvider[] { new TextRangeProvider(DocumentViewModel, textChangesRangeUpdater, dispatcher, (int)_cursor.getTextPos(), (int)_cursor.getTextPos(), "Cursor") };
            return new ITextRangeProvider[0];
        }

        public ITextRangeProvider[] GetVisibleRanges()
        {
            if (AccessibilityUtils.ShowDebugRectangles)
            {
                return new ITextRangeProvider[] { new TextRangeProvider(DocumentViewModel, textChangesRangeUpdater, dispatcher, 0, ViewModel?.Model?.getEditorView()?.getTextLength() - 1 ?? 0, "VisibleRange") };
            }
            // This placeholder range gets no updater, so it is not registered and edits never move
            // it.
            return new ITextRangeProvider[] { new TextRangeProvider(DocumentViewModel, null, dispatcher, 0, 0, "VisibleRange") };
        }

        public ITextRangeProvider RangeFromChild(IRawElementProviderSimple childElement)
        {
            AccessibilityUtils.TrackUnimplementedMethod("RangeFromChild", childElement);
            return null;
        }

        public ITextRangeProvider RangeFromPoint(Point screenLocation)
        {
            AccessibilityUtils.TrackUnimplementedMethod("RangeFromPoint");
            return null;
        }

        /// <summary>
        /// Returns the concrete type and registers the range with the shared updater, so it tracks
        /// later edits.
        /// </summary>
        public TextRangeProvider RangeFromPositions(int start, int end)
        {
            return new TextRangeProvider(DocumentViewModel, textChangesRangeUpdater, dispatcher, start, end, "fromPositions");
        }
    }
}
