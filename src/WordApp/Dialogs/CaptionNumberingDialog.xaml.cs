/*
 * A dialog window that its OK button closes with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using quarefen.wordbe;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
	public partial class CaptionNumberingDialog : DialogWindow
	{
		#region ctor

		public CaptionNumberingDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region public_methods

		public new bool? DialogResult { get; protected set; }

		#endregion

		#region handlers

		/// <summary>
		/// The cast reaches Window.DialogResult, because the new DialogResult property declared
		/// here hides it.
		/// </summary>
		private void OnButtonOK(object sender, RoutedEventArgs e)
		{
			((Window)this).DialogResult = true;
			Close();
		}

		#endregion
	}
}
