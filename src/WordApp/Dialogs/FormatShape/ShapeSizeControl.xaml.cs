/*
 * Code-behind for a shape-size user control defined in XAML; its constructor only loads that
 * markup.
 */
namespace WordApp.Dialogs.FormatShape
{
	using System.Windows.Controls;
	using MiraLor;
	using MiraLor.Dialogs;
	using WordApp.ViewModels;

	/// <summary>
	/// Interaction logic for ShapeSizeControl.xaml
	/// </summary>
	public partial class ShapeSizeControl : UserControl
	{
		public ShapeSizeControl()
		{
			InitializeComponent();
		}
	}
}
