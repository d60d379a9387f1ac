/*
 * Graphic horizontal alignment: left, center, right or an absolute position.
 */
namespace quarefen.wordbe;

public enum GraphicHorizontalAlignment
{
    Left,
    Center,
    Right,
    Absolute,
}
