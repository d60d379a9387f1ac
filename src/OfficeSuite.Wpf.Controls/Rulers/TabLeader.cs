namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The characters that fill the space before a tab stop.
    /// </summary>
    public enum TabLeader
    {
        NotSet,
        None,
        Dot,
        Dash,
        Underline,
        Heavy,
        Middledot,
    }
}
