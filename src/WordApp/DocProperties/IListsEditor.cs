/*
 * Inserts a list from a definition and a numbering type, removes or updates lists, and exposes an
 * update event.
 */
using quarefen.wordbe;

namespace WordApp.DocProperties;

public interface IListsEditor
{
    void InsertList(NumberDefinitionEditor numberDefinitionEditor, EditorView.NumberingType numberingType);
    void RemoveList();
    void UpdateList();

    event UpdateListHandler UpdateListEvent;
}
