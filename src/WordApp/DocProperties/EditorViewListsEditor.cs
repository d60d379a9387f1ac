using quarefen.wordbe;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Puts the selected paragraphs of an editor view into a list or takes them out of it;
    /// UpdateList tells the subscribers that the lists of the selection may have changed.
    /// </summary>
    public class EditorViewListsEditor : IListsEditor
    {
        private readonly EditorView _editorView;

        public EditorViewListsEditor(EditorView editorView)
        {
            _editorView = editorView;
        }

        public event UpdateListHandler UpdateListEvent;

        public void InsertList(NumberDefinitionEditor numberDefinitionEditor, EditorView.NumberingType numberingType)
        {
            _editorView.insertList(numberDefinitionEditor);
        }

        public void RemoveList()
        {
            _editorView.removeList();
        }

        public void UpdateList()
        {
            UpdateListEvent?.Invoke();
        }
    }
}
