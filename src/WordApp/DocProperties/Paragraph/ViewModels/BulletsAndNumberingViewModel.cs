/*
 * Backs the bullets and numbering UI with three item collections, for bullets, single-level
 * numbering and multi-level lists. Each collection is seen through a view that groups items into
 * library and document sections and sorts the None entry first. Each Load command fills its
 * collection through a matching loader that shares the collection instance created here. The
 * bullet and number loaders report the entry to select through a callback that sets SelectedItem;
 * the multi-level loader gets none. ApplyOrRemoveList inserts or removes a list through a lists
 * editor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using MiraLor.Utils;
using quarefen.wordbe;
using Prism.Commands;
using Prism.Mvvm;
using WordApp.DocProperties.Paragraph.Comparer;
using WordApp.DocProperties.Paragraph.GroupDescriptions;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class BulletsAndNumberingViewModel : BindableBase
	{
		private ListCollectionView _bulletsItemsView;
		private ListCollectionView _numberItemsView;
		private ListCollectionView _multiLevelsItemsView;
		private DelegateCommand _loadBulletsCommand;
		private DelegateCommand _loadNumbersCommand;
		private DelegateCommand _loadMultiLevelsCommand;
		private ObservableCollection<ParagraphListViewModel> _bulletItems;
		private ObservableCollection<ParagraphListViewModel> _numberItems;
		private ObservableCollection<ParagraphListViewModel> _multiLevelsItems;
		/// <summary>
		/// Written by the bullet and number loaders through the callbacks passed in the
		/// constructor.
		/// </summary>
		private BindableBase _selectedItem;

		public BindableBase SelectedItem
		{
			get => _selectedItem;
			set => SetProperty(ref _selectedItem, value);
		}

		public ICommand LoadBulletsCommand
		{
			get
			{
				// The command is created on first access and then reused; each execution calls
				// AddListToUi on the bullet loader.
				return _loadBulletsCommand ?? (
				           _loadBulletsCommand =
					           new DelegateCommand(new System.Action(BulletParagraphList.AddListToUi)));
			}
		}

		private BulletParagraphList BulletParagraphList { get; }

		public ICommand LoadNumbersCommand
		{
			get
			{
				return _loadNumbersCommand ?? (
				           _loadNumbersCommand =
					           new DelegateCommand(new System.Action(NumberParagraphList.AddListToUi)));
			}
		}

		private NumberParagraphList NumberParagraphList { get; }

		public ICommand LoadMultiLevelsCommand
		{
			get
			{
				return _loadMultiLevelsCommand ?? (
				           _loadMultiLevelsCommand =
					           new DelegateCommand(new System.Action(MultiLevelParagraphList.AddListToUi)));
			}
		}

		private MultiLevelParagraphList MultiLevelParagraphList { get; }


		public BulletsAndNumberingViewModel(WordDocumentViewModel documentViewModel)
		{
			// The collections must exist before the loaders are built, because each loader keeps
			// the collection instance it receives and fills it in place.
			InitListAndView(ref _bulletItems, ref _bulletsItemsView, BulletsListGroupDescription);
			InitListAndView(ref _numberItems, ref _numberItemsView, NumberListGroupDescription);
			InitListAndView(ref _multiLevelsItems, ref _multiLevelsItemsView, MultiLevelsListGroupDescription);


			BulletParagraphList = new BulletParagraphList(documentViewModel, _bulletItems, x => SelectedItem = x);
			NumberParagraphList = new NumberParagraphList(documentViewModel, _numberItems, x => SelectedItem = x);
			MultiLevelParagraphList = new MultiLevelParagraphList(documentViewModel, _multiLevelsItems);

		}
		
		public ICollectionView NumberItemsView => _numberItemsView;
		
		public ICollectionView BulletsItemsView => _bulletsItemsView;
		
		public ICollectionView MultiLevelsItemsView => _multiLevelsItemsView;

		private void InitListAndView(ref ObservableCollection<ParagraphListViewModel> collection,
			ref ListCollectionView collectionView,
			TypeStringGroupDescription groupDescription)
		{
			collection = new ObservableCollection<ParagraphListViewModel>();
			// The default view is shared by every binding to this collection, so the grouping and
			// sort set here apply wherever the collection is shown.
			collectionView = CollectionViewSource.GetDefaultView(collection) as ListCollectionView;
			collectionView.GroupDescriptions.Add(groupDescription);
			collectionView.CustomSort = new ParagraphListComparer();
		}

		/// <summary>
		/// A new group description with freshly localized labels is built on each read; the
		/// constructor reads each one once.
		/// </summary>
		private TypeStringGroupDescription BulletsListGroupDescription => CreateListGroupDescription(
			OfficeSuite.Localization.LocalizersRegistry.Localize("LibraryBullets"),
			OfficeSuite.Localization.LocalizersRegistry.Localize("DocumentBullets"));
		
		private TypeStringGroupDescription NumberListGroupDescription => CreateListGroupDescription(
			OfficeSuite.Localization.LocalizersRegistry.Localize("LibraryNumbers"),
			OfficeSuite.Localization.LocalizersRegistry.Localize("DocumentNumbers"));

		private TypeStringGroupDescription MultiLevelsListGroupDescription => CreateListGroupDescription(
			OfficeSuite.Localization.LocalizersRegistry.Localize("LibraryMultiLevels"),
			OfficeSuite.Localization.LocalizersRegistry.Localize("DocumentMultiLevels"));

		private TypeStringGroupDescription CreateListGroupDescription(string libraryDescription,
			string documentDescription)
		{
			var groupDescription = new TypeStringGroupDescription();
			// The None entry is mapped to the library label, so it sits in the library group.
			groupDescription.AddMapping(typeof(NoneParagraphListViewModel), libraryDescription);
			groupDescription.AddMapping(typeof(LibraryListViewModel), libraryDescription);
			groupDescription.AddMapping(typeof(DocumentListViewModel), documentDescription);

			// Listing the names up front fixes the group order as library then document, and keeps
			// both groups present even when empty.
			groupDescription.GroupNames.Add(libraryDescription);
			groupDescription.GroupNames.Add(documentDescription);

			return groupDescription;
		}

		public void ApplyOrRemoveList(IListsEditor listEditor, EditorView editorView, bool shouldApply,
			NumberingType numberingType)
		{
			// Without a lists editor the call does nothing, not even UpdateList.
			if (listEditor == null)
				return;

			if (shouldApply)
			{
				// The default number definition editor for the numbering type is disposed once
				// InsertList returns.
				using (var currentNumberEditor = editorView.getDefaultNumberDefinitionEditor(numberingType))
					listEditor.InsertList(currentNumberEditor, numberingType);
			}
			else
				listEditor.RemoveList();

			// UpdateList runs after both inserting and removing.
			listEditor.UpdateList();
		}
	}
}
