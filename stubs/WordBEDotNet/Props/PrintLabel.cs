// Stands in for the native document engine: a label sheet definition of the labels dialog.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// A label sheet: its name, whether it is for a continuous-feed (dot matrix) printer, the size
    /// of a label and of the page, and the grid the labels sit in.
    /// </summary>
    public class PrintLabel
    {
        public string name { get; set; } = string.Empty;

        public bool dotMatrixLabel { get; set; }

        public Twips labelWidth { get; set; } = new Twips(0);

        public Twips labelHeight { get; set; } = new Twips(0);

        public Twips pageWidth { get; set; } = new Twips(0);

        public Twips pageHeight { get; set; } = new Twips(0);

        internal int Rows { get; set; } = 1;

        internal int Columns { get; set; } = 1;
    }
}
