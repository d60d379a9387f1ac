/*
 * Opens a modal dialog for defining a multilevel list. A view model wrapping the caller's
 * numbering definition editor becomes the dialog's data context, and the caller's apply callback
 * runs with that same editor only when the user confirms.
 */
namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
	using System;
	using System.Threading.Tasks;
	using System.Windows;
	using quarefen.wordbe;
	using MiraLor.Dialogs;
	using WordApp.Dialogs.BulletsAndNumbering.ViewModels;

	public partial class DefineNewMultilevelListDialog
	{
		public DefineNewMultilevelListDialog()
		{
			this.InitializeComponent();
		}

		public static async Task DefineNewMultilevelList(EditorView editorView, int level, WordDocumentViewModel documentViewModel, NumberDefinitionEditor numberDefinitionEditor, Func<NumberDefinitionEditor, int, Task> applyFunction, Func<WBEListPreviewDrawer> getListPreviewDrawer)
		{
			var viewModel = new DefineNewMultilevelListViewModel(documentViewModel.MainWordDocument, editorView, documentViewModel, numberDefinitionEditor, level, getListPreviewDrawer);
			var dialog = new DefineNewMultilevelListDialog { DataContext = viewModel };

			var result = dialog.ShowDialog();
			// ShowDialog returns a nullable bool, so both false and null count as a cancel and
			// skip the apply step.
			if (result == true)
			{
				// The callback gets -1 rather than the level argument, which is used only to set
				// up the view model.
				await applyFunction(numberDefinitionEditor, -1);
			}
		}
	}
}
