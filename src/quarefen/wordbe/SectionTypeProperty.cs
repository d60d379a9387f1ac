namespace quarefen.wordbe;

/// <summary>
/// Section start kinds: next page, next column, continuous, even page or odd page.
/// </summary>
public enum SectionTypeProperty
{
    NEXTPAGE,
    NEXTCOLUMN,
    CONTINUOUS,
    EVENPAGE,
    ODDPAGE,
}
