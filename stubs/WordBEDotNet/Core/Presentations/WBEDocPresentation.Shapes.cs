// Stands in for the native document engine: the shapes editor and the handles editor of a presentation.
namespace quarefen.wordbe
{
    public partial class WBEDocPresentation
    {
        private WordShapesEditor _shapesEditor;

        /// <summary>
        /// The editor of the shapes of this presentation; the header and footer share the main
        /// text's editor here.
        /// </summary>
        public WordShapesEditor getShapesEditor(bool headerFooter)
        {
            return _shapesEditor ?? (_shapesEditor = new WordShapesEditor(this));
        }

        /// <summary>
        /// A new editor of the selected graphic's resize handles (the header and footer's
        /// graphics are edited through the main text's view here too).
        /// </summary>
        public WordShapeEditor createShapeEditor(bool headerFooter)
        {
            return new WordShapeEditor(Editor);
        }
    }
}
