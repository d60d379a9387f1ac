using quarefen.wordbe;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// A table border as a marker of the ruler: where it stands and the cell margins on both sides
    /// of it, in twips.
    /// </summary>
    public class RulerBorderInfo
    {
        // The engine reports a column border with y 0 and a row border with its y.
        private readonly bool _isColumnBorder;

        public RulerBorderInfo(Border border, double x, double y, double marginBeforeTw, double marginAfterTw)
        {
            Border = border;
            X = x;
            Y = y;
            MarginBeforeTw = marginBeforeTw;
            MarginAfterTw = marginAfterTw;
            _isColumnBorder = y == 0;
        }

        /// <summary>
        /// The document's description of the border line.
        /// </summary>
        public Border Border { get; }

        /// <summary>
        /// Horizontal position on the page; a column border's marker on the horizontal ruler.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Vertical position on the page; a row border's marker on the vertical ruler.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// The cell margin before the border (left of it, or above it).
        /// </summary>
        public double MarginBeforeTw { get; }

        /// <summary>
        /// The cell margin after the border (right of it, or below it).
        /// </summary>
        public double MarginAfterTw { get; }

        /// <summary>
        /// Where the border stands along its ruler: X for a column border, Y for a row border.
        /// Setting it moves the border along that ruler (by a sub-document's page offset, say).
        /// </summary>
        public double Position
        {
            get => _isColumnBorder ? X : Y;
            set
            {
                if (_isColumnBorder)
                {
                    X = value;
                }
                else
                {
                    Y = value;
                }
            }
        }
    }
}
