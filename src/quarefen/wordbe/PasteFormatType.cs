namespace quarefen.wordbe;

/// <summary>
/// Paste formatting choices, with DefaultPasteFormatType as the last member.
/// </summary>
public enum PasteFormatType
{
    UseThemeFormatting,
    KeepSourceFormatting,
    MergeFormatting,
    Picture,
    KeepTextOnly,
    DefaultPasteFormatType,
}
