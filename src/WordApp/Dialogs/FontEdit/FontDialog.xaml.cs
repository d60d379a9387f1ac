/*
 * Code-behind for the font dialog window. OK and Cancel set DialogResult and close the window, and
 * the default button, which can be hidden, confirms like OK while also setting the public
 * SetAsDefault flag for the caller to read.
 */
namespace WordApp.Dialogs.FontEdit
{
	using System.Windows;
	using System.Windows.Controls;
	using QuareFen.Wpf.Dialogs;
	using WordApp.DocProperties;

	/// <summary>
	/// Interaction logic for FontDialog.xaml
	/// </summary>
	public partial class FontDialog : DialogWindow
	{
		public bool SetAsDefault;

		public FontDialog(bool setAsDefaultButtonEnabled = true)
		{
			InitializeComponent();

			this.xDefault.Visibility = setAsDefaultButtonEnabled ? Visibility.Visible : Visibility.Hidden;
			this.SetAsDefault = false;
		}

		private void OnButtonOK(object sender, RoutedEventArgs e)
		{
			// Pushes the size combo box's current value into its binding source before closing, so
			// a size the binding has not yet sent is not lost.
			this.ForceFontSizeUpdate();
			this.DialogResult = true;
			this.Close();
		}

		private void ForceFontSizeUpdate()
		{
			var bindingExpression = this.FontsControl.xSizeComboBox.GetBindingExpression(MiraLor.RadRibbonFontSizeComboBox.SelectedFontSizeProperty);
			bindingExpression.UpdateSource();
		}

		private void OnButtonCancel(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}

		private void xDefault_Click(object sender, RoutedEventArgs e)
		{
			// The flag is set before the OK path closes the dialog, so the caller sees it once
			// ShowDialog returns.
			this.SetAsDefault = true;
			this.OnButtonOK(sender, e);
		}
	}
}
