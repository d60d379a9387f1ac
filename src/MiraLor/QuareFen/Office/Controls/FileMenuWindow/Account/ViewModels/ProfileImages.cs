namespace QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels
{
    /// <summary>
    /// The pictures of the signed-in account that the file menu shows.
    /// </summary>
    public class ProfileImages
    {
    }
}
