/*
 * Shows a dialog for defining a new bullet and, when it is confirmed, applies the edited number
 * definition and makes the bullets command reuse the new list.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using quarefen.wordbe;
using QuareFen.Wpf.Dialogs;
using WordApp.Dialogs.BulletsAndNumbering.ViewModels;
using static quarefen.wordbe.EditorView;

namespace WordApp.Dialogs
{
	public partial class DefineNewBulletDialog : DialogWindow
	{
		public DefineNewBulletDialog()
		{
			InitializeComponent();
		}

		private void OnButtonOk(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void OnButtonCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		/// <summary>
		/// Builds the view model from the editor, document and number definition editor and shows
		/// the dialog modally. Only a true result goes on to await applyFunction with the same
		/// editor and level; any other result ends the method.
		/// </summary>
		public static async Task DefineNewBullet(EditorView editorView, int level, 
			WordDocumentViewModel documentViewModel, quarefen.wordbe.NumberDefinitionEditor numberDefinitionEditor,
			Func<quarefen.wordbe.NumberDefinitionEditor, int, Task> applyFunction,
			Func<quarefen.wordbe.WBEListPreviewDrawer> getListPreviewDrawer)
		{
			DefineNewBulletViewModel viewModel = new DefineNewBulletViewModel(editorView,
				documentViewModel.MainWordDocument, documentViewModel, numberDefinitionEditor, 
				level, getListPreviewDrawer);
			
			var dialog = new DefineNewBulletDialog
			{
				DataContext = viewModel
			};

			var result = dialog.ShowDialog();

			if (result == true)
			{
				await applyFunction(numberDefinitionEditor, level);
				
				// The id is read after applyFunction finishes, so it names the list current in the
				// editor view after the apply step. The lambda below captures it together with the
				// level.
				var newlyDefinedBulletId = editorView.getCurrentListId();
				
				//'customize' the behavior for lastInsertedListCommand,
				//resulting in inserting the custom bullet on re-use of the bullets cmd
				documentViewModel.LastInsertedListCommand[NumberingType.Bullet] = (() => editorView.insertListByIDAndLevel(
					newlyDefinedBulletId, level));
			}
		}
	}
}
