namespace QuareFen.Office.Controls.FileMenuWindow.FileNew
{
    /// <summary>
    /// The templates that are sold; the New page offers them to premium users only.
    /// </summary>
    public class PaidTemplates : IPaidTemplates
    {
    }
}
