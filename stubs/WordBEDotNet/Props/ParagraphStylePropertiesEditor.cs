// Stands in for the native document engine: the paragraph properties of a paragraph style being edited.
namespace quarefen.wordbe
{
    public class ParagraphStylePropertiesEditor : StylePropertiesEditorBase
    {
        /// <summary>
        /// One step of increase/decreaseIndent: half an inch.
        /// </summary>
        private const float IndentStep = 720f;

        internal ParagraphStylePropertiesEditor(StyleEditState state) : base(state)
        {
        }

        /// <summary>
        /// The paragraph view of a style editor.
        /// </summary>
        public static ParagraphStylePropertiesEditor from(StylePropertiesEditorBase editor)
        {
            return editor as ParagraphStylePropertiesEditor ?? new ParagraphStylePropertiesEditor(editor.State);
        }

        public ParagraphPropertiesEditor paragraphPropertiesEditor
        {
            get { return State.ParagraphEditor; }
            set { State.ParagraphEditor = value; }
        }

        /// <summary>
        /// The style of the paragraph that follows one in this style; -1 for this style itself.
        /// </summary>
        public IntOptionalProperty nextParagraphStyle => IntProperty("nextParagraphStyle");

        /// <summary>
        /// A paragraph style can be made linked (usable on spans too) or unlinked.
        /// </summary>
        public bool canChangeLink()
        {
            return State.Type == StyleType.ParagraphStyle;
        }

        public bool isLinked()
        {
            return State.Linked;
        }

        public void setLinked(bool linked)
        {
            State.Linked = linked;
            State.Changed = true;
        }

        public void increaseIndent()
        {
            FloatOptionalProperty left = State.ParagraphEditor.leftIndent;
            left.setValue(left.value(0f) + IndentStep);
        }

        public void decreaseIndent()
        {
            FloatOptionalProperty left = State.ParagraphEditor.leftIndent;
            left.setValue(System.Math.Max(0f, left.value(0f) - IndentStep));
        }
    }
}
