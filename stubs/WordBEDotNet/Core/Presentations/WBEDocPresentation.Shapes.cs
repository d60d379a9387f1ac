// Stands in for the native document engine: the shapes editor of a presentation.
namespace quarefen.wordbe
{
    public partial class WBEDocPresentation
    {
        private WordShapeEditor _shapesEditor;

        /// <summary>
        /// The editor of the graphic selected in this presentation; the header and footer
        /// share the main text's editor here.
        /// </summary>
        public WordShapeEditor getShapesEditor(bool headerFooter)
        {
            return _shapesEditor ?? (_shapesEditor = new WordShapeEditor(Editor));
        }
    }
}
