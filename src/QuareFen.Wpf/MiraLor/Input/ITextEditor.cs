using System;

namespace MiraLor.Input
{
    /// <summary>
    /// The document text as the input method cursor sees it: a window of text around the
    /// selection, and the edits that typing and IME composition make to it.
    /// </summary>
    public interface ITextEditor
    {
        /// <summary>
        /// Raised when the document text changed other than through ReplaceText.
        /// </summary>
        event Action TextChanged;

        /// <summary>
        /// Raised when the document asks the input method to finish its composition.
        /// </summary>
        event Action CompleteComposition;

        /// <summary>
        /// How many characters around the selection GetCursorLoad reads at most.
        /// </summary>
        int MaxTextLoad { get; set; }

        void NotifyTextChanged();

        void RequestCompleteComposition();

        string GetText(int startTextPosition, int endTextPosition);

        int GetTextLength();

        /// <summary>
        /// Replaces start..end with newText; with a negative start the text goes in at the
        /// document's cursor. compositionStart..compositionEnd is the part still being composed.
        /// </summary>
        void ReplaceText(int start, int end, string newText, int compositionStart, int compositionEnd);

        (int start, int end, string text) GetCursorLoad(TextSelection selection);
    }
}
