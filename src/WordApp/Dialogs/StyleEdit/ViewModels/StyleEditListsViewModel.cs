using System;
using System.Threading.Tasks;
using quarefen.wordbe;
using WordApp.Dialogs.BulletsAndNumbering.Views;
using WordApp.DocProperties.Paragraph.ViewModels;

namespace WordApp.Dialogs.StyleEdit.ViewModels
{
    /// <summary>
    /// The list part of the style dialog: the list that paragraphs of the edited style are in.
    /// ApplyList puts the style in a library or document list (or in none), DefineNewList lets
    /// the user define a new list for it; both change only the style being edited.
    /// </summary>
    public class StyleEditListsViewModel : IDisposable
    {
        private readonly EditorView _editorView;
        private readonly WordDocumentViewModel _documentViewModel;
        private readonly ParagraphStylePropertiesEditor _styleEditor;
        private readonly Action _updatePreview;
        private ListState _listType;

        public StyleEditListsViewModel(EditorView editorView, WordDocumentViewModel documentViewModel,
            ParagraphStylePropertiesEditor styleEditor, Action updatePreview)
        {
            _editorView = editorView;
            _documentViewModel = documentViewModel;
            _styleEditor = styleEditor;
            _updatePreview = updatePreview;
            _listType = ReadListType();
        }

        /// <summary>Raised when the kind of list of the style changes.</summary>
        public event Action OnListTypeChanged;

        /// <summary>Raised when a newly defined list has been given to the style.</summary>
        public event Action OnNewListDefined;

        /// <summary>The kind of list the style's paragraphs are in.</summary>
        public ListState ListType
        {
            get { return _listType; }
            private set
            {
                if (_listType != value)
                {
                    _listType = value;
                    OnListTypeChanged?.Invoke();
                }
            }
        }

        private ParagraphPropertiesEditor ParagraphEditor => _styleEditor.paragraphPropertiesEditor;

        /// <summary>
        /// Puts the style's paragraphs in the list chosen in the gallery (a ParagraphListViewModel);
        /// the "none" entry takes them out of any list. Other parameters are ignored.
        /// </summary>
        public void ApplyList(object parameter)
        {
            if (!(parameter is ParagraphListViewModel list))
            {
                return;
            }

            if (list is NoneParagraphListViewModel || list.ListId < 0)
            {
                ParagraphEditor.listId.setValue(-1);
                ParagraphEditor.bulletsAndNumbering.setValue((int)EditorView.NumberingType.NoNumbering);
            }
            else
            {
                ParagraphEditor.listId.setValue(list.ListId);
                ParagraphEditor.bulletsAndNumbering.setValue((int)list.NumberingType);
            }
            ListType = ReadListType();
        }

        /// <summary>
        /// Opens the dialog that defines a new list of the given kind, starting from the style's
        /// current list (or the default definition of that kind); on OK the style gets the new
        /// list and the preview is redrawn.
        /// </summary>
        public async void DefineNewList(ListState state)
        {
            int listId = ParagraphEditor.listId.hasValue() ? ParagraphEditor.listId.value() : -1;
            using (NumberDefinitionEditor definition = listId >= 0
                ? _editorView.getNumberDefinitionEditorForListID(listId)
                : DefaultDefinition(state))
            {
                Func<NumberDefinitionEditor, int, Task> apply = (editor, level) =>
                {
                    ParagraphEditor.listId.setValue(_editorView.createListDefinition(editor));
                    ParagraphEditor.bulletsAndNumbering.setValue((int)ToNumberingType(state));
                    ListType = ReadListType();
                    _updatePreview?.Invoke();
                    OnNewListDefined?.Invoke();
                    return Task.CompletedTask;
                };

                switch (state)
                {
                    case ListState.Bullet:
                        await DefineNewBulletDialog.DefineNewBullet(_editorView, 0, _documentViewModel, definition, apply, _documentViewModel.MainWordDocument.getListPreviewDrawer);
                        break;
                    case ListState.Numbering:
                        await DefineNewNumberFormatDialog.DefineNewNumberFormat(_editorView, 0, _documentViewModel, definition, apply, _documentViewModel.MainWordDocument.getListPreviewDrawer);
                        break;
                    case ListState.Multilevel:
                        await DefineNewMultilevelListDialog.DefineNewMultilevelList(_editorView, 0, _documentViewModel, definition, apply, _documentViewModel.MainWordDocument.getListPreviewDrawer);
                        break;
                }
            }
        }

        private NumberDefinitionEditor DefaultDefinition(ListState state)
        {
            switch (state)
            {
                case ListState.Bullet:
                    return _editorView.getDefaultBulletListEditor();
                case ListState.Numbering:
                    return _editorView.getDefaultSingleLevelListEditor();
                default:
                    return _editorView.getDefaultMultiLevelListEditor();
            }
        }

        private ListState ReadListType()
        {
            if (!ParagraphEditor.bulletsAndNumbering.hasValue())
            {
                return ListState.None;
            }

            switch ((EditorView.NumberingType)ParagraphEditor.bulletsAndNumbering.value())
            {
                case EditorView.NumberingType.Bullet:
                    return ListState.Bullet;
                case EditorView.NumberingType.Numbering:
                    return ListState.Numbering;
                case EditorView.NumberingType.MultiLevel:
                    return ListState.Multilevel;
                default:
                    return ListState.None;
            }
        }

        private static EditorView.NumberingType ToNumberingType(ListState state)
        {
            switch (state)
            {
                case ListState.Bullet:
                    return EditorView.NumberingType.Bullet;
                case ListState.Numbering:
                    return EditorView.NumberingType.Numbering;
                case ListState.Multilevel:
                    return EditorView.NumberingType.MultiLevel;
                default:
                    return EditorView.NumberingType.NoNumbering;
            }
        }

        public void Dispose()
        {
            OnListTypeChanged = null;
            OnNewListDefined = null;
        }
    }
}
