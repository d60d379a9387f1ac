// Stands in for the native document engine: the common part of the style editors.
namespace quarefen.wordbe
{
    /// <summary>
    /// Edits one style of the document (or a new one): name, base style, gallery visibility.
    /// EditorView.applyStyleProperties writes it into the document's styles.
    /// </summary>
    public class StylePropertiesEditorBase : ModelPropertiesEditor
    {
        internal readonly StyleEditState State;

        internal StylePropertiesEditorBase(StyleEditState state) : base(state.Native)
        {
            State = state;
        }

        /// <summary>
        /// Shown in the quick styles gallery.
        /// </summary>
        public BoolOptionalProperty isQFormat => BoolProperty("isQFormat");

        public StyleType getStyleType()
        {
            return State.Type;
        }

        public bool hasBaseStyle()
        {
            return State.BaseId >= 0;
        }

        public int getBaseStyleId()
        {
            return State.BaseId;
        }

        /// <summary>
        /// -1 for no base style.
        /// </summary>
        public void setBaseStyle(int styleId)
        {
            State.BaseId = styleId;
            State.Changed = true;
        }

        public void setStyleName(string name)
        {
            State.Name = name ?? string.Empty;
            State.Changed = true;
        }

        public bool hasValidName()
        {
            return !string.IsNullOrWhiteSpace(State.Name);
        }

        /// <summary>
        /// True when another style of the document has the name (case ignored).
        /// </summary>
        public bool hasDuplicateName()
        {
            string name = State.Name.Trim();
            return State.Document.Styles.Exists(s => s.Id != State.StyleId && string.Equals(s.Name, name, System.StringComparison.OrdinalIgnoreCase));
        }

        public override bool isChanged()
        {
            return State.IsChanged;
        }
    }
}
