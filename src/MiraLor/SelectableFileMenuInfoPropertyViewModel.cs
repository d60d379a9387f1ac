namespace MiraLor
{
    /// <summary>
    /// An information line whose value the user can select and copy.
    /// </summary>
    public class SelectableFileMenuInfoPropertyViewModel : FileMenuInfoPropertyViewModel
    {
    }
}
