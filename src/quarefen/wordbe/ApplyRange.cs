/*
 * Scope for applying a change: the start cursor only, the selection, or the whole document.
 */
namespace quarefen.wordbe;

public enum ApplyRange
{
    StartCursorOnly,
    Selection,
    Document,
}
