// Stands in for the native document engine: the document's styles as the style lists show them.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The document's styles in list order, each as a <see cref="DocumentStyleInfo"/> read when
    /// the list was asked for.
    /// </summary>
    public class WBEDocumentStyles : IDisposable
    {
        private readonly TextDocument _document;
        private readonly List<DocumentStyleInfo> _infos;

        internal WBEDocumentStyles(TextDocument document)
        {
            _document = document;
            _infos = document.Styles.Select(s => Info(document, s)).ToList();
        }

        public int styleInfoCount()
        {
            return _infos.Count;
        }

        public DocumentStyleInfo styleInfo(int index)
        {
            return _infos[index];
        }

        /// <summary>
        /// Every style, the hidden ones too (the same list as <see cref="styleInfo"/>).
        /// </summary>
        public int allStyleInfoCount()
        {
            return _infos.Count;
        }

        public DocumentStyleInfo allStyleInfo(int index)
        {
            return _infos[index];
        }

        /// <summary>
        /// The id of the style with a name (case ignored), or -1.
        /// </summary>
        public int getStyleID(string name)
        {
            return _infos.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase))?._styleId ?? -1;
        }

        /// <summary>
        /// The style with an id, or an empty info (id -1) for an unknown id.
        /// </summary>
        public DocumentStyleInfo styleInfoById(int styleId)
        {
            return _infos.FirstOrDefault(s => s._styleId == styleId) ?? new DocumentStyleInfo(-1);
        }

        /// <summary>
        /// The style that the selection shows: its span style where it has one of its own,
        /// otherwise its paragraph style (-1 when both are unknown).
        /// </summary>
        public int getSelectedStyleId(int spanStyleId, int paragraphStyleId)
        {
            StyleRecord span = _document.StyleById(spanStyleId);
            if (span != null && span.Type == StyleType.SpanStyle && span.Id != 1)
            {
                return span.Id;
            }
            return paragraphStyleId;
        }

        /// <summary>
        /// The styles of a kind that a style may be based on: all but itself and the styles
        /// based on it (which would make a loop).
        /// </summary>
        public IntVector getPossibleBaseStyleIds(int styleId, StyleType styleType)
        {
            IntVector ids = new IntVector();
            ids.AddRange(_document.Styles.Where(s => s.Type == styleType && s.Id != styleId && !IsBasedOn(s, styleId)).Select(s => s.Id));
            return ids;
        }

        public void Dispose()
        {
        }

        private bool IsBasedOn(StyleRecord style, int styleId)
        {
            for (int depth = 0; style != null && depth < 16; depth++)
            {
                if (style.BaseId == styleId && styleId >= 0)
                {
                    return true;
                }
                style = _document.StyleById(style.BaseId);
            }
            return false;
        }

        private static DocumentStyleInfo Info(TextDocument document, StyleRecord style)
        {
            object fontSize = style.Value(document, "fontSize", true);
            EditColor color = style.Value(document, "fontColor2", true) as EditColor;
            return new DocumentStyleInfo(style.Id)
            {
                name = style.Name,
                fontName = style.Value(document, "fontName", true) as string ?? string.Empty,
                fontSize = fontSize is IConvertible ? (int)Math.Round(Convert.ToDouble(fontSize) * 2) : 22,
                bold = style.Value(document, "bold", true) is bool b && b,
                italic = style.Value(document, "italic", true) is bool i && i,
                color = color?.Argb ?? -1,
                paragraphStyle = style.Type == StyleType.ParagraphStyle,
                spanStyle = style.Type == StyleType.SpanStyle,
                linkedStyle = style.Linked,
                isHidden = style.Hidden,
                isQFormat = style.QFormat,
            };
        }
    }
}
