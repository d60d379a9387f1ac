// Stands in for the native document engine: the borders and shading of the selected table cells.
namespace quarefen.wordbe
{
    /// <summary>
    /// The outside and inside borders and the shading of the selected cells; applied through
    /// EditorView.applyTableBorders. Inside borders exist only where the selection has more than
    /// one row (horizontal) or column (vertical).
    /// </summary>
    public class TableBorderEditor
    {
        public TableBorderEditor()
        {
        }

        public bool canHaveHorInside { get; set; }

        public bool canHaveVertInside { get; set; }

        public BorderOptionalProperty topBorder { get; set; } = new BorderOptionalProperty();

        public BorderOptionalProperty bottomBorder { get; set; } = new BorderOptionalProperty();

        public BorderOptionalProperty leftBorder { get; set; } = new BorderOptionalProperty();

        public BorderOptionalProperty rightBorder { get; set; } = new BorderOptionalProperty();

        public BorderOptionalProperty innerHorizontalBorder { get; set; } = new BorderOptionalProperty();

        public BorderOptionalProperty innerVerticalBorder { get; set; } = new BorderOptionalProperty();

        /// <summary>
        /// The shading colour of the cells.
        /// </summary>
        public EditColorOptionalProperty shadeColor2 { get; set; } = new EditColorOptionalProperty();

        /// <summary>
        /// Sets every border to none.
        /// </summary>
        public void clearBorders()
        {
            foreach (BorderOptionalProperty border in new[] { topBorder, bottomBorder, leftBorder, rightBorder, innerHorizontalBorder, innerVerticalBorder })
            {
                border.setValue(new Border());
            }
        }
    }
}
