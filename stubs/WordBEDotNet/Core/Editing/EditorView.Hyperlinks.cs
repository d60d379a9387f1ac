// Stands in for the native document engine: hyperlinks, bookmark ranges and comments at the selection.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A hyperlink is text whose runs carry the span property "hyperlink" (its address; "#name"
    /// for a bookmark of the document).
    /// </summary>
    public partial class EditorView
    {
        private const string HyperlinkProperty = "hyperlink";

        private static readonly Regex BookmarkName = new Regex(@"^[\p{L}_][\p{L}\p{Nd}_]{0,39}$");

        private string LinkAt(int pos)
        {
            foreach (int pi in Story.ParagraphsIn(pos, pos))
            {
                int start = Story.ParagraphStart(pi);
                Paragraph paragraph = Story.Paragraphs[pi];
                int offset = 0;
                foreach (Run run in paragraph.Runs)
                {
                    if (start + offset <= pos && pos < start + offset + run.Text.Length)
                    {
                        return run.Props.Get<string>(HyperlinkProperty);
                    }
                    offset += run.Text.Length;
                }
            }
            return null;
        }

        /// <summary>
        /// The text of the hyperlink around a position: [-1, -1) when there is none.
        /// </summary>
        public TDTextRange rangeOfTextLinkAtPosition(int pos)
        {
            string link = LinkAt(pos) ?? (pos > 0 ? LinkAt(pos - 1) : null);
            if (link == null)
            {
                return new TDTextRange(-1, -1);
            }
            int at = LinkAt(pos) != null ? pos : pos - 1;
            int start = at;
            int end = at;
            int pStart = Story.ParagraphStart(Story.ParagraphIndexAt(at));
            int pEnd = Story.ParagraphEnd(Story.ParagraphIndexAt(at));
            while (start > pStart && LinkAt(start - 1) == link)
            {
                start--;
            }
            while (end < pEnd && LinkAt(end) == link)
            {
                end++;
            }
            return new TDTextRange(start, end);
        }

        /// <summary>
        /// The first hyperlink in the selection: [-1, -1) when there is none.
        /// </summary>
        public TDTextRange getLinkPositionInSelection()
        {
            for (int pos = SelectionStart; pos < SelectionEnd; pos++)
            {
                if (LinkAt(pos) != null)
                {
                    return rangeOfTextLinkAtPosition(pos);
                }
            }
            return rangeOfTextLinkAtPosition(SelectionStart);
        }

        public bool isHyperlinkAtCursor(Cursor cursor)
        {
            return cursor != null && LinkAt(cursor.getTextPos()) != null;
        }

        public bool isHyperlinkSelected()
        {
            return getLinkURLAtCursorOrSelection().Length > 0;
        }

        public string getLinkURLAtCursor(Cursor cursor)
        {
            return cursor == null ? string.Empty : LinkAt(cursor.getTextPos()) ?? string.Empty;
        }

        /// <summary>
        /// The address of the hyperlink at the cursor or in the selection; empty when there is
        /// none.
        /// </summary>
        public string getLinkURLAtCursorOrSelection()
        {
            TDTextRange range = SelectionEnd > SelectionStart ? getLinkPositionInSelection() : rangeOfTextLinkAtPosition(Active);
            return range.getStartPosition() >= 0 ? LinkAt(range.getStartPosition()) ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// The text shown for the hyperlink at the cursor, or the selected text.
        /// </summary>
        public string getCurrentLinkDisplayText()
        {
            TDTextRange range = rangeOfTextLinkAtPosition(Active);
            if (range.getStartPosition() >= 0)
            {
                return Story.GetText(range.getStartPosition(), range.getEndPosition());
            }
            return Story.GetText(SelectionStart, SelectionEnd).Split(Story.ParagraphMark)[0];
        }

        /// <summary>
        /// The end of the selection without its last paragraph mark, which a hyperlink leaves out.
        /// </summary>
        private int LinkEnd => SelectionEnd > SelectionStart && Story.GetText(SelectionEnd - 1, SelectionEnd) == Story.ParagraphMark.ToString()
            ? SelectionEnd - 1 : SelectionEnd;

        public bool canInsertHyperlink()
        {
            return !Story.GetText(SelectionStart, LinkEnd).Contains(Story.ParagraphMark);
        }

        public bool canEditHyperlink()
        {
            return canInsertHyperlink();
        }

        /// <summary>
        /// The shown text can be edited unless the selection spans paragraphs.
        /// </summary>
        public bool canEditHyperlinkDisplayText()
        {
            return canInsertHyperlink();
        }

        /// <summary>
        /// Makes a hyperlink: the display text replaces the selection (or the hyperlink at the
        /// cursor, or stays the selected text when empty; with no text, the address or the bookmark's
        /// name) and links to the address.
        /// </summary>
        public void insertHyperlink(string address, string displayText, int languageCode)
        {
            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            bool edit = getLinkURLAtCursorOrSelection().Length > 0;
            Change("Hyperlink", () =>
            {
                int start = SelectionStart;
                int end = LinkEnd;
                TDTextRange existing = start == end ? rangeOfTextLinkAtPosition(start) : new TDTextRange(-1, -1);
                if (existing.getStartPosition() >= 0)
                {
                    start = existing.getStartPosition();
                    end = existing.getEndPosition();
                }
                string text = string.IsNullOrEmpty(displayText) ? (end > start ? null : address.TrimStart('#')) : displayText;
                if (text != null && text != Story.GetText(start, end))
                {
                    ReplaceRange(start, end, text);
                    end = start + text.Length;
                }
                Document.ApplySpan(Story, start, end, HyperlinkProperty, address);
                Document.ApplySpan(Story, start, end, "underline", 1);
                Document.ApplySpan(Story, start, end, "fontColor2", new EditColor("hlink", EditColor.NOT_SET_TINT_SHADE, EditColor.NOT_SET_TINT_SHADE));
                Select(end, end);
                // Text typed right after the hyperlink is not part of it.
                _pendingSpan = new PropertyStore { [HyperlinkProperty] = null, ["underline"] = null, ["fontColor2"] = null };
                _pendingSpanAt = end;
            });
            DocumentOwner?.RecordUIRepeat(edit ? uiDelegate => uiDelegate.editHyperlink() : uiDelegate => uiDelegate.insertHyperlink());
        }

        /// <summary>
        /// Takes the hyperlinks (and their look) off the selection.
        /// </summary>
        public void removeHyperlink()
        {
            int start = SelectionStart;
            int end = SelectionEnd;
            if (start == end)
            {
                TDTextRange range = rangeOfTextLinkAtPosition(start);
                if (range.getStartPosition() < 0)
                {
                    return;
                }
                start = range.getStartPosition();
                end = range.getEndPosition();
            }
            Change("RemoveHyperlink", () =>
            {
                Document.ApplySpan(Story, start, end, HyperlinkProperty, null);
                Document.ApplySpan(Story, start, end, "underline", null);
                Document.ApplySpan(Story, start, end, "fontColor2", null);
            });
        }

        /// <summary>
        /// The range of a bookmark of the document: [-1, -1) when there is none by that name.
        /// </summary>
        public TDTextRange getBookmarkRange(string name)
        {
            BookmarkRecord bookmark = Document.Bookmarks.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
            return bookmark == null ? new TDTextRange(-1, -1) : new TDTextRange(bookmark.Start, bookmark.End);
        }

        /// <summary>
        /// A bookmark name starts with a letter or underscore, has letters, digits and
        /// underscores only and at most 40 characters.
        /// </summary>
        public bool isValidBookmarkName(string name)
        {
            return !string.IsNullOrEmpty(name) && BookmarkName.IsMatch(name);
        }

        /// <summary>
        /// Deletes a comment (and its replies).
        /// </summary>
        public void deleteComment(int commentId)
        {
            if (Document.Comments.Any(c => c.Id == commentId))
            {
                Change("DeleteComment", () => Document.Comments.RemoveAll(c => c.Id == commentId || c.ParentId == commentId));
            }
        }
    }
}
