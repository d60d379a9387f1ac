using System.Windows.Controls;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  /// <summary>
  /// Interaction logic for SetNumberingValueControl.xaml
  /// </summary>
  public partial class SetNumberingValueControl : UserControl
  {
    /// <summary>
    /// Only loads the content defined in the XAML.
    /// </summary>
    public SetNumberingValueControl()
    {
      InitializeComponent();
    }
  }
}
