namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// A named set of theme fonts offered by the themes sidebar; applying it sets the document's theme
    /// fonts.
    /// </summary>
    public class FontSet : FontScripts
    {
        public FontSet(string name, FontScript latinScript, FontScript eastAsianScript, FontScript complexScript)
            : base(latinScript, eastAsianScript, complexScript)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
