// Stands in for the native document engine: the span properties of a style being edited.
namespace quarefen.wordbe
{
    public class SpanStylePropertiesEditor : StylePropertiesEditorBase
    {
        internal SpanStylePropertiesEditor(StyleEditState state) : base(state)
        {
        }

        /// <summary>
        /// The span view of a style editor (any style sets span properties).
        /// </summary>
        public static SpanStylePropertiesEditor from(StylePropertiesEditorBase editor)
        {
            return editor as SpanStylePropertiesEditor ?? new SpanStylePropertiesEditor(editor.State);
        }

        public SpanPropertiesEditor spanPropertiesEditor
        {
            get { return State.SpanEditor; }
            set { State.SpanEditor = value; }
        }
    }
}
