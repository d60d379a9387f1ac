// Stands in for the native document engine: a footnote or endnote of the document.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A note: its reference mark in the main text (one character) and its own story.
    /// </summary>
    internal sealed class NoteRecord : RangeRecord
    {
        public int Id;
        public bool Endnote;
        public Story Text = new Story();

        public NoteRecord CloneNote()
        {
            NoteRecord copy = (NoteRecord)Clone();
            copy.Text = Text.Clone();
            return copy;
        }
    }
}
