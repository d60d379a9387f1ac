namespace quarefen.wordbe;

/// <summary>
/// What follows a list number in the model: TAB, SPACE or NOTHING.
/// </summary>
public enum ListSuffixProperty
{
    TAB,
    SPACE,
    NOTHING,
}
