// Stands in for the native document engine: an auto-correction the engine made while typing.
namespace quarefen.wordbe
{
    /// <summary>
    /// A correction: where it is, the text before and after it, and whether it is now undone.
    /// </summary>
    public partial class AppliedCorrection
    {
        internal AppliedCorrection(int start, string original, string corrected)
        {
            Start = start;
            Original = original ?? string.Empty;
            Corrected = corrected ?? string.Empty;
        }

        internal int Start { get; }

        internal string Original { get; }

        internal string Corrected { get; }

        internal bool Undone { get; set; }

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
