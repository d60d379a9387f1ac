/*
 * Shows a modal dialog for defining a new number format at one list level. On confirmation it
 * applies the edited definition through the caller's callback, then stores a command that inserts
 * the resulting list again later.
 */
namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
	using System;
	using System.Threading.Tasks;
	using System.Windows;
	using quarefen.wordbe;
	using MiraLor.Dialogs;
	using WordApp.Dialogs.BulletsAndNumbering.ViewModels;

	public partial class DefineNewNumberFormatDialog
	{
		public DefineNewNumberFormatDialog()
		{
			this.InitializeComponent();
		}

		public static async Task DefineNewNumberFormat(EditorView editorView, int level, WordDocumentViewModel documentViewModel, NumberDefinitionEditor numberDefinitionEditor, Func<NumberDefinitionEditor, int, Task> applyFunction, Func<WBEListPreviewDrawer> getListPreviewDrawer)
		{
			var viewModel = new DefineNewNumberFormatViewModel(
				documentViewModel.MainWordDocument,
				numberDefinitionEditor,
				editorView,
				documentViewModel,
				level,
				getListPreviewDrawer);

			var dialog = new DefineNewNumberFormatDialog { DataContext = viewModel };

			var result = dialog.ShowDialog();
			if (result == true)
			{
				await applyFunction(numberDefinitionEditor, level);
				// The id is read only after the awaited apply callback completes, and the lambda
				// captures it with the level, so later runs of the command reuse them instead of
				// reading the editor's current list again.
				var newlyDefinedNumberingId = editorView.getCurrentListId();
				documentViewModel.LastInsertedListCommand[EditorView.NumberingType.Numbering] =
					() => editorView.insertListByIDAndLevel(newlyDefinedNumberingId, level);
			}
		}
	}
}
