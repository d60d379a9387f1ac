/*
 * Code-behind for a XAML-defined user control; the constructor just loads its markup.
 */
namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
	using System.Windows.Controls;

	public partial class DefineNewNumberFormatControl : UserControl
	{
		public DefineNewNumberFormatControl()
		{
			this.InitializeComponent();
		}
	}
}
