// Stands in for the native document engine: a paragraph, its runs and its paragraph properties.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A paragraph: runs of text (never empty: an empty paragraph holds one empty run), paragraph
    /// properties (alignment, indents, spacing, style, list ...), and two marks: the section it
    /// ends (a section break after it) and the table cell it sits in.
    /// </summary>
    internal sealed partial class Paragraph
    {
        public readonly List<Run> Runs = new List<Run>();
        public PropertyStore Props = new PropertyStore();

        /// <summary>
        /// True when a section break follows this paragraph.
        /// </summary>
        public bool EndsSection;

        /// <summary>
        /// The table cell this paragraph sits in, or null.
        /// </summary>
        public TableCellRef Cell;

        public Paragraph(string text = "", PropertyStore spanProps = null)
        {
            Runs.Add(new Run(text, spanProps));
        }

        public string Text
        {
            get
            {
                if (Runs.Count == 1)
                {
                    return Runs[0].Text;
                }
                StringBuilder sb = new StringBuilder();
                foreach (Run run in Runs)
                {
                    sb.Append(run.Text);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Characters of text, without the paragraph mark.
        /// </summary>
        public int Length => Runs.Sum(r => r.Text.Length);

        /// <summary>
        /// Splits the runs so that one starts at <paramref name="offset"/>; answers its index.
        /// </summary>
        public int SplitAt(int offset)
        {
            int start = 0;
            for (int i = 0; i < Runs.Count; i++)
            {
                Run run = Runs[i];
                if (offset == start)
                {
                    return i;
                }
                if (offset < start + run.Text.Length)
                {
                    int cut = offset - start;
                    Runs.Insert(i + 1, new Run(run.Text.Substring(cut), run.Props.Clone()));
                    run.Text = run.Text.Substring(0, cut);
                    return i + 1;
                }
                start += run.Text.Length;
            }
            return Runs.Count;
        }

        /// <summary>
        /// The run that holds the character before <paramref name="offset"/> (the one typing
        /// continues), or the first run.
        /// </summary>
        public Run RunAt(int offset)
        {
            int start = 0;
            foreach (Run run in Runs)
            {
                if (offset > start && offset <= start + run.Text.Length)
                {
                    return run;
                }
                start += run.Text.Length;
            }
            return Runs[0];
        }

        /// <summary>
        /// Joins neighbour runs with the same properties and drops empty runs (keeping one).
        /// </summary>
        public void Normalize()
        {
            for (int i = Runs.Count - 1; i > 0; i--)
            {
                if (Runs[i].Text.Length == 0)
                {
                    Runs.RemoveAt(i);
                }
                else if (Runs[i - 1].Props.SameAs(Runs[i].Props))
                {
                    Runs[i - 1].Text += Runs[i].Text;
                    Runs.RemoveAt(i);
                }
            }
            if (Runs.Count > 1 && Runs[0].Text.Length == 0)
            {
                Runs.RemoveAt(0);
            }
        }

        public Paragraph Clone()
        {
            Paragraph copy = new Paragraph();
            copy.Runs.Clear();
            copy.Runs.AddRange(Runs.Select(r => r.Clone()));
            copy.Props = Props.Clone();
            copy.EndsSection = EndsSection;
            copy.Cell = Cell;
            return copy;
        }
    }
}
