using quarefen.wordbe;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Gives the paragraph properties the editor of the lists of the selected paragraphs.
    /// </summary>
    public static class ListsEditorFactory
    {
        /// <summary>
        /// A lists editor that works on the selection of editorView; updateList is called after
        /// every change it makes.
        /// </summary>
        public static IListsEditor GetListsEditor(EditorView editorView, UpdateListHandler updateList)
        {
            var listsEditor = new EditorViewListsEditor(editorView);
            if (updateList != null)
            {
                listsEditor.UpdateListEvent += updateList;
            }
            return listsEditor;
        }
    }
}
