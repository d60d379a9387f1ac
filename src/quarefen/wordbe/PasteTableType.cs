namespace quarefen.wordbe;

/// <summary>
/// Table handling on paste: overwrite, nested, or the default.
/// </summary>
public enum PasteTableType
{
    Overwrite,
    Nested,
    DefaultPasteTableType,
}
