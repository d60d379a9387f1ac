/*
 * Two eraser kinds: ERASER_SUBPATH and ERASER_PRECISE.
 */
namespace quarefen.wordbe;

public enum EraserType
{
    ERASER_SUBPATH,
    ERASER_PRECISE,
}
