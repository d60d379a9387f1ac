namespace MiraLor.Controls.FileMenuWindow.ViewModels
{
    /// <summary>
    /// Which pages of the chosen range are printed: all of them, the odd or the even ones.
    /// </summary>
    public enum SelectedSubTitleState
    {
        Document,
        Odd_Pages,
        Even_Pages,
    }
}
