using System.Windows;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// One text column of a page, as the ruler shows it and the columns dialog edits it. Widths are
    /// in twips.
    /// </summary>
    public interface IPageColumnDetails
    {
        /// <summary>
        /// 1-based number of the column.
        /// </summary>
        int ColumnNum { get; }

        int ColumnWidth { get; set; }

        /// <summary>
        /// The gap after the column.
        /// </summary>
        int ColumnSpace { get; set; }

        /// <summary>
        /// Hidden for the last column, which has no gap after it.
        /// </summary>
        Visibility ColumnSpaceVisible { get; set; }

        bool Enabled { get; }

        bool EnabledLine { get; }
    }
}
