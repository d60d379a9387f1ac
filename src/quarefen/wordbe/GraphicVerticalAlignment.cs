/*
 * Graphic vertical alignment: top, center, bottom or an absolute position.
 */
namespace quarefen.wordbe;

public enum GraphicVerticalAlignment
{
    Top,
    Center,
    Bottom,
    Absolute,
}
