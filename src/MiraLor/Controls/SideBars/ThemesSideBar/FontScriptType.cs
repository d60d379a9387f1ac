namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// The script a theme font is defined for; Undefined for fonts that are not theme fonts.
    /// </summary>
    public enum FontScriptType
    {
        Undefined,
        Latin,
        EastAsian,
        Complex,
    }
}
