/*
 * Opens a font dialog on a font properties view model made by the bullet view model, and hands it
 * back only when the dialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace WordApp.Dialogs
{
	using BulletsAndNumbering.ViewModels;
	using DocProperties.Paragraph.ViewModels;
	using FontEdit;

	public partial class DefineNewBulletControl : UserControl
	{

		public DefineNewBulletControl()
		{
			InitializeComponent();
		}

		private void SelectFontClick(object sender, RoutedEventArgs e)
		{
			// Without a bullet view model as data context, nothing happens.
			if (DataContext is not DefineNewBulletViewModel viewModel)
				return;

			var objProps = viewModel.CreateFontPropertiesViewModel();

			var inst = new FontDialog(true);
			inst.DataContext = objProps;

			bool? res = inst.ShowDialog();

			if (res == true)
				viewModel.UpdateSpanPropertiesEditor(objProps);
		}
	}
}
