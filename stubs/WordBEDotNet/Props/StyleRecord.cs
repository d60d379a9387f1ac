// Stands in for the native document engine: one style of a document's style list.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A document style: its name and kind, the style it is based on and the one that follows it,
    /// and the span and paragraph properties it sets (the editors' property names).
    /// </summary>
    internal sealed class StyleRecord
    {
        public int Id;
        public string Name = string.Empty;
        public StyleType Type = StyleType.ParagraphStyle;
        public bool Linked;
        public bool Hidden;
        public bool QFormat;
        public int BaseId = -1;
        public int NextId = -1;
        public PropertyStore SpanProps = new PropertyStore();
        public PropertyStore ParagraphProps = new PropertyStore();

        public StyleRecord Clone()
        {
            StyleRecord copy = (StyleRecord)MemberwiseClone();
            copy.SpanProps = SpanProps.Clone();
            copy.ParagraphProps = ParagraphProps.Clone();
            return copy;
        }

        /// <summary>
        /// A span or paragraph property of the style, its base styles' where it sets none.
        /// </summary>
        public object Value(TextDocument document, string name, bool span)
        {
            StyleRecord style = this;
            for (int depth = 0; style != null && depth < 16; depth++)
            {
                object value;
                if ((span ? style.SpanProps : style.ParagraphProps).TryGetValue(name, out value))
                {
                    return value;
                }
                style = document.StyleById(style.BaseId);
            }
            return span ? Defaults.SpanValue(name) : Defaults.ParagraphValue(name);
        }
    }
}
