// Stands in for the native document engine: a document theme read from a theme file or a document.
using System;

namespace quarefen.wordbe
{
    public class ThemeInfo : IDisposable
    {
        /// <summary>
        /// True when no theme could be read.
        /// </summary>
        public bool _empty { get; set; } = true;

        public string _name { get; set; } = string.Empty;

        /// <summary>
        /// The theme file the theme was read from, or empty for a document's own theme.
        /// </summary>
        public string _path { get; set; } = string.Empty;

        /// <summary>
        /// The colours as RGB, in <see cref="ThemeColorType"/> order.
        /// </summary>
        public UnsignedVector _colors { get; set; } = new UnsignedVector();

        public string _colorSchemeName { get; set; } = string.Empty;

        public string _fontSchemeName { get; set; } = string.Empty;

        public string _majorLatinFont { get; set; } = string.Empty;

        public string _minorLatinFont { get; set; } = string.Empty;

        public string _majorEastAsiaFont { get; set; } = string.Empty;

        public string _minorEastAsiaFont { get; set; } = string.Empty;

        public string _majorComplexFont { get; set; } = string.Empty;

        public string _minorComplexFont { get; set; } = string.Empty;

        public void Dispose()
        {
        }
    }
}
