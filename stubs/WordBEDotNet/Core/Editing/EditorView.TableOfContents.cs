// Stands in for the native document engine: tables of contents built from the headings.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A table of contents is a run of paragraphs that carry its id ("tocId"): one per heading
    /// (styles Heading 1 to 3), its text, a tab and its page number, indented by level.
    /// </summary>
    public partial class EditorView
    {
        /// <summary>The style ids of Heading 1, 2 and 3.</summary>
        private static readonly int[] HeadingStyles = { 2, 3, 4 };

        private List<int> TocIds => Story.Paragraphs.Select(p => p.Props.Get("tocId", 0)).Where(id => id != 0).Distinct().ToList();

        private List<int> TocParagraphs(int tocId)
        {
            return Enumerable.Range(0, Story.Paragraphs.Count).Where(i => Story.Paragraphs[i].Props.Get("tocId", 0) == tocId).ToList();
        }

        private int TocAt(int pos)
        {
            return Story.Paragraphs[Story.ParagraphIndexAt(pos)].Props.Get("tocId", 0);
        }

        internal Tuple<int, int> TocRange(int tocId)
        {
            List<int> paragraphs = TocParagraphs(tocId);
            return paragraphs.Count == 0 ? null : Tuple.Create(Story.ParagraphStart(paragraphs.First()), Story.ParagraphEnd(paragraphs.Last()) + 1);
        }

        /// <summary>
        /// The ids of the tables of contents a range touches.
        /// </summary>
        internal List<int> TocsIn(int start, int end)
        {
            return Story.ParagraphsIn(start, end).Select(i => Story.Paragraphs[i].Props.Get("tocId", 0)).Where(id => id != 0).Distinct().ToList();
        }

        /// <summary>
        /// The lines of a table of contents: each heading outside tables of contents with its
        /// level and page.
        /// </summary>
        private List<Tuple<string, int>> TocLines()
        {
            List<Tuple<string, int>> lines = new List<Tuple<string, int>>();
            for (int i = 0; i < Story.Paragraphs.Count; i++)
            {
                Paragraph paragraph = Story.Paragraphs[i];
                int level = Array.IndexOf(HeadingStyles, paragraph.Props.Get("styleId", 0));
                if (level >= 0 && paragraph.Props.Get("tocId", 0) == 0 && paragraph.Text.Trim().Length > 0)
                {
                    int page = (IsMain ? Document.PageOf(Story.ParagraphStart(i)) : 0) + 1;
                    lines.Add(Tuple.Create(paragraph.Text.Trim() + "\t" + page, level));
                }
            }
            if (lines.Count == 0)
            {
                lines.Add(Tuple.Create("No table of contents entries found.", 0));
            }
            return lines;
        }

        /// <summary>
        /// Writes a table of contents before paragraph <paramref name="at"/>, with the pages its
        /// headings have once it stands there.
        /// </summary>
        private void WriteToc(int at, int tocId)
        {
            List<Tuple<string, int>> lines = TocLines();
            int pos = Story.ParagraphStart(at);
            int end = Document.InsertText(Story, pos, string.Join("\r", lines.Select(l => l.Item1)) + "\r");
            Presentation?.NotifyTextInserted(pos, end - pos);
            for (int k = 0; k < lines.Count; k++)
            {
                Paragraph paragraph = Story.Paragraphs[at + k];
                paragraph.Cell = null;
                paragraph.Props = new PropertyStore { { "tocId", tocId }, { "tocLevel", lines[k].Item2 }, { "leftIndent", lines[k].Item2 * 220f } };
            }
            UpdateToc(tocId, true);
        }

        public bool canInsertTOCAtSelection()
        {
            return IsMain && TocAt(Active) == 0 && Story.Paragraphs[Story.ParagraphIndexAt(Active)].Cell == null;
        }

        /// <summary>
        /// Inserts a table of contents before the paragraph at the cursor; the cursor goes after it.
        /// </summary>
        public void insertTOCAtSelection()
        {
            if (!canInsertTOCAtSelection())
            {
                return;
            }
            Change("InsertTOC", () =>
            {
                int at = Story.ParagraphIndexAt(Active);
                if (Active > Story.ParagraphStart(at))
                {
                    Document.InsertText(Story, Active, "\r");
                    Presentation?.NotifyTextInserted(Active, 1);
                    at++;
                }
                int tocId = Document.NextId();
                WriteToc(at, tocId);
                int end = TocRange(tocId).Item2;
                Select(end, end);
            });
            DocumentOwner?.RecordRepeat(editor => editor.insertTOCAtSelection());
        }

        public bool canUpdateTOC()
        {
            return TocIds.Count > 0;
        }

        public bool canDeleteTOC()
        {
            return TocAt(Active) != 0 || Story.Paragraphs.Skip(Story.ParagraphIndexAt(SelectionStart)).Any(p => p.Props.Get("tocId", 0) != 0);
        }

        /// <summary>
        /// Builds a table of contents again from the headings; with <paramref name="pageNumbersOnly"/>
        /// each entry keeps its text and takes the page of the heading of that text (the next in
        /// order, an entry whose heading is gone keeps its number).
        /// </summary>
        private void UpdateToc(int tocId, bool pageNumbersOnly)
        {
            List<int> paragraphs = TocParagraphs(tocId);
            if (paragraphs.Count == 0)
            {
                return;
            }
            if (pageNumbersOnly)
            {
                List<string> headings = TocLines().Select(line => line.Item1).ToList();
                int next = 0;
                foreach (int i in paragraphs)
                {
                    string entry = Story.Paragraphs[i].Text.Substring(0, Story.Paragraphs[i].Text.LastIndexOf('\t') + 1);
                    Predicate<string> same = heading => entry.Length > 0 && heading.StartsWith(entry) && heading.LastIndexOf('\t') + 1 == entry.Length;
                    int match = headings.FindIndex(next, same);
                    match = match >= 0 ? match : headings.FindIndex(same);
                    if (match >= 0)
                    {
                        next = match + 1;
                        int from = Story.ParagraphStart(i) + entry.Length;
                        string removed = Document.DeleteText(Story, from, Story.ParagraphEnd(i));
                        Presentation?.NotifyTextDeleted(from, removed.Length);
                        int end = Document.InsertText(Story, from, headings[match].Substring(entry.Length));
                        Presentation?.NotifyTextInserted(from, end - from);
                    }
                }
                return;
            }
            int at = paragraphs.First();
            int length = Story.Length;
            Document.RemoveParagraphs(Story, paragraphs.First(), paragraphs.Last());
            Presentation?.NotifyTextDeleted(Story.ParagraphStart(at), length - Story.Length);
            WriteToc(at, tocId);
        }

        public void updateAllTOC(bool pageNumbersOnly)
        {
            List<int> ids = TocIds;
            if (ids.Count > 0)
            {
                Change("UpdateTOC", () => ids.ForEach(id => UpdateToc(id, pageNumbersOnly)));
            }
        }

        public void updateTOCInRange(TDTextRange range, bool pageNumbersOnly)
        {
            List<int> ids = range == null ? new List<int>() : TocsIn(range.getStartPosition(), range.getEndPosition());
            if (ids.Count > 0)
            {
                Change("UpdateTOC", () => ids.ForEach(id => UpdateToc(id, pageNumbersOnly)));
            }
        }

        public void selectTOCInRange(TDTextRange range)
        {
            List<int> ids = range == null ? new List<int>() : TocsIn(range.getStartPosition(), range.getEndPosition());
            Tuple<int, int> toc = ids.Count > 0 ? TocRange(ids[0]) : null;
            if (toc != null)
            {
                goTo(toc.Item1, toc.Item2 - 1);
            }
        }

        public void deleteTOCRange(TDTextRange range)
        {
            List<int> ids = range == null ? new List<int>() : TocsIn(range.getStartPosition(), range.getEndPosition());
            DeleteTocs(ids);
        }

        /// <summary>
        /// Deletes the table of contents at the cursor, or the first at or after the selection's start.
        /// </summary>
        public void deleteNextTOCInCurrentTextDocument()
        {
            int id = TocAt(Active);
            if (id == 0)
            {
                id = Enumerable.Range(Story.ParagraphIndexAt(SelectionStart), Story.Paragraphs.Count - Story.ParagraphIndexAt(SelectionStart))
                    .Select(i => Story.Paragraphs[i].Props.Get("tocId", 0)).FirstOrDefault(t => t != 0);
            }
            if (id != 0)
            {
                DeleteTocs(new List<int> { id });
            }
        }

        private void DeleteTocs(List<int> ids)
        {
            if (ids.Count == 0)
            {
                return;
            }
            Change("DeleteTOC", () =>
            {
                foreach (int id in ids)
                {
                    List<int> paragraphs = TocParagraphs(id);
                    if (paragraphs.Count > 0)
                    {
                        int start = Story.ParagraphStart(paragraphs.First());
                        int length = Story.Length;
                        if (paragraphs.Last() + 1 < Story.Paragraphs.Count)
                        {
                            Document.RemoveParagraphs(Story, paragraphs.First(), paragraphs.Last());
                        }
                        else
                        {
                            Document.DeleteText(Story, start, Story.ParagraphEnd(paragraphs.Last()));
                            Story.Paragraphs[Story.ParagraphIndexAt(start)].Props = new PropertyStore();
                        }
                        Presentation?.NotifyTextDeleted(start, length - Story.Length);
                        Select(start, start);
                    }
                }
            });
        }
    }
}
