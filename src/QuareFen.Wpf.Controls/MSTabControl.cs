using System.Windows.Controls;

namespace QuareFen.Wpf.Controls
{
    /// <summary>
    /// The tab control of the application's dialogs (find and replace ...); pages are TabItems
    /// and SelectedIndex picks the page shown.
    /// </summary>
    public class MSTabControl : TabControl
    {
    }
}
