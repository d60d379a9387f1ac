namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// The fonts of a theme for the Latin, East Asian and complex scripts.
    /// </summary>
    public class FontScripts
    {
        public FontScripts(FontScript latinScript, FontScript eastAsianScript, FontScript complexScript)
        {
            LatinScript = latinScript;
            EastAsianScript = eastAsianScript;
            ComplexScript = complexScript;
        }

        public FontScript LatinScript { get; }

        public FontScript EastAsianScript { get; }

        public FontScript ComplexScript { get; }
    }
}
