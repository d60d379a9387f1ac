// Stands in for the native document engine: the EditorView members that edit, apply and update the document's styles.
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// How an apply of a style editor ended.
        /// </summary>
        public enum ApplyStylePropertiesResult
        {
            Applied,
            InvalidName,
            DuplicateName,
        }

        public StylePropertiesEditorBase createStylePropertiesEditor(int styleId)
        {
            StyleRecord record = Document.StyleById(styleId);
            StyleEditState state = new StyleEditState(Document, record, record?.Type ?? StyleType.ParagraphStyle, false, this);
            return state.Type == StyleType.SpanStyle ? (StylePropertiesEditorBase)new SpanStylePropertiesEditor(state) : new ParagraphStylePropertiesEditor(state);
        }

        /// <summary>
        /// An editor of a new paragraph style based on Normal.
        /// </summary>
        public ParagraphStylePropertiesEditor createParagraphStylePropertiesEditor(bool linked)
        {
            return new ParagraphStylePropertiesEditor(new StyleEditState(Document, null, StyleType.ParagraphStyle, linked, this));
        }

        /// <summary>
        /// An editor of a new span style based on the default paragraph font.
        /// </summary>
        public SpanStylePropertiesEditor createSpanStylePropertiesEditor()
        {
            return new SpanStylePropertiesEditor(new StyleEditState(Document, null, StyleType.SpanStyle, false, this));
        }

        /// <summary>
        /// Writes the edited style into the document's styles, as one undo step. A new style is
        /// added and given to the selection.
        /// </summary>
        public ApplyStylePropertiesResult applyStyleProperties(StylePropertiesEditorBase editor)
        {
            StyleEditState state = editor.State;
            if (!editor.hasValidName())
            {
                return ApplyStylePropertiesResult.InvalidName;
            }
            if (editor.hasDuplicateName())
            {
                return ApplyStylePropertiesResult.DuplicateName;
            }
            Document.BeginChange("Style");
            StyleRecord record = Document.StyleById(state.StyleId);
            bool created = record == null;
            if (created)
            {
                record = new StyleRecord { Id = Document.Styles.Max(s => s.Id) + 1, QFormat = true };
                Document.Styles.Add(record);
                state.StyleId = record.Id;
            }
            record.Name = state.Name.Trim();
            record.Type = state.Type;
            record.Linked = state.Linked;
            record.BaseId = state.BaseId == record.Id ? -1 : state.BaseId;
            foreach (KeyValuePair<string, object> change in state.Native.ChangedValues)
            {
                if (change.Key == "isQFormat")
                {
                    record.QFormat = change.Value is bool && (bool)change.Value;
                }
                else if (change.Key == "nextParagraphStyle")
                {
                    record.NextId = change.Value is int ? (int)change.Value : -1;
                }
            }
            CopyChanges(state.SpanEditor.NativeEditor, record.SpanProps);
            CopyChanges(state.ParagraphEditor.NativeEditor, record.ParagraphProps);
            state.Native.ClearChanged();
            state.Changed = false;
            if (created)
            {
                if (record.Type == StyleType.SpanStyle)
                {
                    Document.ApplySpan(Story, SelectionStart, SelectionEnd, "styleId", record.Id);
                }
                else
                {
                    Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "styleId", record.Id);
                }
            }
            Document.EndChange();
            return ApplyStylePropertiesResult.Applied;
        }

        /// <summary>
        /// Makes a style set what the selection shows: the paragraph properties of the selected
        /// paragraphs and the span properties of the selected text, where they are the same over
        /// the selection.
        /// </summary>
        public void updateStyleToMatchSelection(int styleId)
        {
            StyleRecord record = Document.StyleById(styleId);
            if (record == null)
            {
                return;
            }
            Document.BeginChange("Style");
            foreach (string name in Defaults.Span.Keys.Where(n => n != "styleId"))
            {
                object value = SpanValue(name);
                if (value != null)
                {
                    record.SpanProps.Set(name, value);
                }
            }
            if (record.Type == StyleType.ParagraphStyle)
            {
                foreach (string name in Defaults.Paragraph.Keys.Where(n => n != "styleId"))
                {
                    object value = ReadParagraphValue(name);
                    if (value != null)
                    {
                        record.ParagraphProps.Set(name, value);
                    }
                }
            }
            Document.EndChange();
        }

        /// <summary>
        /// The text of the paragraph at the cursor, for the style editor's preview.
        /// </summary>
        public string getParagraphPreviewTextAtCursor()
        {
            return Story.Paragraphs[Story.ParagraphIndexAt(Active)].Text;
        }

        private static void CopyChanges(NativePropertiesEditor editor, PropertyStore target)
        {
            foreach (KeyValuePair<string, object> change in editor.ChangedValues)
            {
                target.Set(change.Key, change.Value);
            }
            editor.ClearChanged();
        }
    }
}
