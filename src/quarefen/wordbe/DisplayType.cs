/*
 * Which pages something shows on: all pages, the first only, or all but the first.
 */
namespace quarefen.wordbe;

public enum DisplayType
{
    AllPages,
    FirstPage,
    NotFirstPage,
}
