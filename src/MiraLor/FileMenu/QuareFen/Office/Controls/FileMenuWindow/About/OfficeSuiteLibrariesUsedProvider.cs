namespace QuareFen.Office.Controls.FileMenuWindow.About
{
    public class OfficeSuiteLibrariesUsedProvider
    {
    }
}
