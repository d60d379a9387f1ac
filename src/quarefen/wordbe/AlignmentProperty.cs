/*
 * Paragraph alignment values: left, centered, right, justified and distribute.
 */
namespace quarefen.wordbe;

public enum AlignmentProperty
{
    Left,
    Centered,
    Right,
    Justified,
    Distribute,
}
