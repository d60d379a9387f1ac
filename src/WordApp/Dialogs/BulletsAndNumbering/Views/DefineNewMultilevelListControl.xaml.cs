/*
 * Code-behind for a user control whose layout comes from its XAML; the constructor only loads that
 * markup.
 */
namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for DefineNewMultilevelListControl.xaml
	/// </summary>
	public partial class DefineNewMultilevelListControl : UserControl
	{
		public DefineNewMultilevelListControl()
		{
			this.InitializeComponent();
		}
	}
}
