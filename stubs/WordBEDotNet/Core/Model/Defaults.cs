// Stands in for the native document engine: the default properties of a new document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// The values a property has where nothing sets it (the Normal style of a new document): the
    /// built-in ones overlaid with those saved as "group.name=value" lines in the defaults file.
    /// </summary>
    internal static class Defaults
    {
        public static readonly Dictionary<string, object> Span = new Dictionary<string, object>
        {
            { "bold", false }, { "italic", false }, { "underline", 0 }, { "singlestrikethrough", false },
            { "doublestrikethrough", false }, { "superscript", false }, { "subscript", false },
            { "smallcaps", false }, { "allcaps", false }, { "hidden", false }, { "fontSize", 11f },
            { "fontName", "Calibri" }, { "fontHighlight", 0 }, { "characterSpacing", 0 },
            { "characterScale", 100 }, { "decoration", 0 }, { "styleId", 0 }
        };

        public static readonly Dictionary<string, object> Paragraph = new Dictionary<string, object>
        {
            { "alignment", 0 }, { "leftIndent", 0f }, { "rightIndent", 0f }, { "firstLineIndent", 0f },
            { "spaceBefore", 0f }, { "spaceAfter", 160f }, { "lineSpacing", 1.08f }, { "styleId", 0 }
        };

        public static readonly Dictionary<string, object> Section = new Dictionary<string, object>
        {
            { "pageWidth", TextDocument.PageWidth }, { "pageHeight", TextDocument.PageHeight }, { "leftMargin", 1440f },
            { "rightMargin", 1440f }, { "topMargin", 1440f }, { "bottomMargin", 1440f }, { "columnCount", 1 }
        };

        private static readonly Dictionary<string, Dictionary<string, object>> BuiltIn = new Dictionary<string, Dictionary<string, object>>
        {
            { "span", new Dictionary<string, object>(Span) }, { "paragraph", new Dictionary<string, object>(Paragraph) },
            { "section", new Dictionary<string, object>(Section) }
        };

        private static Dictionary<string, object> Group(string group)
        {
            return group == "span" ? Span : group == "paragraph" ? Paragraph : Section;
        }

        /// <summary>
        /// Sets the defaults of a new document: the built-in values overlaid with the defaults file,
        /// when there is one.
        /// </summary>
        public static void Load(string path)
        {
            foreach (KeyValuePair<string, Dictionary<string, object>> group in BuiltIn)
            {
                Group(group.Key).Clear();
                foreach (KeyValuePair<string, object> pair in group.Value)
                {
                    Group(group.Key)[pair.Key] = pair.Value;
                }
            }
            string[] lines = !string.IsNullOrEmpty(path) && System.IO.File.Exists(path) ? System.IO.File.ReadAllLines(path) : new string[0];
            foreach (string[] line in lines.Select(l => l.Split(new[] { '.', '=' }, 3)).Where(l => l.Length == 3 && BuiltIn.ContainsKey(l[0])))
            {
                Set(line[0], line[1], line[2]);
            }
        }

        /// <summary>
        /// Takes the values of an editor (span, paragraph or section) as the defaults and writes all
        /// the defaults to the file.
        /// </summary>
        public static void Save(string path, string group, Func<string, object> value)
        {
            foreach (string name in BuiltIn[group].Keys.Where(n => n != "styleId"))
            {
                Set(group, name, value(name));
            }
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            System.IO.File.WriteAllLines(path, BuiltIn.Keys.SelectMany(g => Group(g).Select(p => g + "." + p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        private static void Set(string group, string name, object value)
        {
            if (value != null && BuiltIn[group].TryGetValue(name, out object builtIn))
            {
                Group(group)[name] = Convert.ChangeType(value, builtIn.GetType(), CultureInfo.InvariantCulture);
            }
        }

        public static object SpanValue(string name)
        {
            object value;
            return Span.TryGetValue(name, out value) ? value : null;
        }

        public static object ParagraphValue(string name)
        {
            object value;
            return Paragraph.TryGetValue(name, out value) ? value : null;
        }
    }
}
