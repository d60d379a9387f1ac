/*
 * Code-behind for the set-numbering-value dialog. OK sets DialogResult to true, which closes a
 * dialog opened with ShowDialog.
 */
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  /// <summary>
  /// Interaction logic for SetNumberingValueDialog.xaml
  /// </summary>
  public partial class SetNumberingValueDialog : DialogWindow
  {
    public SetNumberingValueDialog()
    {
      InitializeComponent();
      xOkButton.Click += (sender, e) => DialogResult = true;
    }
  }
}
