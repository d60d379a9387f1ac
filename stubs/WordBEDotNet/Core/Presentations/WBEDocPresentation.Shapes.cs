// Stands in for the native document engine: the shapes editor of a presentation.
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
    }
}
