namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The parameter of the ruler's table border command when a table border marker has been
    /// dragged.
    /// </summary>
    public class TableResizeBorderArg
    {
        public TableResizeBorderArg(bool verticalBorder, int borderIndex, double delta)
        {
            VerticalBorder = verticalBorder;
            BorderIndex = borderIndex;
            Delta = delta;
        }

        /// <summary>
        /// True for a column border (a marker of the horizontal ruler), false for a row border (a
        /// marker of the vertical ruler).
        /// </summary>
        public bool VerticalBorder { get; }

        /// <summary>
        /// Index of the border in the list of borders that the ruler shows.
        /// </summary>
        public int BorderIndex { get; }

        /// <summary>
        /// How far the border moved, in twips.
        /// </summary>
        public double Delta { get; }
    }
}
