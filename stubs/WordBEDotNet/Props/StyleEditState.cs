// Stands in for the native document engine: what a style editor works on, shared by its span and paragraph views.
using System;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The style being edited (an existing one or a new one): its name, kind and base, its own
    /// values (in the quick styles gallery, the style that follows) and the span and paragraph
    /// editors of the properties it sets. EditorView.applyStyleProperties writes it into the
    /// document's styles.
    /// </summary>
    internal sealed class StyleEditState
    {
        public readonly TextDocument Document;
        public int StyleId;
        public StyleType Type;
        public bool Linked;
        public string Name;
        public int BaseId;
        public bool Changed;
        public readonly NativePropertiesEditor Native;
        public SpanPropertiesEditor SpanEditor;
        public ParagraphPropertiesEditor ParagraphEditor;

        public StyleEditState(TextDocument document, StyleRecord record, StyleType type, bool linked, object context)
        {
            Document = document;
            StyleId = record?.Id ?? -1;
            Type = record?.Type ?? type;
            Linked = record?.Linked ?? linked;
            Name = record?.Name ?? string.Empty;
            BaseId = record?.BaseId ?? (type == StyleType.SpanStyle ? 1 : 0);
            Native = new NativePropertiesEditor(name => OwnValue(record, name), context);
            NativePropertiesEditor span = new NativePropertiesEditor(name => Value(record, name, true), context) { Unsetable = true };
            SpanEditor = new SpanPropertiesEditor(HandleTable.Add(span), true);
            ParagraphEditor = new ParagraphPropertiesEditor(name => Value(record, name, false), context);
            ParagraphEditor.NativeEditor.Unsetable = true;
        }

        public bool IsChanged => Changed || Native.IsChanged || SpanEditor.isChanged() || ParagraphEditor.isChanged();

        private object Value(StyleRecord record, string name, bool span)
        {
            if (record != null)
            {
                return record.Value(Document, name, span);
            }
            StyleRecord baseStyle = Document.StyleById(BaseId);
            return baseStyle != null ? baseStyle.Value(Document, name, span) : span ? Defaults.SpanValue(name) : Defaults.ParagraphValue(name);
        }

        private static object OwnValue(StyleRecord record, string name)
        {
            switch (name)
            {
                case "isQFormat":
                    return record?.QFormat ?? true;
                case "nextParagraphStyle":
                    return record?.NextId ?? -1;
                default:
                    return null;
            }
        }
    }
}
