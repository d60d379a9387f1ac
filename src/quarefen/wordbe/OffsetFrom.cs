namespace quarefen.wordbe;

/// <summary>
/// An offset measured from the page or from the text.
/// </summary>
public enum OffsetFrom
{
    Page,
    Text,
}
