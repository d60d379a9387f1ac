namespace MiraLor.ViewModels
{
    /// <summary>
    /// Signals a document change that undo and redo can bring about as well (the theme, for example),
    /// so views refresh whatever caused it.
    /// </summary>
    public delegate void UndoRedoEventHandler();
}
