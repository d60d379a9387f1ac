// Stands in for the native document engine: the EditorView members that insert and number captions.
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        public CaptionEditor createCaptionEditor()
        {
            return new CaptionEditor(this);
        }

        /// <summary>
        /// Numbers the captions of the editor's label again, in its number format.
        /// </summary>
        public void updateCaptions(CaptionEditor editor)
        {
            Document.BeginChange("Captions");
            Renumber(editor);
            Document.EndChange();
        }

        /// <summary>
        /// Inserts a caption paragraph above or below the paragraph at the cursor, or the table
        /// at the cursor (outside it).
        /// </summary>
        internal void InsertCaption(CaptionEditor editor)
        {
            int index = CaptionInsertIndex(editor.Above);
            Document.BeginChange("Caption");
            int pos = index < Story.Paragraphs.Count ? Story.ParagraphStart(index) : Story.ParagraphEnd(Story.Paragraphs.Count - 1);
            if (index < Story.Paragraphs.Count)
            {
                Document.InsertText(Story, pos, "\r");
                Presentation?.NotifyTextInserted(pos, 1);
            }
            else
            {
                pos = Document.InsertText(Story, pos, "\r");
                Presentation?.NotifyTextInserted(pos - 1, 1);
            }
            Paragraph caption = Story.Paragraphs[Story.ParagraphIndexAt(pos)];
            caption.Props = new PropertyStore { { "captionLabel", editor.Label } };
            caption.Cell = null;
            Renumber(editor);
            Select(Story.ParagraphEnd(Story.ParagraphIndexAt(pos)), Story.ParagraphEnd(Story.ParagraphIndexAt(pos)));
            Document.EndChange();
        }

        /// <summary>
        /// The index a new caption paragraph gets: that of the paragraph at the cursor, or the
        /// first of the table at the cursor (above), or the one after it (below).
        /// </summary>
        internal int CaptionInsertIndex(bool above)
        {
            int index = Story.ParagraphIndexAt(Active);
            List<int> captioned = CursorCell == null ? new List<int> { index } : Document.TableParagraphs(Story, CursorCell.TableId);
            return above ? captioned.First() : captioned.Last() + 1;
        }

        /// <summary>
        /// How many captions with a label come before a paragraph index.
        /// </summary>
        internal int CaptionsBefore(string label, int index)
        {
            return Story.Paragraphs.Take(index).Count(p => Equals(p.Props.Get<string>("captionLabel"), label));
        }

        /// <summary>
        /// Writes each caption's label and number (kept as "captionText") again in place of the
        /// ones it has, leaving the text after them (the new ones go in before the old ones are
        /// deleted, so a bookmark or hyperlink over them keeps them).
        /// </summary>
        private void Renumber(CaptionEditor editor)
        {
            int number = 0;
            for (int i = 0; i < Story.Paragraphs.Count; i++)
            {
                if (!Equals(Story.Paragraphs[i].Props.Get<string>("captionLabel"), editor.Label))
                {
                    continue;
                }
                number++;
                string old = Story.Paragraphs[i].Props.Get("captionText", string.Empty);
                int start = Story.ParagraphStart(i);
                int oldEnd = start + (Story.Paragraphs[i].Text.StartsWith(old) ? old.Length : 0);
                int end = Document.InsertText(Story, oldEnd, editor.Text(number));
                Presentation?.NotifyTextInserted(oldEnd, end - oldEnd);
                string removed = Document.DeleteText(Story, start, oldEnd);
                Presentation?.NotifyTextDeleted(start, removed.Length);
                Story.Paragraphs[i].Props.Set("captionText", editor.Text(number));
            }
        }
    }
}
