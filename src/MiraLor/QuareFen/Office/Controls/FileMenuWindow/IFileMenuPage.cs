using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// A page's content that wants to know when it is shown and left.
    /// </summary>
    public interface IFileMenuPage
    {
        void OnActivated(IFileMenuItemParameters parameters);

        void OnDeactivated();
    }
}
