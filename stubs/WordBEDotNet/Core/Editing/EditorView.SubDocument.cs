// Stands in for the native document engine: the sub-document an editor view edits.
namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The sub-document this editor edits (null for the main text).
        /// </summary>
        internal SubDocumentInfo SubDocument;
    }
}
