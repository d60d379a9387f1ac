// Stands in for the native document engine: the colours of a document's theme.
using System;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Answers the theme colours by their names ("dk1", "lt1", "accent1" ... "hlink",
    /// "folHlink"; "tx1", "bg1", "tx2", "bg2" too), lightened by a tint or darkened by a shade
    /// (0 to 255, as in the document; any other value leaves the colour as it is).
    /// </summary>
    public class WBEDocumentTheme : IDisposable
    {
        private static readonly string[] Names = { "dk1", "lt1", "dk2", "lt2", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "hlink", "folHlink" };

        private readonly TextDocument _document;

        internal WBEDocumentTheme(TextDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// The colour as "#RRGGBB".
        /// </summary>
        public string getThemeWebColor(string name, int shade, int tint)
        {
            return "#" + (Rgb(name, shade, tint) & 0xFFFFFF).ToString("X6");
        }

        /// <summary>
        /// The colour as opaque ARGB.
        /// </summary>
        public int getThemeRGBColor(string name, int shade, int tint)
        {
            return unchecked((int)0xFF000000) | Rgb(name, shade, tint);
        }

        /// <summary>
        /// The headings font of a script (1 Latin, 2 East Asian, 3 complex; any other value Latin).
        /// </summary>
        public string getMajorFontName(int script)
        {
            ThemeRecord theme = _document.Theme;
            return script == 2 ? theme.MajorEastAsia : script == 3 ? theme.MajorComplex : theme.MajorLatin;
        }

        /// <summary>
        /// The body font of a script (1 Latin, 2 East Asian, 3 complex; any other value Latin).
        /// </summary>
        public string getMinorFontName(int script)
        {
            ThemeRecord theme = _document.Theme;
            return script == 2 ? theme.MinorEastAsia : script == 3 ? theme.MinorComplex : theme.MinorLatin;
        }

        public void Dispose()
        {
        }

        private int Rgb(string name, int shade, int tint)
        {
            int index = Array.IndexOf(Names, Canonical(name));
            uint rgb = index >= 0 && index < _document.Theme.Colors.Count ? _document.Theme.Colors[index] : 0;
            int r = (int)(rgb >> 16) & 0xFF;
            int g = (int)(rgb >> 8) & 0xFF;
            int b = (int)rgb & 0xFF;
            if (tint >= 0 && tint < 255)
            {
                r = Lighten(r, tint);
                g = Lighten(g, tint);
                b = Lighten(b, tint);
            }
            if (shade >= 0 && shade < 255)
            {
                r = r * shade / 255;
                g = g * shade / 255;
                b = b * shade / 255;
            }
            return (r << 16) | (g << 8) | b;
        }

        private static int Lighten(int value, int tint)
        {
            return value + (255 - value) * (255 - tint) / 255;
        }

        private static string Canonical(string name)
        {
            switch (name)
            {
                case "tx1":
                    return "dk1";
                case "bg1":
                    return "lt1";
                case "tx2":
                    return "dk2";
                case "bg2":
                    return "lt2";
                default:
                    return name;
            }
        }
    }
}
