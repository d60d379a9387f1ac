/*
 * Hyperlink dialog that builds its own InsertHyperlinkViewModel as data context; OK closes it only
 * when the view model is valid, and SelectBookmark opens it on a given bookmark.
 */
using System.Linq;
using System.Windows;
using QuareFen.Wpf.Dialogs;
using OfficeSuite.Localization;
using WordApp.Utils;

namespace WordApp.Dialogs
{
	/// <summary>
	/// Interaction logic for InsertHyperlinkDialog.xaml
	/// </summary>
	public partial class InsertHyperlinkDialog : DialogWindow
	{
		public InsertHyperlinkViewModel ViewModel { get; set; } = new InsertHyperlinkViewModel();

		public InsertHyperlinkDialog()
		{
			InitializeComponent();

			DataContext = ViewModel;
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			if (ViewModel.IsValid)
			{
				DialogResult = true;
			}
		}

		public void SelectBookmark(string bookmarkURL)
		{
			// The name must match exactly; with no match the selection becomes null and the view
			// model's getter then falls back to its first bookmark.
			ViewModel.SelectedItem = ViewModel.Bookmarks.FirstOrDefault(bookmark =>
				bookmark.name == bookmarkURL);
			ViewModel.SelectedTab = (int)InsertHyperlinkViewModel.ESelectedTab.Bookmark;
			// Puts the cursor in the bookmark tab's display text box.
			xBookmarkControl.xTextToDisplay.Focus();
		}
	}
}
