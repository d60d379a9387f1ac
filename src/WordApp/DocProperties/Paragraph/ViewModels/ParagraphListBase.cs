/*
 * Loads the entries of one list picker into a UI collection shared with its view model. A None
 * entry comes first, then document lists with previews drawn on the calling thread, then library
 * lists whose previews are drawn in parallel on thread-pool tasks. Subclasses choose the ids,
 * preview type and numbering type, and may update the selection. Through AddListToUi, the first
 * load fills the collection in place; later loads build a fresh list and replace the collection
 * only when it differs from the entries after None.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MiraLor.Utils;
using quarefen.wordbe;
using Prism.Mvvm;
using static MiraLor.Utils.UIHelper;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public abstract class ParagraphListBase
	{

		/// <summary>
		/// Stays set for the whole of AddListToUi, so a call made while an earlier one is still
		/// awaiting returns without loading.
		/// </summary>
		private bool IsBusy;

		protected abstract ListPreviewType ListPreviewType { get; }
		protected abstract NumberingType NumberingType { get; }

		protected abstract IntVector GetLibraryListIds(WBEListLibraryManager manager);
		protected abstract IntPairVector GetDocumentListIds();

		protected virtual void UpdateSelectedDocumentList()
		{
		}

		protected ObservableCollection<ParagraphListViewModel> UiCollection { get; }
		protected System.Action<BindableBase> SetSelectedItemAction { get; set; }
		
		protected EditorView GetEditorView()
		{
			return _documentViewModel.ActiveEditingViewModel.Model.getEditorView();
		}

		protected WBEWordDocument GetWordDocument()
		{
			return _documentViewModel.MainWordDocument;
		}

		protected WordDocumentViewModel _documentViewModel { get; }

		public ParagraphListBase(WordDocumentViewModel documentViewModel,
			ObservableCollection<ParagraphListViewModel> uiCollection,
			System.Action<BindableBase> setSelectedItem)
		{
			_documentViewModel = documentViewModel;
			UiCollection = uiCollection;
			SetSelectedItemAction = setSelectedItem;
		}
		
		protected WBEListPreviewDrawer GetDocumentListPreviewDrawer()
		{
			return _documentViewModel.MainWordDocument.getListPreviewDrawer();
		}

		private int GetPreviewPPI()
		{
			return GetCurrentDPI();
		}

		private void InitUiCollection()
		{
			UiCollection.Clear();
			
			UiCollection.Add(new NoneParagraphListViewModel());
		}

		protected Collection<ParagraphListViewModel> LoadFromDocument()
		{
			var items = new Collection<ParagraphListViewModel>();

			using (var drawer = GetDocumentListPreviewDrawer())
			{
				foreach (var listIdPair in GetDocumentListIds())
				{
					var listId = listIdPair.first;
					var listLevel = listIdPair.second;

					drawer.setDrawerListID(listId);

					// Levels below zero, such as the -1 used for multi-level lists, are drawn at
					// level 0; the entry keeps the original level.
					var preview = drawer.getPreview(ListPreviewType, GetPreviewPPI(), Math.Max(0, listLevel));
					var listItem = new DocumentListViewModel(listId, listLevel, preview, NumberingType);

					items.Add(listItem);
				}
			}

			return items;
		}
		
		protected async Task LoadFromLibrary(Collection<ParagraphListViewModel> items)
		{
			var fileNameStore = new BulletsAndNumberingStore();
			using var locker = new BulletsAndNumberingLocker();
			
			// If the lock is not obtained, no library entries are added, but document entries
			// already gathered stay.
			if (!locker.Lock())
				return;
			
			var files = fileNameStore.Initialize();
			// The manager is disposed only when the method ends, after every preview task has
			// finished using it.
			using var manager = new WBEListLibraryManager(files.FileName, files.TempFolder);
			var libraryListIds = GetLibraryListIds(manager);
			var loadedItems = new List<LibraryListViewModel>();

			// Library entries are added without an image; the preview tasks set the image later.
			foreach (var listId in libraryListIds)
			{
				var listItem = new LibraryListViewModel(listId, NumberingType);
				items.Add(listItem);
				loadedItems.Add(listItem);
			}
			
			await Task.WhenAll(LoadPreviewsAsync(manager, loadedItems, ListPreviewType));
		}
		
		private IEnumerable<Task> LoadPreviewsAsync(
			WBEListLibraryManager manager,
			List<LibraryListViewModel> listViewModels,
			ListPreviewType previewType)
		{
			return listViewModels.Select(vm =>
				Task.Run(() =>
				{
					using var drawer = manager.getListPreviewDrawer();
					drawer.setDrawerListID(vm.ListId);

					var preview = drawer.getPreview(previewType, GetPreviewPPI(), 0);
					// Freezing lets the image, which was created on a worker thread, be used by
					// the UI thread.
					preview.Freeze();

					vm.Image = preview;
				})
			);
		}

		public async void AddListToUi()
		{
			if (IsBusy)
				return;

			try
			{
				IsBusy = true;

				// An empty collection is filled in place, so entries appear as they are added and
				// library entries get their images as each preview finishes.
				if (UiCollection.IsEmpty())
				{
					await AddListToUiDirectly();
					return;
				}

				await AddListIfChanged();
			}
			finally
			{
				IsBusy = false;
			}
		}

		private async Task AddListToUiDirectly()
		{
			InitUiCollection();
			UiCollection.AddRange(LoadFromDocument());
			UpdateSelectedDocumentList();
			await LoadFromLibrary(UiCollection);
		}

		private async Task AddListIfChanged()
		{
			var newItems = LoadFromDocument();
			await LoadFromLibrary(newItems);

			// The None entry is skipped, and the comparison uses ParagraphListViewModel equality:
			// list id and numbering type, plus level for document entries, with images ignored. If
			// the document now has lists 3 and 5 while the collection shows only 3, the collection
			// is rebuilt. Otherwise the fresh items are dropped and the shown ones are kept.
			if (!newItems.SequenceEqual(UiCollection.Skip(1)))
			{
				InitUiCollection();
				UiCollection.AddRange(newItems);
			}

			UpdateSelectedDocumentList();
		}

		protected DocumentListViewModel FindDocumentListViewModel(
			int listIdToSearchFor,
			IEnumerable<DocumentListViewModel> listToSearchIn)
		{
			// A list id of -1, the id the None entry also uses, returns no match.
			if (listIdToSearchFor == -1)
				return null;

			var editorView = GetEditorView();
			var currentLevel = editorView.getCurrentListLevel();

			// Entries are matched by comparing the level editor of the current list at the current
			// level with each entry's editor for its own id and level. The first entry whose
			// editor Equals it is returned.
			var navigator =
				editorView
					.getNumberDefinitionEditorForListID(listIdToSearchFor)
					.getEditorForLevel(currentLevel);

			foreach (var viewModel in listToSearchIn)
			{
				var currentNavigator = editorView
					.getNumberDefinitionEditorForListID(viewModel.ListId)
					.getEditorForLevel(viewModel.Level);

				if (navigator.Equals(currentNavigator))
					return viewModel;
			}

			return null;
		}
	}
}
