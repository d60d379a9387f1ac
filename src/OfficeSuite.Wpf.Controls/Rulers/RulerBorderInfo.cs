using quarefen.wordbe;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// A table border as a marker of the ruler: where it stands and the cell margins on both sides
    /// of it, in twips.
    /// </summary>
    public class RulerBorderInfo
    {
        public RulerBorderInfo(Border border, double x, double y, double marginBeforeTw, double marginAfterTw)
        {
            Border = border;
            X = x;
            Y = y;
            MarginBeforeTw = marginBeforeTw;
            MarginAfterTw = marginAfterTw;
        }

        /// <summary>
        /// The document's description of the border line.
        /// </summary>
        public Border Border { get; }

        /// <summary>
        /// Horizontal position on the page; a column border's marker on the horizontal ruler.
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Vertical position on the page; a row border's marker on the vertical ruler.
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// The cell margin before the border (left of it, or above it).
        /// </summary>
        public double MarginBeforeTw { get; }

        /// <summary>
        /// The cell margin after the border (right of it, or below it).
        /// </summary>
        public double MarginAfterTw { get; }
    }
}
