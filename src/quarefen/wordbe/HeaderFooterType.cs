/*
 * Header and footer variants: default, even pages or first page.
 */
namespace quarefen.wordbe;

public enum HeaderFooterType
{
    DEFAULT,
    EVEN,
    FIRST,
}
