namespace QuareFen.Office.Controls.FileMenuWindow
{
    public interface IFileMenuItemsFactory
    {
    }
}
