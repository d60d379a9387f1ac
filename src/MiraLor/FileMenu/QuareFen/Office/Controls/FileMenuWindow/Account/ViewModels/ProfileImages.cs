namespace QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels
{
    public class ProfileImages
    {
    }
}
