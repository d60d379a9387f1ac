// Stands in for the native document engine: an auto-correction the engine made while typing.
namespace quarefen.wordbe
{
    /// <summary>
    /// A correction: its rule, where it is, the text before and after it, and whether it is
    /// now undone.
    /// </summary>
    public partial class AppliedCorrection
    {
        private readonly EditorView _editor;

        internal AppliedCorrection(EditorView editor, AutoCorrectRulesID rule, int start, string original, string corrected)
        {
            _editor = editor;
            Rule = rule;
            Start = start;
            Original = original ?? string.Empty;
            Corrected = corrected ?? string.Empty;
        }

        internal AutoCorrectRulesID Rule { get; }

        internal int Start { get; }

        internal string Original { get; }

        internal string Corrected { get; }

        internal bool Undone { get; set; }

        public AutoCorrectRulesID getRuleId()
        {
            return Rule;
        }

        /// <summary>
        /// The cursor at the corrected text (where its button shows).
        /// </summary>
        public Cursor getCursor()
        {
            return Cursor.At(_editor, Start);
        }

        public bool canUndo()
        {
            return !Undone;
        }

        public bool canRedo()
        {
            return Undone;
        }
    }
}
