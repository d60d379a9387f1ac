namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// The headings (major) and body (minor) fonts of a theme for one script.
    /// </summary>
    public class FontScript
    {
        public FontScript(string majorFont, string minorFont)
        {
            MajorFont = majorFont;
            MinorFont = minorFont;
        }

        public string MajorFont { get; }

        public string MinorFont { get; }
    }
}
