/*
 * Ink brush kinds: pen, highlighter or calligraphic pen.
 */
namespace quarefen.wordbe;

public enum InkBrushType
{
    Pen,
    Highlighter,
    CalligraphicPen,
}
