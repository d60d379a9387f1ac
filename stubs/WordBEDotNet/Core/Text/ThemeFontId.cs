// Stands in for the native document engine: the theme fonts a run can name.
namespace quarefen.wordbe
{
    /// <summary>
    /// The theme font slots: <see cref="first"/> is the major (headings) East Asian font.
    /// </summary>
    public enum ThemeFontId
    {
        first,
        majorAscii,
        majorBidi,
        minorAscii,
        minorEastAsia,
        minorBidi
    }
}
