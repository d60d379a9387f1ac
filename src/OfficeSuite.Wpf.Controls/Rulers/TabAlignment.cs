namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// How text lines up at a tab stop. Start and End follow the reading direction: Start is the
    /// left edge in left-to-right text.
    /// </summary>
    public enum TabAlignment
    {
        Start,
        Center,
        End,
        Decimal,
        Bar,

        /// <summary>
        /// The same as Start: how a cleared tab stop, which has no alignment of its own, is shown.
        /// </summary>
        Left = Start,
    }
}
