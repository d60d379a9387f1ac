// Stands in for the native document engine: copy, cut, paste and drop through the system clipboard.
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The stand-in copies the selection as plain text (paragraphs as line ends, without the places
    /// of inline graphics) and pastes the clipboard's plain text at the selection.
    /// </summary>
    public partial class WBEDocPresentation
    {
        private static NativeSystemClipboard NativeClipboard(ISystemClipboard clipboard)
        {
            return clipboard == null ? null : HandleTable.Get<NativeSystemClipboard>(ISystemClipboard.getCPtr(clipboard).Handle);
        }

        private string SelectedText()
        {
            return Story.GetText(Editor.SelectionStart, Editor.SelectionEnd).Replace(Story.ParagraphMark.ToString(), "\r\n").Replace(EditorView.ObjectChar.ToString(), "");
        }

        public void copy(ISystemClipboard clipboard)
        {
            NativeSystemClipboard native = NativeClipboard(clipboard);
            if (native != null && Editor.SelectionEnd > Editor.SelectionStart)
            {
                native.PutText(SelectedText());
            }
            Owner.RecordUIRepeat(uiDelegate => uiDelegate.copy());
        }

        public void cut(ISystemClipboard clipboard)
        {
            if (Editor.SelectionEnd <= Editor.SelectionStart)
            {
                return;
            }
            copy(clipboard);
            Editor.InsertText(string.Empty, "Cut");
            Owner.RecordUIRepeat(uiDelegate => uiDelegate.cut());
        }

        /// <summary>
        /// Puts the address of the hyperlink at the cursor on the clipboard.
        /// </summary>
        public void copyHyperlinkUrl(ISystemClipboard clipboard)
        {
            string url = Editor.getLinkURLAtCursorOrSelection();
            if (url.Length > 0)
            {
                NativeClipboard(clipboard)?.PutText(url);
            }
            Owner.RecordUIRepeat(uiDelegate => uiDelegate.copyHyperlink());
        }

        /// <summary>
        /// Pastes the clipboard's text over the selection; a picture-only paste of text pastes
        /// the text.
        /// </summary>
        public PasteResult paste(ISystemClipboard clipboard, int languageCode, PasteType pasteType)
        {
            NativeSystemClipboard native = NativeClipboard(clipboard);
            if (native == null)
            {
                return PasteResult.InvalidArgument;
            }
            string text = native.TakeText();
            if (string.IsNullOrEmpty(text))
            {
                return PasteResult.Error;
            }
            Editor.InsertText(text, "Paste");
            Owner.RecordUIRepeat(uiDelegate => uiDelegate.paste(), uiDelegate => uiDelegate.canPaste());
            return PasteResult.Ok;
        }

        /// <summary>
        /// Drops dragged content at a text position: a drag from the selection moves it there.
        /// </summary>
        public void dropToPosition(ISystemClipboard clipboard, int languageCode, PasteType pasteType, int position)
        {
            NativeSystemClipboard native = NativeClipboard(clipboard);
            string text = native?.TakeText();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            int start = Editor.SelectionStart;
            int end = Editor.SelectionEnd;
            bool move = end > start && position >= 0 && (position < start || position > end) && SelectedText() == text;
            Editor.Change("Drop", () =>
            {
                int at = Story.Clamp(position);
                if (move)
                {
                    Document.DeleteText(Story, start, end);
                    NotifyTextDeleted(start, end - start);
                    if (at > end)
                    {
                        at -= end - start;
                    }
                }
                int after = Document.InsertText(Story, at, text);
                NotifyTextInserted(at, after - at);
                Editor.Select(at, after);
            });
        }

        /// <summary>
        /// The ways the clipboard's content can be pasted: the formattings for text, the list
        /// choices when it holds lists.
        /// </summary>
        public List<AvailablePasteType> getAvailablePasteTypes(ISystemClipboard clipboard)
        {
            List<AvailablePasteType> types = new List<AvailablePasteType>();
            NativeSystemClipboard native = NativeClipboard(clipboard);
            if (native == null || string.IsNullOrEmpty(native.TakeText()))
            {
                return types;
            }
            types.Add(new AvailablePasteType(PasteFormatType.KeepSourceFormatting));
            types.Add(new AvailablePasteType(PasteFormatType.MergeFormatting));
            types.Add(new AvailablePasteType(PasteFormatType.KeepTextOnly));
            if (native.WillContainLists)
            {
                types.Add(new AvailablePasteType(PasteListType.ContinueList));
                types.Add(new AvailablePasteType(PasteListType.NewList));
            }
            return types;
        }

        /// <summary>
        /// The clipboard formats that can be pasted (paste special): plain text when the clipboard
        /// has text, the others as the clipboard answers for them.
        /// </summary>
        public StringVector getAvailableClipboardMimeTypes(ISystemClipboard clipboard)
        {
            StringVector types = new StringVector();
            NativeSystemClipboard native = NativeClipboard(clipboard);
            if (native == null)
            {
                return types;
            }
            foreach (string type in new[] { NativeClipboardTypes.PlainText, NativeClipboardTypes.Rtf, NativeClipboardTypes.Html,
                NativeClipboardTypes.Png, NativeClipboardTypes.Bmp, NativeClipboardTypes.Emf, NativeClipboardTypes.Jpeg, NativeClipboardTypes.Gif })
            {
                if (type == NativeClipboardTypes.PlainText ? native.CallHasPlainText() : native.CallHasType(type))
                {
                    types.Add(type);
                }
            }
            return types;
        }

        public PasteFormatType getDefaultPasteFormatType(ISystemClipboard clipboard)
        {
            return PasteFormatType.KeepSourceFormatting;
        }
    }
}
