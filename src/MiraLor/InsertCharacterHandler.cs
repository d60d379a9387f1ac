namespace MiraLor
{
    /// <summary>
    /// A symbol was picked: its character code and the font it is shown in.
    /// </summary>
    public delegate void InsertCharacterHandler(object sender, int symbol, FontListItemViewModel fontListItem);
}
