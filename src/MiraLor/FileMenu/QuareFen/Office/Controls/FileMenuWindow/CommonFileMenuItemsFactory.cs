namespace QuareFen.Office.Controls.FileMenuWindow
{
    public class CommonFileMenuItemsFactory : IFileMenuItemsFactory
    {
    }
}
