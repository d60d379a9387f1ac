namespace WordApp.Dialogs.StyleEdit.ViewModels
{
    /// <summary>
    /// The kind of list that the paragraphs of a style are in.
    /// </summary>
    public enum ListState
    {
        None,
        Bullet,
        Numbering,
        Multilevel
    }
}
