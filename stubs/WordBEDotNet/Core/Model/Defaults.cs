// Stands in for the native document engine: the default properties of a new document.
using System.Collections.Generic;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// The values a property has where nothing sets it (the Normal style of a new document).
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
