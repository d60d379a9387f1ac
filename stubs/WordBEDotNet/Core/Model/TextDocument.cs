// Stands in for the native document engine: the in-memory document model.
//
// The model, in short (engine-props builds its editors on it; all classes are internal to the
// WordBEDotNet assembly, namespace quarefen.wordbe.Model, and partial where others add members):
//
//   TextDocument          one open document. Main: the main Story. Sections: List<Section> (at least
//                         one; section i ends at the i-th paragraph with EndsSection). Tables:
//                         id -> TableRecord. Comments, Bookmarks, Revisions (track changes),
//                         Graphics: lists of range records that follow edits. Props: document-level
//                         PropertyStore (settings, background colour ...). Undo: UndoStack.
//                         TrackChanges, Author, FilePath, Modified, Version (bumped on each change).
//                         Edits that keep records, undo and track changes right:
//                           BeginChange(name)            snapshot for undo; call before every change
//                           InsertText(story, pos, text) DeleteText(story, start, end)
//                           ApplySpan(story, start, end, name, value)
//                           ApplyParagraph(story, start, end, name, value)
//                           Undo() Redo() Find(...) Statistics() Load(path) Save(path)
//                           SectionIndexOf(paragraph) SectionOf(story, pos) PageCount PageOf(pos)
//                         Partial hooks for the parts others add: OnSnapshot(DocumentState) and
//                         OnRestore(DocumentState) (keep your own state in DocumentState.Extra).
//   Story                 paragraphs addressed by character positions (each paragraph's text then
//                         one '\r' mark). Locate(pos, out para, out offset), ParagraphStart/End,
//                         ParagraphsIn(start, end), GetText, Insert, Delete, SplitParagraph,
//                         SpanValue/ApplySpan, ParagraphValue/ApplyParagraph (value null = mixed
//                         or default). Use the TextDocument edits so undo and records follow.
//   Paragraph             Runs (text + span PropertyStore), Props (paragraph PropertyStore),
//                         EndsSection, Cell (TableCellRef: table id, row, column).
//   PropertyStore         Dictionary<string, object> keyed by the editors' property names
//                         ("bold", "fontSize", "alignment", "leftIndent" ...); Get<T>, Set (null
//                         removes), Clone.
//   Section, TableRecord, CommentRecord, BookmarkRecord, RevisionRecord, GraphicRecord: plain
//                         records with a PropertyStore or fields.
//   Defaults              default span, paragraph and section values (Defaults.Span, .Paragraph,
//                         .Section): the built-in ones overlaid with the defaults file (Load, Save).
//
// Editors: a properties editor's native side is a NativePropertiesEditor (Core/Native): one
// OptionalValue per property name, loaded lazily from its Source (a Func<string, object> that
// reads the document) and written back by the EditorView's apply; PropertiesEditorBase wraps it
// (constructor PropertiesEditorBase(NativePropertiesEditor) for the editors of Props/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace quarefen.wordbe.Model
{
    internal sealed partial class TextDocument
    {
        public const float PageWidth = 12240f;
        public const float PageHeight = 15840f;

        /// <summary>
        /// One text line per paragraph: this many paragraphs fill a page of the fixed size.
        /// </summary>
        public const int LinesPerPage = 46;

        public Story Main = new Story();
        public List<Section> Sections = new List<Section> { new Section() };
        public Dictionary<int, TableRecord> Tables = new Dictionary<int, TableRecord>();
        public List<CommentRecord> Comments = new List<CommentRecord>();
        public List<BookmarkRecord> Bookmarks = new List<BookmarkRecord>();
        public List<RevisionRecord> Revisions = new List<RevisionRecord>();
        public List<GraphicRecord> Graphics = new List<GraphicRecord>();
        public List<NoteRecord> Notes = new List<NoteRecord>();
        public PropertyStore Props = new PropertyStore();
        public readonly UndoStack Undo = new UndoStack();

        public int SelectionStart;
        public int SelectionEnd;

        public bool TrackChanges;
        public string Author = Environment.UserName;
        public string FilePath;
        public Encoding FileEncoding = new UTF8Encoding(false);
        public bool Modified;
        public int Version;
        private int _nextId = 1;

        /// <summary>
        /// Raised after every change, undo and redo.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// While set, told of each insert (a length above 0) and delete (below 0) in a story: an
        /// editor sets it around the edits the model makes in its own steps, to send their notices.
        /// </summary>
        public Action<Story, int, int> TextEdited;

        public int NextId()
        {
            return _nextId++;
        }

        partial void OnSnapshot(DocumentState state);
        partial void OnRestore(DocumentState state);

        public DocumentState Snapshot(string name = null)
        {
            DocumentState state = new DocumentState
            {
                Name = name,
                Main = Main.Clone(),
                Sections = Sections.Select(s => s.Clone()).ToList(),
                Tables = Tables.ToDictionary(p => p.Key, p => p.Value.Clone()),
                Comments = Comments.Select(c => (CommentRecord)c.Clone()).ToList(),
                Bookmarks = Bookmarks.Select(b => (BookmarkRecord)b.Clone()).ToList(),
                Revisions = Revisions.Select(r => (RevisionRecord)r.Clone()).ToList(),
                Graphics = Graphics.Select(g => g.CloneGraphic()).ToList(),
                Props = Props.Clone(),
                SelectionStart = SelectionStart,
                SelectionEnd = SelectionEnd
            };
            OnSnapshot(state);
            return state;
        }

        public void Restore(DocumentState state)
        {
            Main = state.Main;
            Sections = state.Sections;
            Tables = state.Tables;
            Comments = state.Comments;
            Bookmarks = state.Bookmarks;
            Revisions = state.Revisions;
            Graphics = state.Graphics;
            Props = state.Props;
            SelectionStart = Main.Clamp(state.SelectionStart);
            SelectionEnd = Main.Clamp(state.SelectionEnd);
            OnRestore(state);
        }

        /// <summary>
        /// Call before each change: keeps the state for undo and marks the document modified.
        /// </summary>
        public void BeginChange(string name)
        {
            Undo.Push(Snapshot(name));
            Modified = true;
        }

        /// <summary>
        /// Call after each change (or a group of them): bumps the version and tells the views.
        /// </summary>
        public void EndChange()
        {
            Version++;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool DoUndo()
        {
            DocumentState state = Undo.PopUndo(Snapshot());
            if (state == null)
            {
                return false;
            }
            Restore(state);
            Modified = true;
            EndChange();
            return true;
        }

        public bool DoRedo()
        {
            DocumentState state = Undo.PopRedo(Snapshot());
            if (state == null)
            {
                return false;
            }
            Restore(state);
            Modified = true;
            EndChange();
            return true;
        }

        private IEnumerable<RangeRecord> Records =>
            Comments.Cast<RangeRecord>().Concat(Bookmarks).Concat(Revisions).Concat(Graphics).Concat(Notes);

        /// <summary>
        /// Inserts text; in the main story the records follow and, with track changes on, the
        /// insertion is recorded. Answers the position after the text.
        /// </summary>
        public int InsertText(Story story, int pos, string text, PropertyStore spanProps = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return pos;
            }
            pos = story.Clamp(pos);
            int end = story.Insert(pos, text, spanProps);
            TextEdited?.Invoke(story, pos, end - pos);
            if (story == Main)
            {
                int delta = end - pos;
                // Text put at the end of a tracked insertion is part of it only while changes are tracked.
                foreach (RangeRecord record in Records.Where(r => TrackChanges || !(r is RevisionRecord i && i.Kind == RevisionKind.Insertion && i.End == pos)))
                {
                    record.Shift(pos, delta);
                    // A comment whose text was all deleted takes the text put in its place.
                    if (record is CommentRecord comment && comment.Start == end && comment.End == end)
                    {
                        comment.Start = pos;
                    }
                }
                // Text typed within (or at the end of) a tracked insertion joins it.
                RevisionRecord typedInto = Revisions.FirstOrDefault(r => r.Kind == RevisionKind.Insertion && r.Start <= pos && end <= r.End);
                if (TrackChanges && typedInto != null)
                {
                    typedInto.Text = Main.GetText(typedInto.Start, typedInto.End);
                }
                else if (TrackChanges)
                {
                    Revisions.Add(new RevisionRecord { Id = NextId(), Kind = RevisionKind.Insertion, Start = pos, End = end, Author = Author, Text = text });
                }
            }
            return end;
        }

        /// <summary>
        /// Deletes [start, end); in the main story the records follow and, with track changes on,
        /// the deletion is recorded with its text (less the text of tracked insertions).
        /// Answers the deleted text.
        /// </summary>
        public string DeleteText(Story story, int start, int end)
        {
            if (end < start)
            {
                int t = start;
                start = end;
                end = t;
            }
            string removed = story.Delete(start, end);
            TextEdited?.Invoke(story, start, -removed.Length);
            if (story == Main && removed.Length > 0)
            {
                // The text of tracked insertions goes without a trace; the rest is the deleted text.
                Func<int, int, string> kept = (from, to) => new string(Enumerable.Range(from, to - from)
                    .Where(p => !Revisions.Any(r => r.Kind == RevisionKind.Insertion && r.Start <= p && p < r.End)).Select(p => removed[p - start]).ToArray());
                // The deletions at its ends or within it join it, their texts where they stood.
                List<RevisionRecord> joined = Revisions.Where(r => r.Kind == RevisionKind.Deletion && start <= r.Start && r.Start <= end).OrderBy(r => r.Start).ToList();
                string deleted = "";
                if (TrackChanges)
                {
                    int at = start;
                    foreach (RevisionRecord deletion in joined)
                    {
                        deleted += kept(at, deletion.Start) + deletion.Text;
                        at = deletion.Start;
                    }
                    deleted += kept(at, end);
                }
                foreach (RangeRecord record in Records)
                {
                    record.Shift(start, -removed.Length);
                }
                Revisions.RemoveAll(r => r.Kind == RevisionKind.Insertion && r.End <= r.Start);
                foreach (RevisionRecord insertion in Revisions.Where(r => r.Kind == RevisionKind.Insertion))
                {
                    insertion.Text = Main.GetText(insertion.Start, insertion.End);
                }
                // Untracked, it still joins the deletions it brings together (a rejected insertion between them).
                if ((TrackChanges && deleted.Length > 0) || joined.Count > 1)
                {
                    RevisionRecord deletion = joined.FirstOrDefault() ?? new RevisionRecord { Id = NextId(), Kind = RevisionKind.Deletion, Start = start, End = start, Author = Author };
                    Revisions.RemoveAll(r => joined.Contains(r));
                    deletion.Text = TrackChanges ? deleted : string.Concat(joined.Select(r => r.Text));
                    Revisions.Add(deletion);
                }
                int count = Main.Paragraphs.Count(p => p.EndsSection) + 1;
                if (Sections.Count > count)
                {
                    Sections.RemoveRange(count, Sections.Count - count);
                }
            }
            return removed;
        }

        public void ApplySpan(Story story, int start, int end, string name, object value)
        {
            story.ApplySpan(start, end, name, value);
            // Formatting the same text again (each property of the font dialog) is the same change.
            if (story == Main && TrackChanges && start != end && !Revisions.Any(r => r.Kind == RevisionKind.Formatting && r.Start == Math.Min(start, end) && r.End == Math.Max(start, end)))
            {
                Revisions.Add(new RevisionRecord { Id = NextId(), Kind = RevisionKind.Formatting, Start = Math.Min(start, end), End = Math.Max(start, end), Author = Author, Text = name });
            }
        }

        public void ApplyParagraph(Story story, int start, int end, string name, object value)
        {
            story.ApplyParagraph(start, end, name, value);
        }

        /// <summary>
        /// Accepts (keeps) or rejects (undoes) a tracked change and drops its record.
        /// </summary>
        public void Resolve(RevisionRecord revision, bool accept)
        {
            Revisions.Remove(revision);
            if (accept)
            {
                return;
            }
            bool tracking = TrackChanges;
            TrackChanges = false;
            if (revision.Kind == RevisionKind.Insertion)
            {
                DeleteText(Main, revision.Start, revision.End);
            }
            else if (revision.Kind == RevisionKind.Deletion)
            {
                InsertText(Main, revision.Start, revision.Text);
            }
            TrackChanges = tracking;
        }

        public int SectionIndexOf(int paragraph)
        {
            int index = 0;
            for (int i = 0; i < paragraph && i < Main.Paragraphs.Count; i++)
            {
                if (Main.Paragraphs[i].EndsSection)
                {
                    index++;
                }
            }
            return Math.Min(index, Sections.Count - 1);
        }

        public Section SectionOf(int pos)
        {
            return Sections[SectionIndexOf(Main.ParagraphIndexAt(pos))];
        }

        /// <summary>
        /// The headers (or footers) that hold section <paramref name="si"/>'s one of a type: while
        /// it is linked to the previous section's, that section's (back through each linked one),
        /// else its own.
        /// </summary>
        public Story[] HeaderFooterStories(int si, bool header, HeaderFooterType type)
        {
            while (si > 0 && Sections[si].Props.Get((header ? "headerLinked" : "footerLinked") + type, true))
            {
                si--;
            }
            return header ? Sections[si].Headers : Sections[si].Footers;
        }

        /// <summary>
        /// Ends a section after the paragraph at <paramref name="pos"/> (split there first);
        /// the new section copies the properties of the one it splits.
        /// </summary>
        public void InsertSectionBreak(int pos)
        {
            int pi, offset;
            Main.Locate(pos, out pi, out offset);
            Main.SplitParagraph(pi, offset);
            int si = SectionIndexOf(pi);
            Main.Paragraphs[pi].EndsSection = true;
            Sections.Insert(si + 1, Sections[si].Clone());
            foreach (RangeRecord record in Records)
            {
                record.Shift(pos, 1);
            }
        }

        /// <summary>
        /// Pages: one text line per paragraph, as many lines a page as fit the height of the
        /// section the page starts in (<see cref="LinesPerPage"/> on a Letter page); a page
        /// break (paragraph property "pageBreakBefore") or a section break other than a continuous
        /// one starts a new page.
        /// </summary>
        public int[] PageStarts()
        {
            List<int> starts = new List<int> { 0 };
            int lines = 0;
            int section = 0;
            int pageLines = LinesOf(Sections[0]);
            for (int i = 0; i < Main.Paragraphs.Count; i++)
            {
                Paragraph p = Main.Paragraphs[i];
                bool sectionStarts = i > 0 && Main.Paragraphs[i - 1].EndsSection;
                section += sectionStarts ? 1 : 0;
                Section current = Sections[Math.Min(section, Sections.Count - 1)];
                bool breakBefore = i > 0 && (p.Props.Get("pageBreakBefore", false)
                    || (sectionStarts && current.Props.Get("sectionType", 0) != (int)SectionBreakProperty.CONTINUOUS));
                if (lines >= pageLines || (breakBefore && lines > 0))
                {
                    starts.Add(i);
                    lines = 0;
                    pageLines = LinesOf(current);
                }
                lines++;
            }
            return starts.ToArray();
        }

        /// <summary>
        /// The lines that fit between the layout's margins of a page of a section.
        /// </summary>
        private static int LinesOf(Section section)
        {
            return Math.Max(1, (int)((Convert.ToSingle(section.Props.Get<object>("pageHeight", PageHeight)) - 2 * Layout.Margin) / Layout.LineHeight));
        }

        public int PageCount => PageStarts().Length;

        /// <summary>
        /// The page (from 0) of a position of the main story.
        /// </summary>
        public int PageOf(int pos)
        {
            int pi = Main.ParagraphIndexAt(pos);
            int[] starts = PageStarts();
            int page = 0;
            while (page + 1 < starts.Length && starts[page + 1] <= pi)
            {
                page++;
            }
            return page;
        }

        /// <summary>
        /// The next match of <paramref name="what"/> after (or, backwards, before) a position, or
        /// null. Wraps around once.
        /// </summary>
        public Tuple<int, int> Find(Story story, string what, int from, bool matchCase, bool wholeWord, bool forward = true)
        {
            if (string.IsNullOrEmpty(what))
            {
                return null;
            }
            List<int> hits = FindAll(story, what, matchCase, wholeWord);
            if (hits.Count == 0)
            {
                return null;
            }
            int hit = forward ? hits.FirstOrDefault(h => h >= from) : hits.LastOrDefault(h => h + what.Length <= from);
            if (forward && hits.All(h => h < from))
            {
                hit = hits[0];
            }
            else if (!forward && hits.All(h => h + what.Length > from))
            {
                hit = hits[hits.Count - 1];
            }
            return Tuple.Create(hit, hit + what.Length);
        }

        public List<int> FindAll(Story story, string what, bool matchCase, bool wholeWord)
        {
            List<int> hits = new List<int>();
            if (string.IsNullOrEmpty(what))
            {
                return hits;
            }
            string text = story.Text;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int at = text.IndexOf(what, 0, comparison);
            while (at >= 0)
            {
                bool whole = (at == 0 || !char.IsLetterOrDigit(text[at - 1])) &&
                    (at + what.Length >= text.Length || !char.IsLetterOrDigit(text[at + what.Length]));
                if (!wholeWord || whole)
                {
                    hits.Add(at);
                }
                at = text.IndexOf(what, at + Math.Max(1, what.Length), comparison);
            }
            return hits;
        }

        /// <summary>
        /// Replaces every match; answers how many.
        /// </summary>
        public int ReplaceAll(Story story, string what, string with, bool matchCase, bool wholeWord)
        {
            List<int> hits = FindAll(story, what, matchCase, wholeWord);
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                DeleteText(story, hits[i], hits[i] + what.Length);
                InsertText(story, hits[i], with ?? "");
            }
            return hits.Count;
        }

        /// <summary>
        /// Words, characters (with and without spaces), paragraphs (not empty), lines and pages
        /// of a range of the main story, or of all of it when the range is empty.
        /// </summary>
        public DocumentCounts Statistics(int start = 0, int end = 0)
        {
            string text = end > start ? Main.GetText(start, end) : Main.Text;
            string[] paragraphs = text.Split(new[] { Story.ParagraphMark }, StringSplitOptions.None);
            DocumentCounts counts = new DocumentCounts();
            counts.Words = text.Split(new[] { ' ', '\t', Story.ParagraphMark, '\n', '\u00a0', EditorView.ColumnBreakChar, EditorView.LineBreakChar }, StringSplitOptions.RemoveEmptyEntries).Length;
            counts.Characters = text.Count(c => c != Story.ParagraphMark);
            counts.CharactersNoSpaces = text.Count(c => !char.IsWhiteSpace(c));
            counts.Paragraphs = paragraphs.Count(p => p.Trim().Length > 0);
            counts.Lines = end > start ? Math.Max(1, paragraphs.Length - (text.EndsWith("\r") ? 1 : 0)) : Main.Paragraphs.Count;
            counts.Pages = end > start ? PageOf(end) - PageOf(start) + 1 : PageCount;
            return counts;
        }

        /// <summary>
        /// Loads a plain text file, one paragraph per line, with the encoding given or the one its
        /// byte order mark names (UTF-8 otherwise); of an RTF file, its text.
        /// </summary>
        public void Load(string path, Encoding encoding = null)
        {
            string text;
            using (StreamReader reader = new StreamReader(path, encoding ?? new UTF8Encoding(false), encoding == null))
            {
                text = reader.ReadToEnd();
                FileEncoding = encoding ?? reader.CurrentEncoding;
            }
            if (text.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                text = FromRtf(text);
            }
            if (text.EndsWith("\r\n"))
            {
                text = text.Substring(0, text.Length - 2);
            }
            else if (text.EndsWith("\n") || text.EndsWith("\r"))
            {
                text = text.Substring(0, text.Length - 1);
            }
            Main.SetText(text);
            Sections = new List<Section> { new Section() };
            Comments.Clear();
            Bookmarks.Clear();
            Revisions.Clear();
            Graphics.Clear();
            Tables.Clear();
            Undo.Clear();
            SelectionStart = SelectionEnd = 0;
            FilePath = path;
            Modified = false;
            EndChange();
        }

        /// <summary>
        /// Saves the main text as a plain text file, one line per paragraph, or as an RTF document
        /// holding that text.
        /// </summary>
        public void Save(string path, Encoding encoding = null, bool asRtf = false)
        {
            string text = asRtf ? ToRtf(Main.Paragraphs.Select(p => p.Text)) : string.Join(Environment.NewLine, Main.Paragraphs.Select(p => p.Text));
            System.IO.File.WriteAllText(path, text, asRtf ? Encoding.ASCII : encoding ?? FileEncoding ?? new UTF8Encoding(false));
            FilePath = path;
            Modified = false;
        }
    }
}
