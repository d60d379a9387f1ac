using quarefen.wordbe;

namespace WordApp.Sidebars.PageBorders.Models
{
    /// <summary>
    /// Tells whether a border only mirrors the table grid lines, which are shown but not printed.
    /// </summary>
    public interface IGridLinesChecker
    {
        /// <summary>
        /// The width of the grid lines, in twips.
        /// </summary>
        int GridLinesWidthTwips { get; }

        /// <summary>
        /// True when a border of this style is drawn like the grid lines.
        /// </summary>
        bool IsStyleTheSameAsGridLines(BorderStyle style);
    }
}
