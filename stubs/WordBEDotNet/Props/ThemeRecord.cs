// Stands in for the native document engine: a document's theme.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A theme: its colours (RGB, in <see cref="ThemeColorType"/> order) and its major (headings)
    /// and minor (body) fonts per script.
    /// </summary>
    internal sealed class ThemeRecord
    {
        public string Name = "Office Theme";
        public string ColorSchemeName = "Office";
        public string FontSchemeName = "Office";
        public List<uint> Colors = new List<uint>();
        public string MajorLatin = "Calibri Light";
        public string MinorLatin = "Calibri";
        public string MajorEastAsia = string.Empty;
        public string MinorEastAsia = string.Empty;
        public string MajorComplex = string.Empty;
        public string MinorComplex = string.Empty;

        public static ThemeRecord Office()
        {
            return new ThemeRecord
            {
                Colors = new List<uint>
                {
                    0x000000, 0xFFFFFF, 0x44546A, 0xE7E6E6, 0x4472C4, 0xED7D31,
                    0xA5A5A5, 0xFFC000, 0x5B9BD5, 0x70AD47, 0x0563C1, 0x954F72
                }
            };
        }

        /// <summary>
        /// The colour and font schemes of a theme file (theme/theme/theme1.xml in its package);
        /// null when it cannot be read.
        /// </summary>
        public static ThemeRecord FromFile(string path)
        {
            try
            {
                using (ZipArchive package = ZipFile.OpenRead(path))
                using (Stream stream = package.GetEntry("theme/theme/theme1.xml").Open())
                {
                    XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";
                    XElement theme = XDocument.Load(stream).Root;
                    XElement colors = theme.Element(a + "themeElements").Element(a + "clrScheme");
                    XElement fonts = theme.Element(a + "themeElements").Element(a + "fontScheme");
                    Func<string, string, string> font = (kind, script) => (string)fonts.Element(a + kind)?.Element(a + script)?.Attribute("typeface") ?? string.Empty;
                    return new ThemeRecord
                    {
                        Name = (string)theme.Attribute("name") ?? System.IO.Path.GetFileNameWithoutExtension(path),
                        ColorSchemeName = (string)colors.Attribute("name"),
                        FontSchemeName = (string)fonts.Attribute("name"),
                        Colors = colors.Elements().Select(color => color.Elements().First()).Select(color => Convert.ToUInt32((string)color.Attribute("lastClr") ?? (string)color.Attribute("val"), 16)).ToList(),
                        MajorLatin = font("majorFont", "latin"),
                        MinorLatin = font("minorFont", "latin"),
                        MajorEastAsia = font("majorFont", "ea"),
                        MinorEastAsia = font("minorFont", "ea"),
                        MajorComplex = font("majorFont", "cs"),
                        MinorComplex = font("minorFont", "cs"),
                    };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The names, colours and fonts in one string: two themes with the same key are the same.
        /// </summary>
        public string Key => string.Join("|", Name, ColorSchemeName, FontSchemeName, string.Join(",", Colors),
            MajorLatin, MinorLatin, MajorEastAsia, MinorEastAsia, MajorComplex, MinorComplex);

        public ThemeRecord Clone()
        {
            ThemeRecord copy = (ThemeRecord)MemberwiseClone();
            copy.Colors = new List<uint>(Colors);
            return copy;
        }

        public ThemeInfo ToInfo(string path)
        {
            return new ThemeInfo
            {
                _empty = false,
                _name = Name,
                _path = path ?? string.Empty,
                _colors = new UnsignedVector(Colors),
                _colorSchemeName = ColorSchemeName,
                _fontSchemeName = FontSchemeName,
                _majorLatinFont = MajorLatin,
                _minorLatinFont = MinorLatin,
                _majorEastAsiaFont = MajorEastAsia,
                _minorEastAsiaFont = MinorEastAsia,
                _majorComplexFont = MajorComplex,
                _minorComplexFont = MinorComplex,
            };
        }
    }
}
