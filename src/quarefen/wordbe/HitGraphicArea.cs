/*
 * The page area a graphic hit falls in: main text, footer or header.
 */
namespace quarefen.wordbe;

public enum HitGraphicArea
{
    MAIN_TEXT_AREA,
    FOOTER_AREA,
    HEADER_AREA,
}
