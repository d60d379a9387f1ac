// Stands in for the native document engine: the selection and cursor moves of an editor view.
using System;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        private void Moved(bool extend, int to)
        {
            to = Story.Clamp(to);
            Select(extend ? Anchor : to, to);
            SelectedGraphics.Clear();
            Presentation?.OnSelectionChanged();
        }

        public Selection getSelection()
        {
            return Selection.Of(this);
        }

        public void setSelection(Selection selection)
        {
            if (selection != null)
            {
                Select(selection.getStartPosition(), selection.getEndPosition());
                Presentation?.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Puts the cursor (an empty selection) where a cursor is.
        /// </summary>
        public void setSelection(Cursor cursor)
        {
            if (cursor != null)
            {
                goTo(cursor.getTextPos(), cursor.getTextPos());
            }
        }

        /// <summary>
        /// Selects from one cursor to another (the second is where the cursor moves).
        /// </summary>
        public void setSelection(Cursor from, Cursor to, bool makeVisible)
        {
            if (from != null && to != null)
            {
                Select(from.getTextPos(), to.getTextPos());
                SelectedGraphics.Clear();
                Presentation?.OnSelectionChanged();
            }
        }

        public Selection getSelectionFromTextPositions(int start, int end)
        {
            return new Selection(Cursor.At(this, Math.Min(start, end)), Cursor.At(this, Math.Max(start, end)));
        }

        public void goTo(int start, int end, bool makeSelectionVisible = true)
        {
            Select(start, end);
            SelectedGraphics.Clear();
            Presentation?.OnSelectionChanged();
        }

        /// <summary>
        /// Selects from start to end; the side codes say which edge of the start and end cells the
        /// selection takes, which a plain text selection does not need.
        /// </summary>
        public void goTo(int start, int end, int startSide, int endSide)
        {
            goTo(start, end);
        }

        /// <summary>
        /// The end of the selection that stays (where it started).
        /// </summary>
        public Cursor getStaticCursor()
        {
            return Cursor.At(this, Anchor);
        }

        /// <summary>
        /// The end of the selection that moves (the cursor).
        /// </summary>
        public Cursor getMovingCursor()
        {
            return Cursor.At(this, Active);
        }

        /// <summary>
        /// The cursor at a position; the second argument (which end of a table or object it
        /// prefers) makes no difference here.
        /// </summary>
        public Cursor getCursorFromTextPosition(int pos, int preference)
        {
            return Cursor.At(this, pos);
        }

        public Cursor waitCursorFromTextPosition(int pos, int preference)
        {
            return Cursor.At(this, pos);
        }

        public int toAbsoluteFromVisible(TDVisualTextPosition position)
        {
            return position?.Value() ?? 0;
        }

        public TDVisualTextPosition fromAbsoluteToVisible(int position)
        {
            return new TDVisualTextPosition(position, TrackingVisualMode.current);
        }

        public void selectAll()
        {
            Moved(false, 0);
            Select(0, Story.Length - 1);
            Presentation?.OnSelectionChanged();
        }

        /// <summary>
        /// Selects whole words from one cursor to another (double-click and drag).
        /// </summary>
        public void selectWords(Cursor from, Cursor to)
        {
            int a = from?.getTextPos() ?? Active;
            int b = to?.getTextPos() ?? a;
            TDTextRange first = WordAt(Math.Min(a, b));
            TDTextRange last = WordAt(Math.Max(a, b));
            Select(first.getStartPosition(), last.getEndPosition());
            Presentation?.OnSelectionChanged();
        }

        /// <summary>
        /// Selects whole paragraphs from one cursor to another (triple-click and drag).
        /// </summary>
        public void selectParagraphs(Cursor from, Cursor to)
        {
            int a = from?.getTextPos() ?? Active;
            int b = to?.getTextPos() ?? a;
            int first = Story.ParagraphIndexAt(Math.Min(a, b));
            int last = Story.ParagraphIndexAt(Math.Max(a, b));
            Select(Story.ParagraphStart(first), Math.Min(Story.ParagraphEnd(last) + 1, Story.Length - 1));
            Presentation?.OnSelectionChanged();
        }

        public void moveCursorAndExtendSelection(Cursor cursor, bool extend, bool byWords)
        {
            if (cursor != null)
            {
                moveCursorAndExtendSelection(cursor.getTextPos(), extend, byWords);
            }
        }

        public void moveCursorAndExtendSelection(int pos, bool extend, bool byWords)
        {
            Moved(extend, pos);
        }

        public void moveCursorLeft(int count, bool extend)
        {
            Moved(extend, !extend && SelectionEnd > SelectionStart ? SelectionStart : Active - count);
        }

        public void moveCursorRight(int count, bool extend)
        {
            Moved(extend, !extend && SelectionEnd > SelectionStart ? SelectionEnd : Active + count);
        }

        public void moveCursorWordLeft(bool extend)
        {
            string text = Story.Text;
            int pos = Math.Min(Active, text.Length);
            while (pos > 0 && !char.IsLetterOrDigit(text[pos - 1]))
            {
                pos--;
            }
            while (pos > 0 && char.IsLetterOrDigit(text[pos - 1]))
            {
                pos--;
            }
            Moved(extend, pos);
        }

        public void moveCursorWordRight(bool extend)
        {
            string text = Story.Text;
            int pos = Active;
            while (pos < text.Length - 1 && char.IsLetterOrDigit(text[pos]))
            {
                pos++;
            }
            while (pos < text.Length - 1 && !char.IsLetterOrDigit(text[pos]))
            {
                pos++;
            }
            Moved(extend, pos);
        }

        /// <summary>
        /// One line up: the same column of the previous paragraph (one line per paragraph).
        /// </summary>
        public void moveCursorLineUp(bool extend)
        {
            MoveLines(-1, extend);
        }

        public void moveCursorLineDown(bool extend)
        {
            MoveLines(1, extend);
        }

        internal void MoveLines(int lines, bool extend)
        {
            int pi, offset;
            Story.Locate(Active, out pi, out offset);
            int target = Math.Max(0, Math.Min(Story.Paragraphs.Count - 1, pi + lines));
            if (target == pi)
            {
                Moved(extend, lines < 0 ? Story.ParagraphStart(pi) : Story.ParagraphEnd(pi));
                return;
            }
            Moved(extend, Story.ParagraphStart(target) + Math.Min(offset, Story.Paragraphs[target].Length));
        }

        public void moveCursorToLineStart(bool extend)
        {
            Moved(extend, Story.ParagraphStart(Story.ParagraphIndexAt(Active)));
        }

        public void moveCursorToLineEnd(bool extend)
        {
            Moved(extend, Story.ParagraphEnd(Story.ParagraphIndexAt(Active)));
        }

        public void moveCursorUpByParagraph(bool extend)
        {
            int pi, offset;
            Story.Locate(Active, out pi, out offset);
            Moved(extend, Story.ParagraphStart(offset > 0 ? pi : Math.Max(0, pi - 1)));
        }

        public void moveCursorDownByParagraph(bool extend)
        {
            int pi = Story.ParagraphIndexAt(Active);
            Moved(extend, pi + 1 < Story.Paragraphs.Count ? Story.ParagraphStart(pi + 1) : Story.ParagraphEnd(pi));
        }

        public void moveCursorToDocumentStart(bool extend = false)
        {
            Moved(extend, 0);
        }

        public void moveCursorToDocumentEnd(bool extend = false)
        {
            Moved(extend, Story.Length - 1);
        }

        /// <summary>
        /// Takes the last paragraph mark out of the selection; answers whether it did.
        /// </summary>
        public bool deselectLastParagraphBreakInSelection()
        {
            if (SelectionEnd > SelectionStart && Story.GetText(SelectionEnd - 1, SelectionEnd) == Model.Story.ParagraphMark.ToString())
            {
                Select(SelectionStart, SelectionEnd - 1);
                return true;
            }
            return false;
        }

        public bool canCopy()
        {
            return SelectionEnd > SelectionStart || SelectedGraphics.Count > 0;
        }

        public bool isSelectionInSingleSection()
        {
            return !IsMain || Document.SectionIndexOf(Story.ParagraphIndexAt(SelectionStart)) == Document.SectionIndexOf(Story.ParagraphIndexAt(SelectionEnd));
        }

        public int getDocumentVersion()
        {
            return Document.Version;
        }
    }
}
