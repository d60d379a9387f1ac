namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The column settings of the section at the cursor, as the ruler needs them.
    /// </summary>
    public interface IPageColumnSettings
    {
        bool EqualColumnWidth { get; }

        bool LineBetween { get; }

        /// <summary>
        /// 0-based index of the column that holds the cursor, or -1.
        /// </summary>
        int CurrentCursorPageColumn { get; }

        /// <summary>
        /// Horizontal position of the cursor on the page, in twips.
        /// </summary>
        int CursorPageX { get; }
    }
}
