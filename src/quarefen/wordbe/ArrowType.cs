/*
 * Arrowhead shapes, with NONE as the zero default.
 */
namespace quarefen.wordbe;

public enum ArrowType
{
    NONE,
    BLOCK,
    CLASSIC,
    DIAMOND,
    OVAL,
    OPEN,
}
