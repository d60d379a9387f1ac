/*
 * Undo or redo state that records whether ink mode was on.
 */
namespace WordApp;

public struct UndoRedoState
{
    public bool WasInInkMode;
}
