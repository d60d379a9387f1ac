namespace quarefen.wordbe;

/// <summary>
/// List handling on paste, ending with DefaultPasteListType.
/// </summary>
public enum PasteListType
{
    ContinueList,
    NewList,
    MergeList,
    DontMergeList,
    DefaultPasteListType,
}
