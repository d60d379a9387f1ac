/*
 * Three arrow widths: narrow, medium and wide.
 */
namespace quarefen.wordbe;

public enum ArrowWidth
{
    NARROW,
    MEDIUM,
    WIDE,
}
