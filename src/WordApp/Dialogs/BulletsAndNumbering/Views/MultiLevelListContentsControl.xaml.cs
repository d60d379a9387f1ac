namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for MultiLevelListContentsControl.xaml
	/// </summary>
	public partial class MultiLevelListContentsControl : UserControl
	{
		/// <summary>
		/// Code-behind only loads the XAML layout.
		/// </summary>
		public MultiLevelListContentsControl()
		{
			this.InitializeComponent();
		}
	}
}
