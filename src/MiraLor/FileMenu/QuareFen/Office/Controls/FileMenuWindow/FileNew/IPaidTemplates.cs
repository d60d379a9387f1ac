namespace QuareFen.Office.Controls.FileMenuWindow.FileNew
{
    public interface IPaidTemplates
    {
    }
}
