using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// A window of the suite with a sidebar area beside its content.
    /// </summary>
    public class OfficeWindowBase : Window
    {
    }
}
