namespace quarefen.wordbe;

/// <summary>
/// Paste outcomes; Ok is the third member, with value 2, not zero.
/// </summary>
public enum PasteResult
{
    InvalidArgument,
    CannotPasteTextBox,
    Ok,
    Error,
}
