/*
 * Three arrow lengths: short, medium and long.
 */
namespace quarefen.wordbe;

public enum ArrowLength
{
    SHORT,
    MEDIUM,
    LONG,
}
