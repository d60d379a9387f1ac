// Stands in for the native document engine: a flow of paragraphs (main text, header, footer, comment, text box).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A flow of paragraphs addressed by character positions: each paragraph's text is followed by
    /// one paragraph mark, so a story of n paragraphs has Length = sum of texts + n, and the last
    /// valid cursor position is Length - 1 (before the last mark).
    /// </summary>
    internal sealed partial class Story
    {
        public const char ParagraphMark = '\r';

        public readonly List<Paragraph> Paragraphs = new List<Paragraph>();

        public Story()
        {
            Paragraphs.Add(new Paragraph());
        }

        public int Length => Paragraphs.Sum(p => p.Length + 1);

        /// <summary>
        /// The whole text, paragraphs separated by <see cref="ParagraphMark"/> (the last one too).
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (Paragraph p in Paragraphs)
                {
                    sb.Append(p.Text).Append(ParagraphMark);
                }
                return sb.ToString();
            }
        }

        public string GetText(int start, int end)
        {
            string text = Text;
            start = Clamp(start, text.Length);
            end = Clamp(end, text.Length);
            return end > start ? text.Substring(start, end - start) : "";
        }

        public int Clamp(int pos)
        {
            return Math.Max(0, Math.Min(pos, Length - 1));
        }

        private static int Clamp(int pos, int length)
        {
            return Math.Max(0, Math.Min(pos, length));
        }

        /// <summary>
        /// The paragraph index and the offset in it of a position.
        /// </summary>
        public void Locate(int pos, out int paragraph, out int offset)
        {
            pos = Clamp(pos);
            int start = 0;
            for (int i = 0; i < Paragraphs.Count; i++)
            {
                int len = Paragraphs[i].Length;
                if (pos <= start + len)
                {
                    paragraph = i;
                    offset = pos - start;
                    return;
                }
                start += len + 1;
            }
            paragraph = Paragraphs.Count - 1;
            offset = Paragraphs[paragraph].Length;
        }

        public int ParagraphIndexAt(int pos)
        {
            int paragraph, offset;
            Locate(pos, out paragraph, out offset);
            return paragraph;
        }

        public int ParagraphStart(int paragraph)
        {
            int start = 0;
            for (int i = 0; i < paragraph && i < Paragraphs.Count; i++)
            {
                start += Paragraphs[i].Length + 1;
            }
            return start;
        }

        /// <summary>
        /// The position after the paragraph's text (where its mark is).
        /// </summary>
        public int ParagraphEnd(int paragraph)
        {
            return ParagraphStart(paragraph) + Paragraphs[paragraph].Length;
        }

        /// <summary>
        /// Indexes of the paragraphs that a range touches (at least the one at start).
        /// </summary>
        public IEnumerable<int> ParagraphsIn(int start, int end)
        {
            int first = ParagraphIndexAt(Math.Min(start, end));
            int last = ParagraphIndexAt(Math.Max(start, end));
            for (int i = first; i <= last; i++)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Inserts text at a position; '\r' or '\n' (a "\r\n" pair counts once) starts a new
        /// paragraph that takes over the paragraph properties. The new text takes the span
        /// properties of the run it continues, or <paramref name="spanProps"/> when given.
        /// Answers the position after the inserted text.
        /// </summary>
        public int Insert(int pos, string text, PropertyStore spanProps = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return pos;
            }
            text = text.Replace("\r\n", "\r").Replace('\n', '\r');
            int pi, offset;
            Locate(pos, out pi, out offset);
            Paragraph para = Paragraphs[pi];
            PropertyStore props = (spanProps ?? para.RunAt(offset).Props).Clone();
            string[] parts = text.Split(ParagraphMark);
            for (int k = 0; k < parts.Length; k++)
            {
                if (k > 0)
                {
                    Paragraph tail = SplitParagraph(pi, offset);
                    pi++;
                    para = tail;
                    offset = 0;
                }
                if (parts[k].Length > 0)
                {
                    int ri = para.SplitAt(offset);
                    para.Runs.Insert(ri, new Run(parts[k], props.Clone()));
                    offset += parts[k].Length;
                    para.Normalize();
                }
            }
            return pos + text.Length;
        }

        /// <summary>
        /// Splits a paragraph at an offset; the second half keeps the paragraph properties (a page
        /// break before stays with the first half) and the section and cell marks move to it. A
        /// caption stays the half that starts with its label and number (the other half is no
        /// caption). Answers the new paragraph.
        /// </summary>
        public Paragraph SplitParagraph(int paragraph, int offset)
        {
            Paragraph para = Paragraphs[paragraph];
            int ri = para.SplitAt(offset);
            Paragraph tail = new Paragraph();
            tail.Runs.Clear();
            tail.Runs.AddRange(para.Runs.Skip(ri));
            para.Runs.RemoveRange(ri, para.Runs.Count - ri);
            if (para.Runs.Count == 0)
            {
                para.Runs.Add(new Run("", (tail.Runs.Count > 0 ? tail.Runs[0].Props : new PropertyStore()).Clone()));
            }
            if (tail.Runs.Count == 0)
            {
                tail.Runs.Add(new Run("", para.Runs[para.Runs.Count - 1].Props.Clone()));
            }
            // An empty half (a new paragraph or table cell beside a hyperlink) is no part of the link.
            foreach (Paragraph half in new[] { para, tail }.Where(h => h.Length == 0 && h.Runs[0].Props.ContainsKey("hyperlink")))
            {
                half.Runs[0].Props.Remove("hyperlink");
                half.Runs[0].Props.Remove("underline");
                half.Runs[0].Props.Remove("fontColor2");
            }
            tail.Props = para.Props.Clone();
            tail.Props.Remove("pageBreakBefore");
            PropertyStore plain = para.Text.StartsWith(para.Props.Get("captionText", string.Empty)) ? tail.Props : para.Props;
            plain.Remove("captionLabel");
            plain.Remove("captionText");
            tail.EndsSection = para.EndsSection;
            tail.Cell = para.Cell;
            para.EndsSection = false;
            Paragraphs.Insert(paragraph + 1, tail);
            return tail;
        }

        /// <summary>
        /// Deletes the characters in [start, end); a deleted paragraph mark joins the paragraph
        /// with the next one (a caption that no longer starts with its label and number is no
        /// caption). The last paragraph mark is never deleted. Answers the deleted text.
        /// </summary>
        public string Delete(int start, int end)
        {
            if (end < start)
            {
                int t = start;
                start = end;
                end = t;
            }
            start = Math.Max(0, start);
            end = Math.Min(end, Length - 1);
            if (end <= start)
            {
                return "";
            }
            string removed = GetText(start, end);
            int firstPi, firstOff, lastPi, lastOff;
            Locate(start, out firstPi, out firstOff);
            Locate(end, out lastPi, out lastOff);
            Paragraph first = Paragraphs[firstPi];
            Paragraph last = Paragraphs[lastPi];
            int cutStart = first.SplitAt(firstOff);
            if (firstPi == lastPi)
            {
                int cutEnd = first.SplitAt(lastOff);
                first.Runs.RemoveRange(cutStart, cutEnd - cutStart);
            }
            else
            {
                first.Runs.RemoveRange(cutStart, first.Runs.Count - cutStart);
                int lastCut = last.SplitAt(lastOff);
                first.Runs.AddRange(last.Runs.Skip(lastCut));
                first.EndsSection = last.EndsSection;
                Paragraphs.RemoveRange(firstPi + 1, lastPi - firstPi);
                if (!first.Text.StartsWith(first.Props.Get("captionText", string.Empty)))
                {
                    first.Props.Remove("captionLabel");
                    first.Props.Remove("captionText");
                }
            }
            if (first.Runs.Count == 0)
            {
                first.Runs.Add(new Run("", new PropertyStore()));
            }
            first.Normalize();
            return removed;
        }

        /// <summary>
        /// The common value of a span property over a range (the run before the position for an
        /// empty range; a run that does not set it has <paramref name="defaultValue"/>, or what
        /// <paramref name="styleValue"/> answers for it and its paragraph), or null when the runs differ.
        /// </summary>
        public object SpanValue(int start, int end, string name, object defaultValue = null, Func<Paragraph, Run, object> styleValue = null)
        {
            bool first = true;
            object common = null;
            // The runs come in order: their paragraphs are found moving forward.
            int owner = Math.Max(0, ParagraphIndexAt(Math.Min(start, end)) - 1);
            foreach (Run run in RunsIn(start, end))
            {
                object value;
                if (!run.Props.TryGetValue(name, out value))
                {
                    value = defaultValue;
                    if (styleValue != null)
                    {
                        while (!Paragraphs[owner].Runs.Contains(run))
                        {
                            owner++;
                        }
                        value = styleValue(Paragraphs[owner], run);
                    }
                }
                if (first)
                {
                    common = value;
                    first = false;
                }
                else if (!Equals(common, value))
                {
                    return null;
                }
            }
            return common;
        }

        /// <summary>
        /// The runs that a range covers, split at its ends. An empty range answers the run that
        /// typing at that position continues.
        /// </summary>
        public List<Run> RunsIn(int start, int end, bool split = false)
        {
            if (end < start)
            {
                int t = start;
                start = end;
                end = t;
            }
            List<Run> result = new List<Run>();
            if (start == end)
            {
                int pi, offset;
                Locate(start, out pi, out offset);
                result.Add(Paragraphs[pi].RunAt(offset));
                return result;
            }
            int pos = 0;
            foreach (Paragraph para in Paragraphs)
            {
                int pStart = pos;
                int pEnd = pos + para.Length;
                if (pEnd >= start && pStart < end)
                {
                    int from = Math.Max(start, pStart) - pStart;
                    int to = Math.Min(end, pEnd) - pStart;
                    if (split)
                    {
                        int a = para.SplitAt(from);
                        int b = para.SplitAt(to);
                        result.AddRange(para.Runs.GetRange(a, b - a));
                    }
                    else
                    {
                        int rStart = 0;
                        foreach (Run run in para.Runs)
                        {
                            int rEnd = rStart + run.Text.Length;
                            if ((rEnd > from && rStart < to) || (from == to && rStart == from))
                            {
                                result.Add(run);
                            }
                            rStart = rEnd;
                        }
                    }
                }
                pos = pEnd + 1;
            }
            if (result.Count == 0)
            {
                int pi, offset;
                Locate(start, out pi, out offset);
                result.Add(Paragraphs[pi].RunAt(offset));
            }
            return result;
        }

        /// <summary>
        /// Sets a span property on a range (null clears it back to the default).
        /// </summary>
        public void ApplySpan(int start, int end, string name, object value)
        {
            foreach (Run run in RunsIn(start, end, true))
            {
                run.Props.Set(name, value);
            }
            foreach (int pi in ParagraphsIn(start, end))
            {
                Paragraphs[pi].Normalize();
            }
        }

        /// <summary>
        /// The common value of a paragraph property over the paragraphs of a range (a paragraph
        /// that does not set it has <paramref name="defaultValue"/>), or null when they differ.
        /// </summary>
        public object ParagraphValue(int start, int end, string name, object defaultValue = null)
        {
            bool first = true;
            object common = null;
            foreach (int pi in ParagraphsIn(start, end))
            {
                object value;
                if (!Paragraphs[pi].Props.TryGetValue(name, out value))
                {
                    value = defaultValue;
                }
                if (first)
                {
                    common = value;
                    first = false;
                }
                else if (!Equals(common, value))
                {
                    return null;
                }
            }
            return common;
        }

        public void ApplyParagraph(int start, int end, string name, object value)
        {
            foreach (int pi in ParagraphsIn(start, end))
            {
                Paragraphs[pi].Props.Set(name, value);
            }
        }

        /// <summary>
        /// Replaces the content with plain text, one paragraph per line.
        /// </summary>
        public void SetText(string text)
        {
            Paragraphs.Clear();
            Paragraphs.Add(new Paragraph());
            Insert(0, text ?? "");
        }

        public Story Clone()
        {
            Story copy = new Story();
            copy.Paragraphs.Clear();
            copy.Paragraphs.AddRange(Paragraphs.Select(p => p.Clone()));
            return copy;
        }
    }
}
