/*
 * Draw modes in which EFillAndStroke, 3, equals EStroke 1 plus EFill 2.
 */
namespace quarefen.wordbe;

public enum DrawStyle
{
    EStroke = 1,
    EFill = 2,
    EFillAndStroke = 3,
}
