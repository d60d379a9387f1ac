/*
 * Adapts the document presentation to a text-input interface. It hands out text by position,
 * replaces a range or types at the caret, and records the composing range on the view model.
 * GetCursorLoad picks a window of text around the selection, up to MaxTextLoad positions on each
 * side. It then stretches that window to paragraph boundaries, by no more than MaxParagraphLookup
 * beyond it. TextChanged and CompleteComposition fire only when the owner calls NotifyTextChanged
 * or RequestCompleteComposition.
 */
using System;
using quarefen.wordbe;
using MiraLor.Input;

namespace WordApp
{
    public class TextEditorImpl : ITextEditor
    {
        /// <summary>
        /// Defaults to 7500 positions, three times MaxParagraphLookup.
        /// </summary>
        public int MaxTextLoad { get; set; } = MaxParagraphLookup * 3;

        /// <summary>
        /// 2500 positions: the most a window is stretched past MaxTextLoad to reach a paragraph
        /// boundary.
        /// </summary>
        static readonly int MaxParagraphLookup = 5000 / 2;

        readonly WordBasePresenterViewModel _viewVM;
        readonly WBEDocPresentation _documentModel;

        public TextEditorImpl(WBEDocPresentation documentModel, WordBasePresenterViewModel viewVM)
        {
            this._documentModel = documentModel;
            this._viewVM = viewVM;
        }

        public event Action TextChanged;
        public event Action CompleteComposition;

        public void NotifyTextChanged()
        {
            if (TextChanged != null)
                TextChanged();
        }

        public void RequestCompleteComposition()
        {
            if (CompleteComposition != null)
                CompleteComposition();
        }

        public string GetText(int startTextPosition, int endTextPosition)
        {
            if (startTextPosition < endTextPosition)
            {
                // The view takes a start and a length, so end is exclusive; an empty or inverted
                // range returns an empty string without querying the view.
                return this._documentModel.getEditorView().getEntireTextStringForIC(startTextPosition, endTextPosition - startTextPosition);
            }
            else
            {
                return "";
            }
        }

        public int GetTextLength()
        {
            int documentLength = _documentModel.getEditorView().getTextLength();
            // Reports one less than the view's length when it is positive; an empty view stays 0.
            if (documentLength > 0)
                documentLength--;

            return documentLength;
        }

        public void ReplaceText(int start, int end, string newText, int compositionStart, int compositionEnd)
        {
            int languageCode = getLanguageForImeText(newText);

            bool repositionIfNewTextIsNull = false;
            // A non-empty range with non-negative ends is replaced in one call. Otherwise a
            // non-negative start only moves the caret, and non-empty text is then typed there:
            // start 5, end 5 with "x" inserts at 5.
            if (start < end && start >= 0 && end >= 0)
            {
                this._documentModel.replaceText(start, end, newText, languageCode);

                repositionIfNewTextIsNull = true;
            }
            else
            {
                if (start >= 0)
                {
                    this._documentModel.getEditorView().goTo(start, start, false);

                    repositionIfNewTextIsNull = true;
                }

                if (newText.Length > 0)
                {
                    this._documentModel.handleText(newText, languageCode);

                    repositionIfNewTextIsNull = true;
                }
            }

            // The view scrolls only when something was replaced, moved or typed, but the composing
            // range is updated in every case.
            if (repositionIfNewTextIsNull)
            {
                this._viewVM.MakeSelectionVisible(false);
            }

            this._viewVM.ComposingRange = new TextSelection(compositionStart, compositionEnd);
        }

        public int getLanguageForImeText(string text)
        {
            // Under these four input language codes, any ASCII letter anywhere in the text makes
            // the whole string 0x0409; otherwise the current code is returned unchanged.
            if (WordWindow.CurrentInputLanguageCode == 0x0412 ||
                WordWindow.CurrentInputLanguageCode == 0x0404 ||
                WordWindow.CurrentInputLanguageCode == 0x0411 ||
                WordWindow.CurrentInputLanguageCode == 0x0804)
            {
                for (int i = 0, n = text.Length; i < n; i++)
                {
                    char e = text[i];
                    if ((e >= 'A' && e <= 'Z') || (e >= 'a' && e <= 'z'))
                    {
                        //characters a-zA-Z are keyboard independent
                        return 0x0409;
                    }
                }
            }

            return WordWindow.CurrentInputLanguageCode;
        }

        public (int start, int end, string text) GetCursorLoad(TextSelection selection)
        {
            int textLength = GetTextLength();

            int start = GetRangeStart(selection);

            // check if the entire (rest of the) document was read
            if (selection.End + MaxTextLoad >= textLength)
            {
                // Example: text length 9000 and a selection ending at 2000 give 2000 + 7500 ≥
                // 9000, so everything from start to 9000 is returned.
                return (start, textLength, GetText(start, textLength));
            }

            // A selection longer than MaxTextLoad is collapsed to its start only for the end
            // calculation, keeping the text after it bounded; start was already taken from the
            // full selection.
            if (!selection.IsCursor() && selection.Length > MaxTextLoad)
            {
                // selection too large, move the end to start
                // start always keeps the same
                selection = new TextSelection(selection.Start, selection.Start);
            }

            int end = GetRangeEnd(selection);

            return (start, end, GetText(start, end));
        }

        private int GetRangeStart(TextSelection selection)
        {
            // Example: selection start 20000 gives 12500. If that paragraph starts at 9000, the
            // result is max(9000, 10000) = 10000; a paragraph start of 11000 is used as is.
            int start = Math.Max(0, selection.Start - MaxTextLoad);
            int autoStart = _viewVM.Model.getEditorView().getParagraphAtPosition(start).getStartPosition();
            int start1 = Math.Max(autoStart, start - MaxParagraphLookup);
            return start1;
        }

        private int GetRangeEnd(TextSelection selection)
        {
            int textLength = GetTextLength();
            // Mirror of GetRangeStart: clamp to the text length, then extend to the paragraph end,
            // but at most 2500 past the window.
            int end = Math.Min(textLength, selection.End + MaxTextLoad);
            int autoEnd = _viewVM.Model.getEditorView().getParagraphAtPosition(end).getEndPosition();
            int end1 = Math.Min(autoEnd, end + MaxParagraphLookup);
            return end1;
        }
    }
}
