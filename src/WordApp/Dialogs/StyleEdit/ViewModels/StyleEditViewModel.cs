/*
 * Backs a dialog that creates a new document style or edits an existing one, on top of an
 * EditorView and a replaceable StylePropertiesEditor. The two factory methods fill in the editor
 * and style info, then Init builds the font, paragraph and list sub-view-models and hooks their
 * change events to a preview refresh. Dialog-bound properties such as name, style type, based-on
 * style, following paragraph style and gallery flag write through to the current editor. Switching
 * the style type may swap that editor and rebuild the sub-view-models from clones of their old
 * state. The preview bitmap is rendered on a background task by a lazily built drawer, and
 * ApplyStyleProperties commits the editor to the document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using OfficeSuite.Localization;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using WordApp.DocProperties;
using Prism.Mvvm;
 
namespace WordApp.Dialogs.StyleEdit.ViewModels
{
    /// <summary>
    /// Lists, selections, typed editor views, the drawer and the preview image are cached in
    /// fields; setters for StyleName, StyleTypeSelectedValue and PreviewDisplayType, and any editor
    /// replacement, clear the caches they affect so the next read rebuilds them.
    /// </summary>
    public class StyleEditViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// These style type keys double as the combo box values and are compared by string
        /// equality; CurrentStyleType maps only StyleTypeSpan to a span style, so both the plain
        /// and linked paragraph keys count as paragraph styles.
        /// </summary>
        private static readonly string StyleTypeParagraph = "StyleTypeOptions_Paragraph";
        private static readonly string StyleTypeSpan = "StyleTypeOptions_Character";
        private static readonly string StyleTypeLinkedParagraph = "StyleTypeOptions_Linked";
        private static readonly string NewStyleTitle = "NewStyleDialog_NewStyleTitle";
        private static readonly string RenameStyleTitle = "NewStyleDialog_RenameStyleTitle";
        /// <summary>
        /// Fallback index into the based-on list when the editor has no base style; index 0 holds
        /// the default item, so with a list [NoStyle, A, B] the fallback selects A.
        /// </summary>
        private static readonly int DefaultBasedOnIndex = 1;
        private static readonly float DefaultFontSize = 11f;
        /// <summary>
        /// Both default items carry StyleId -1, the same value sent to setBaseStyle for "no base";
        /// the BasedOnSelectedValue setter recognises them by reference, not by id.
        /// </summary>
        private static readonly StyleListItem DefaultBasedOnStyleListItemForParagraphStyle = new StyleListItem
        {
            StyleName = LocalizersRegistry.Localize("BasedOnOptions_NoStyle"),
            StyleId = -1
        };
        private static readonly StyleListItem DefaultBasedOnStyleListItemForCharacterStyle = new StyleListItem
        {
            StyleName = LocalizersRegistry.Localize("BasedOnOptions_UnderlyingProperties"),
            StyleId = -1
        };

        public List<string> CharSetOptionsValuesList { get; } = new List<string>
        {
            "CharSetOptions_AllScripts",
            "CharSetOptions_Latin",
            "CharSetOptions_Asian",
            "CharSetOptions_Complex"
        };

        private string _charSetOptionsComboboxSelectedValue = "CharSetOptions_AllScripts";

        private WBEStyleEditorPreviewDrawer _previewDrawer;
        /// <summary>
        /// Nullable so an unset value reads as PrevCurrentAndNextParagraphs through the property
        /// getter.
        /// </summary>
        private StylePreviewDrawerParameters.PreviewDisplayType? _previewDisplayType;
        private SpanStylePropertiesEditor _spanStylePropertiesEditor;
        private ParagraphStylePropertiesEditor _paragraphStylePropertiesEditor;
        private string _styleName;
        private List<StyleListItem> _followingParagraphStyleValuesList;
        private int _followingParagraphSelectedIndex;
        private StyleListItem _followingParagraphStyleSelectedValue;
        private List<StyleListItem> _basedOnValuesList;
        private StyleListItem _basedOnSelectedValue;
        /// <summary>
        /// Optional override for the preview; when null, PreviewStyleListItem falls back to
        /// CurrentStyleListItem and PreviewFontSize uses its own fallbacks.
        /// </summary>
        public StyleListItem _previewStyleListItem;
        private BitmapSource _previewImage;
        /// <summary>
        /// Holds the in-flight render; the task clears it in its finally block, so every completed
        /// render is used once and the next read starts a fresh one.
        /// </summary>
        private Task<BitmapSource> _previewImageTask;
        private List<string> _styleTypeValuesList;
        private string _styleTypeSelectedValue;
        /// <summary>
        /// Set while UpdatePreview awaits a render, so overlapping calls do not start a second
        /// render.
        /// </summary>
        private bool _isPreviewTaskRunning;
        private ICommand _updatePreviewCommand;
        private ICommand _openParagraphCommand;
        private ICommand _openFontCommand;
        private ICommand _openTabsCommand;
        private ICommand _openLanguageCommand;
        private ICommand _increaseIndentCommand;
        private ICommand _decreaseIndentCommand;
        private ICommand _setLineSpacingCommand;
        /// <summary>
        /// Instances come only from the factory methods, which set the editor and style info before
        /// calling Init.
        /// </summary>
        private StyleEditViewModel()
        {
        }

        /// <summary>
        /// Assigns the _styleName field rather than StyleName, so building the model does not push
        /// the name back into the editor or raise IsNameValid. Init must run after the initializer,
        /// because IsParagraphStyle goes through GetStyleTypeValuesList, which queries
        /// StylePropertiesEditor.
        /// </summary>
        public static StyleEditViewModel GetEditStyleViewModel(WordBasePresenterViewModel wordBasePresenterViewModel, EditorView editorView, DocumentStyleInfo documentStyleInfo, int styleId, string styleName)
        {
            var styleEditViewModel = new StyleEditViewModel
            {
                EditorView = editorView,
                WordDocumentViewModel = wordBasePresenterViewModel.DocumentViewModel,
                WordBasePresenterViewModel = wordBasePresenterViewModel,
                StylePropertiesEditor = editorView.createStylePropertiesEditor(styleId),
                CurrentDocumentStyleInfo = documentStyleInfo,
                CurrentStyleListItem = new StyleListItem(documentStyleInfo),
                _styleName = styleName,
                InitialStyleName = styleName,
                IsCreatingNewStyle = false,
            };
            styleEditViewModel.Init();
            return styleEditViewModel;
        }

        /// <summary>
        /// Initializer order matters here: StylePropertiesEditor and CurrentStyleListItem are
        /// assigned before ShowInGalleryIsChecked and StyleName, whose setters write into both. Two
        /// separate DocumentStyleInfo objects with id -1 are built, one kept as
        /// CurrentDocumentStyleInfo and one wrapped in the list item.
        /// </summary>
        public static StyleEditViewModel GetNewStyleViewModel(WordBasePresenterViewModel wordBasePresenterViewModel, EditorView editorView)
        {
            var newStyleNameCreator = new NewStyleNameCreator(wordBasePresenterViewModel.DocumentViewModel);
            var newStyleName = newStyleNameCreator.CreateNextAvailableName();
            var styleEditViewModel = new StyleEditViewModel
            {
                EditorView = editorView,
                WordDocumentViewModel = wordBasePresenterViewModel.DocumentViewModel,
                WordBasePresenterViewModel = wordBasePresenterViewModel,
                StylePropertiesEditor = editorView.createParagraphStylePropertiesEditor(true),
                CurrentDocumentStyleInfo = NewStyleDocumentStyleInfo(newStyleName),
                CurrentStyleListItem = new StyleListItem(NewStyleDocumentStyleInfo(newStyleName)),
                IsCreatingNewStyle = true,
                ShowInGalleryIsChecked = true,
                StyleName = newStyleName,
                InitialStyleName = newStyleName
            };
            styleEditViewModel.Init();
            return styleEditViewModel;
        }

        public EditorView EditorView { get; private set; }

        public WordBasePresenterViewModel WordBasePresenterViewModel { get; private set; }

        public WordDocumentViewModel WordDocumentViewModel { get; private set; }

        /// <summary>
        /// Built on first use with the preview sizes, text and display type current at that moment;
        /// it is cleared when the display type changes or the style editor is replaced.
        /// </summary>
        public WBEStyleEditorPreviewDrawer PreviewDrawer => _previewDrawer ?? (_previewDrawer = CreatePreviewDrawer());

        /// <summary>
        /// A changed value drops the drawer and cached image but renders nothing itself; the next
        /// PreviewImage read or UpdatePreview call draws with the new type.
        /// </summary>
        public StylePreviewDrawerParameters.PreviewDisplayType PreviewDisplayType
        {
            get => _previewDisplayType ?? StylePreviewDrawerParameters.PreviewDisplayType.PrevCurrentAndNextParagraphs;
            set
            {
                if (_previewDisplayType != value)
                {
                    _previewDisplayType = value;
                    _previewDrawer = null;
                    _previewImage = null;
                }
            }
        }

        private string PreviewText
        {
            get
            {
                // In PrevEmpty mode the sample text is the style name itself; every other mode
                // samples the paragraph text at the editor cursor.
                return PreviewDisplayType == StylePreviewDrawerParameters.PreviewDisplayType.PrevEmpty ? StyleName : EditorView.getParagraphPreviewTextAtCursor();
            }
        }

        /// <summary>
        /// These sizes are read only in CreatePreviewDrawer, so a change takes effect the next time
        /// the drawer is rebuilt.
        /// </summary>
        public Twips PreviewWidth { get; set; }

        public Twips PreviewHeight { get; set; }

        public Twips PreviewTopMargin { get; set; }

        public Twips PreviewLeftMargin { get; set; }

        public StylePropertiesEditorBase StylePropertiesEditor { get; private set; }

        public StyleEditListsViewModel StyleEditListsViewModel { get; private set; }

        public FontPropertiesViewModel CurrentFontProperties { get; private set; }

        public ParagraphPropertiesViewModel CurrentParagraphProperties { get; private set; }

        /// <summary>
        /// Typed views of StylePropertiesEditor built through from(); RefreshEditorsCache nulls
        /// them whenever the editor is replaced, otherwise they would keep pointing at the old
        /// editor.
        /// </summary>
        private SpanStylePropertiesEditor SpanStylePropertiesEditor => _spanStylePropertiesEditor ?? (_spanStylePropertiesEditor = SpanStylePropertiesEditor.from(StylePropertiesEditor));

        private ParagraphStylePropertiesEditor ParagraphStylePropertiesEditor => _paragraphStylePropertiesEditor ?? (_paragraphStylePropertiesEditor = ParagraphStylePropertiesEditor.from(StylePropertiesEditor));

        /// <summary>
        /// Forwards to the span style editor's own field; ApplyFontPropertiesViewModel uses the
        /// setter to hand the editor a cloned span editor.
        /// </summary>
        public SpanPropertiesEditor SpanPropertiesEditor
        {
            get { return SpanStylePropertiesEditor.spanPropertiesEditor; }
            private set { SpanStylePropertiesEditor.spanPropertiesEditor = value; }
        }

        public ParagraphPropertiesEditor ParagraphPropertiesEditor
        {
            get { return ParagraphStylePropertiesEditor.paragraphPropertiesEditor; }
            private set { ParagraphStylePropertiesEditor.paragraphPropertiesEditor = value; }
        }

        public StyleListItem CurrentStyleListItem { get; private set; }

        public DocumentStyleInfo CurrentDocumentStyleInfo { get; private set; }

        private bool IsCreatingNewStyle { get; set; }

        /// <summary>
        /// Both checks are delegated to the editor, which receives every name through the StyleName
        /// setter.
        /// </summary>
        public bool IsNameDuplicate => StylePropertiesEditor.hasDuplicateName();

        public bool IsNameValid => StylePropertiesEditor.hasValidName();

        private string InitialStyleName { get; set; }

        private StyleType CurrentStyleType => StyleTypeSelectedValue.Equals(StyleTypeSpan) ? StyleType.SpanStyle : StyleType.ParagraphStyle;

        private bool IsParagraphStyle => CurrentStyleType == StyleType.ParagraphStyle;

        private StyleListItem DefaultBasedOnStyleListItem => IsParagraphStyle ? DefaultBasedOnStyleListItemForParagraphStyle : DefaultBasedOnStyleListItemForCharacterStyle;

        /// <summary>
        /// Clearing the following-paragraph list forces a rebuild, because that list contains
        /// CurrentStyleListItem under its old name. Only IsNameValid is raised, not StyleName or
        /// IsNameDuplicate.
        /// </summary>
        public string StyleName
        {
            get => _styleName;
            set
            {
                _followingParagraphStyleValuesList = null;
                _styleName = value;
                CurrentStyleListItem.StyleName = value;
                StylePropertiesEditor.setStyleName(value);
                NotifyPropertyChanged("IsNameValid");
            }
        }

        public string CharSetOptionsComboboxSelectedValue
        {
            get => _charSetOptionsComboboxSelectedValue;
            set
            {
                _charSetOptionsComboboxSelectedValue = value;
                NotifyPropertyChanged("CharSetOptionsComboboxSelectedValue");
            }
        }

        public List<StyleListItem> FollowingParagraphStyleValuesList => _followingParagraphStyleValuesList ?? (_followingParagraphStyleValuesList = GetFollowingParagraphStyles());

        public int FollowingParagraphSelectedIndex
        {
            get => _followingParagraphSelectedIndex;
            set
            {
                // An index of -1 comes from a selector whose selection was cleared, for example
                // when its list is replaced; it is ignored so the last real index is kept.
                if (value == -1)
                    return;
                _followingParagraphSelectedIndex = value;
            }
        }

        public StyleListItem FollowingParagraphStyleSelectedValue
        {
            // Resolution order: character styles show the default item, since they have no
            // following paragraph; then the cached choice; then the editor's next-style id; then
            // the item at FollowingParagraphSelectedIndex.
            get
            {
                if (!IsParagraphStyle)
                {
                    return DefaultBasedOnStyleListItem;
                }
                if (_followingParagraphStyleSelectedValue != null)
                {
                    return _followingParagraphStyleSelectedValue;
                }
                if (IsParagraphStyle && ParagraphStylePropertiesEditor.nextParagraphStyle.hasValue())
                {
                    var nextStyleValueFromEditor = ParagraphStylePropertiesEditor.nextParagraphStyle.value();
                    // The editor stores -1 for "the style itself". For an existing style with id 7
                    // this looks up id 7, whose entry GetFollowingParagraphStyles replaced with
                    // CurrentStyleListItem. For a new style the id is -1, which matches the
                    // CurrentStyleListItem inserted at index 0.
                    if (nextStyleValueFromEditor == -1) nextStyleValueFromEditor = CurrentStyleListItem.StyleId;
                    _followingParagraphStyleSelectedValue = FollowingParagraphStyleValuesList.FirstOrDefault(styleListItem => styleListItem.StyleId == nextStyleValueFromEditor);
                }
                // Indexes the cached field, not the property, so this yields null when the list
                // has not been built yet.
                return _followingParagraphStyleSelectedValue ?? (_followingParagraphStyleSelectedValue = _followingParagraphStyleValuesList?[FollowingParagraphSelectedIndex]);
            }
            set
            {
                if (value == null || _followingParagraphStyleSelectedValue == value)
                {
                    return;
                }
                _followingParagraphStyleSelectedValue = value;
                // Picking the style itself is stored as -1, detected by reference against
                // CurrentStyleListItem; any other item is stored by its StyleId.
                var nextParagraphStyle = ReferenceEquals(CurrentStyleListItem, value) ? -1 : value.StyleId;
                // Skips the write when the editor already holds the same next-style value, to
                // avoid marking the style as changed needlessly.
                if (!ParagraphStylePropertiesEditor.nextParagraphStyle.hasValue()
                    || ParagraphStylePropertiesEditor.nextParagraphStyle.value() != nextParagraphStyle)
                {
                    ParagraphStylePropertiesEditor.nextParagraphStyle.setValue(nextParagraphStyle);
                }
            }
        }

        public List<StyleListItem> BasedOnValuesList => _basedOnValuesList ?? (_basedOnValuesList = GetBasedOnStyles());

        public StyleListItem BasedOnSelectedValue
        {
            // When the editor already has a base style, its id must be present among the possible
            // base styles found by GetBasedOnStyles, because First requires a match.
            get
            {
                if (_basedOnSelectedValue != null)
                {
                    return _basedOnSelectedValue;
                }
                if (StylePropertiesEditor.hasBaseStyle())
                {
                    _basedOnSelectedValue = BasedOnValuesList.First(styleListItem => styleListItem.StyleId == StylePropertiesEditor.getBaseStyleId());
                }
                return _basedOnSelectedValue ?? (_basedOnSelectedValue = _basedOnValuesList?[DefaultBasedOnIndex]);
            }
            // Choosing the default item clears the base style with -1. A new base changes
            // inherited values, so the font view model and the paragraph view model are refreshed
            // before the preview; the paragraph view model is null for existing character styles.
            set
            {
                if (value == null || _basedOnSelectedValue == value)
                {
                    return;
                }
                if (DefaultBasedOnStyleListItem == value)
                {
                    StylePropertiesEditor.setBaseStyle(-1);
                }
                else
                {
                    StylePropertiesEditor.setBaseStyle(value.StyleId);
                }
                _basedOnSelectedValue = value;
                CurrentFontProperties.UpdateProperties();
                CurrentParagraphProperties?.UpdateProperties();
                UpdatePreview();
            }
        }

        public StyleListItem PreviewStyleListItem
        {
            get => _previewStyleListItem ?? CurrentStyleListItem;
            set => _previewStyleListItem = value;
        }

        public float? PreviewFontSize
        {
            get
            {
                // Order: the preview item's own size, then 11 points for a new style, then the
                // current font size.
                return _previewStyleListItem?.FontSize ?? (IsCreatingNewStyle ? (float?)DefaultFontSize : CurrentFontProperties.FontSize.Value);
            }
        }

        public BitmapSource PreviewImage
        {
            // With no cached image this blocks on the render task, so the first read draws
            // synchronously on the calling thread; later refreshes arrive through the private
            // setter, which raises the change.
            get { return _previewImage ?? (_previewImage = PreviewImageTask.Result); }
            private set
            {
                _previewImage = value;
                NotifyPropertyChanged("PreviewImage");
            }
        }

        /// <summary>
        /// Renders on a thread-pool thread. Freeze makes the BitmapSource usable from the UI thread
        /// that reads it, as WPF requires for objects created on another thread. The drawer is
        /// created inside the task when it is missing.
        /// </summary>
        private Task<BitmapSource> PreviewImageTask => _previewImageTask ?? (_previewImageTask = Task.Run(() =>
        {
            try
            {
                var preview = PreviewDrawer.getPreview(UIHelper.GetCurrentDPI());
                preview.Freeze();
                return preview;
            }
            finally
            {
                _previewImageTask = null;
            }
        }));

        /// <summary>
        /// Building this list also sets the selected value when a new style is being created.
        /// </summary>
        public List<string> StyleTypeValuesList => _styleTypeValuesList ?? (_styleTypeValuesList = GetStyleTypeValuesList());

        /// <summary>
        /// Reads the backing field, so StyleTypeValuesList must have been read first. An existing
        /// linked paragraph style yields one entry and a disabled selector; an unlinked one yields
        /// two and an enabled selector.
        /// </summary>
        public bool StyleTypeEnabled => _styleTypeValuesList.Count > 1;

        public string StyleTypeSelectedValue
        {
            // A new style starts as a linked paragraph; an existing style starts at the first
            // allowed type.
            get => _styleTypeSelectedValue ?? (_styleTypeSelectedValue = IsCreatingNewStyle ? StyleTypeLinkedParagraph : StyleTypeValuesList?[0]);
            // Three cases. Switching to span replaces the editor. Switching between paragraph
            // kinds only flips the linked flag when the editor allows it. Any other change, such
            // as span back to paragraph, rebuilds the paragraph editor and its view models, but
            // only for a new style; an existing style that cannot relink keeps its editor and
            // changes only this value.
            set
            {
                if (_styleTypeSelectedValue == value)
                {
                    return;
                }
                var oldStyleTypeSelectedValue = _styleTypeSelectedValue;
                _styleTypeSelectedValue = value;

                var oldStyleEditor = StylePropertiesEditor;
                if (value == StyleTypeSpan)
                {
                    // The clone is taken before the editor is replaced. After
                    // ApplyFontPropertiesViewModel, the new span editor holds the clone's span
                    // properties editor and CurrentFontProperties is the clone, so font settings
                    // survive the switch.
                    var oldFontProps = CurrentFontProperties.Clone();
                    CreateSpanStylePropertiesEditor();
                    CreateFontPropertiesVM();
                    ApplyFontPropertiesViewModel(oldFontProps, false);
                    AttachFontHandlers();
                }
                else if (oldStyleTypeSelectedValue != StyleTypeSpan && ParagraphStylePropertiesEditor.canChangeLink())
                {
                    CurrentDocumentStyleInfo.linkedStyle = (value == StyleTypeLinkedParagraph);
                    ParagraphStylePropertiesEditor.setLinked(value == StyleTypeLinkedParagraph);
                }
                else if (IsCreatingNewStyle)
                {
                    // Font and paragraph state are cloned first and applied to the fresh linked or
                    // unlinked paragraph editor. The list view model is recreated because it binds
                    // to the paragraph editor.
                    var oldFontProps = CurrentFontProperties.Clone();
                    var oldParagraphProps = CurrentParagraphProperties.Clone();
                    CurrentDocumentStyleInfo.linkedStyle = (value == StyleTypeLinkedParagraph);
                    CreateParagraphStylePropertiesEditor(value == StyleTypeLinkedParagraph);
                    CreateFontPropertiesVM();
                    CreateParagraphPropertiesVM();
                    ApplyFontPropertiesViewModel(oldFontProps, false);
                    ApplyParagraphPropertiesViewModel(oldParagraphProps, false);
                    AttachFontHandlers();
                    AttachParagraphHandlers();
                    CreateStyleEditListVM();
                }

                // Name and gallery flag live in the editor, so they are copied across; when the
                // editor was not replaced this writes the same values back.
                StylePropertiesEditor.setStyleName(StyleName);
                StylePropertiesEditor.isQFormat.setValue(oldStyleEditor.isQFormat.value());

                // The allowed base styles depend on the style type, so the based-on list and
                // choice are rebuilt whenever span is on either side of the change.
                if (oldStyleTypeSelectedValue == StyleTypeSpan || _styleTypeSelectedValue == StyleTypeSpan)
                {
                    _basedOnValuesList = null;
                    _basedOnSelectedValue = null;
                }

                CurrentStyleListItem.ParagraphStyle = StyleListItem.GetStyleSymbol(CurrentDocumentStyleInfo);
                NotifyPropertyChanged("CurrentFontProperties");
                NotifyPropertyChanged("CurrentParagraphProperties");
                NotifyPropertyChanged("ParagraphOptionsEnabled");
                NotifyPropertyChanged("BasedOnValuesList");
                NotifyPropertyChanged("BasedOnSelectedValue");
                NotifyPropertyChanged("FollowingParagraphStyleSelectedValue");
                UpdatePreview();
            }
        }

        /// <summary>
        /// The flag is stored only in the editor's isQFormat, so it survives an editor swap only
        /// through the copy made in the StyleTypeSelectedValue setter.
        /// </summary>
        public bool ShowInGalleryIsChecked
        {
            get => StylePropertiesEditor.isQFormat.value();
            set
            {
                StylePropertiesEditor.isQFormat.setValue(value);
                NotifyPropertyChanged("ShowInGalleryIsChecked");
            }
        }

        public bool ParagraphOptionsEnabled => IsParagraphStyle;

        public string NewStyleWindowTitleStringKey => IsCreatingNewStyle ? NewStyleTitle : RenameStyleTitle;

        /// <summary>
        /// A new style starts as a linked paragraph style with id -1, matching the default
        /// StyleTypeLinkedParagraph selection.
        /// </summary>
        private static DocumentStyleInfo NewStyleDocumentStyleInfo(string styleName) =>
            new DocumentStyleInfo(-1)
            {
                name = styleName,
                linkedStyle = true,
                paragraphStyle = true
            };

        /// <summary>
        /// Must follow every replacement of StylePropertiesEditor, so that the typed editor views
        /// and the drawer are rebuilt against the new editor.
        /// </summary>
        private void RefreshEditorsCache()
        {
            _spanStylePropertiesEditor = null;
            _paragraphStylePropertiesEditor = null;
            _previewDrawer = null;
        }

        private void CreateParagraphStylePropertiesEditor(bool linked)
        {
            StylePropertiesEditor = EditorView.createParagraphStylePropertiesEditor(linked);
            RefreshEditorsCache();
        }

        private void CreateSpanStylePropertiesEditor()
        {
            StylePropertiesEditor = EditorView.createSpanStylePropertiesEditor();
            RefreshEditorsCache();
        }

        /// <summary>
        /// A new style may become any of the three types. An existing paragraph style may move from
        /// plain to linked but never back, a character style stays a character style, and any other
        /// type yields null.
        /// </summary>
        private List<string> GetStyleTypeValuesList()
        {
            if (IsCreatingNewStyle)
            {
                _styleTypeSelectedValue = StyleTypeLinkedParagraph;
                return new List<string> { StyleTypeParagraph, StyleTypeSpan, StyleTypeLinkedParagraph };
            }
            if (StylePropertiesEditor.getStyleType() == StyleType.ParagraphStyle)
            {
                return ParagraphStylePropertiesEditor.isLinked() ? new List<string> { StyleTypeLinkedParagraph } : new List<string> { StyleTypeParagraph, StyleTypeLinkedParagraph };
            }
            return StylePropertiesEditor.getStyleType() == StyleType.SpanStyle ? new List<string> { StyleTypeSpan } : null;
        }

        /// <summary>
        /// The current style's own item is swapped in by id for an existing style, or placed first
        /// for a new one, so the selection setter can recognise it by reference.
        /// </summary>
        private List<StyleListItem> GetFollowingParagraphStyles()
        {
            var returnList = new List<StyleListItem>();
            returnList.AddRange(WordDocumentViewModel.GetAllStyleListItems().Select(documentStyleInfo => new StyleListItem(documentStyleInfo)));

            if (IsCreatingNewStyle)
            {
                returnList.Insert(0, CurrentStyleListItem);
            }
            else
            {
                var currentStyleIndex = returnList.FindIndex(styleListItem => styleListItem.StyleId == CurrentStyleListItem.StyleId);
                if (currentStyleIndex != -1)
                {
                    returnList[currentStyleIndex] = CurrentStyleListItem;
                }
            }
            return returnList;
        }

        /// <summary>
        /// The default "no base" item is always first, followed by whatever getPossibleBaseStyleIds
        /// allows for this style id and type.
        /// </summary>
        private List<StyleListItem> GetBasedOnStyles()
        {
            var returnList = new List<StyleListItem> {DefaultBasedOnStyleListItem};
            var documentStyles = WordDocumentViewModel.MainWordDocument.getDocumentStyles();
            var possibleBaseStyleIds = documentStyles.getPossibleBaseStyleIds(CurrentStyleListItem.StyleId, CurrentStyleType).ToList();
            returnList.AddRange(possibleBaseStyleIds.Select(possibleBaseStyleId => new StyleListItem(documentStyles.styleInfoById(possibleBaseStyleId))));

            return returnList;
        }

        /// <summary>
        /// The sub-editor is handed to the style editor first, so the style editor and
        /// CurrentParagraphProperties share one editor. The type switch passes false because it
        /// raises its own notifications afterwards.
        /// </summary>
        public void ApplyParagraphPropertiesViewModel(ParagraphPropertiesViewModel vm, bool notifyChanged = true)
        {
            ParagraphPropertiesEditor = vm.ParagraphPropertiesEditor;
            CurrentParagraphProperties = vm;
            if (notifyChanged)
                NotifyPropertyChanged("CurrentParagraphProperties");
        }

        /// <summary>
        /// Same pattern as the paragraph version: the font view model's span editor becomes the
        /// style editor's span editor.
        /// </summary>
        public void ApplyFontPropertiesViewModel(FontPropertiesViewModel vm, bool notifyChanged = true)
        {
            SpanPropertiesEditor = vm.SpanPropertiesEditor;
            CurrentFontProperties = vm;
            if (notifyChanged)
                NotifyPropertyChanged("CurrentFontProperties");
        }

        private void UpdatePreview(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only changes to a property named "Value" trigger a render; other property changes on
            // the watched objects are ignored.
            if (args.PropertyName.Equals("Value"))
            {
                UpdatePreview();
            }
        }

        /// <summary>
        /// Built on SpanPropertiesEditor, so it must run after the style editor and its cache are
        /// current.
        /// </summary>
        private void CreateFontPropertiesVM()
        {
            CurrentFontProperties = new FontPropertiesViewModel(WordDocumentViewModel, EditorView, SpanPropertiesEditor, false)
            {
                EditFont =
                {
                    CanUnsetValue = false
                }
            };
        }

        private void CreateParagraphPropertiesVM()
        {
            CurrentParagraphProperties = new ParagraphPropertiesViewModel(WordDocumentViewModel, EditorView, ParagraphPropertiesEditor);
        }

        /// <summary>
        /// The list view model receives UpdatePreview as a callback and also triggers it when a new
        /// list is defined; a list type change re-raises the StyleEditListsViewModel property.
        /// </summary>
        private void CreateStyleEditListVM()
        {
            StyleEditListsViewModel = new StyleEditListsViewModel(
                EditorView,
                WordDocumentViewModel,
                ParagraphStylePropertiesEditor,
                UpdatePreview);
            StyleEditListsViewModel.OnListTypeChanged += () =>
            {
                NotifyPropertyChanged("StyleEditListsViewModel");
            };
            StyleEditListsViewModel.OnNewListDefined += UpdatePreview;
        }

        /// <summary>
        /// The handlers are attached to the objects of the current font view model, so every path
        /// that swaps that model calls this method again for the new instance.
        /// </summary>
        private void AttachFontHandlers()
        {
            CurrentFontProperties.EditFont.PropertyChanged += (obj, args) =>
            {
                UpdatePreview(args);
            };
            CurrentFontProperties.FontColor.PropertyChanged += (obj, args) =>
            {
                UpdatePreview(args);
            };
            CurrentFontProperties.FontSize.PropertyChanged += (obj, args) =>
            {
                UpdatePreview(args);
            };
        }

        private void AttachParagraphHandlers()
        {
            CurrentParagraphProperties.AlignmentInDialog.PropertyChanged += (obj, args) =>
            {
                UpdatePreview(args);
            };
        }

        private WBEStyleEditorPreviewDrawer CreatePreviewDrawer() =>
            WordDocumentViewModel.MainWordDocument.getStyleEditorPreviewDrawerForStyleEditor(StylePropertiesEditor,
                PreviewText, PreviewDisplayType, PreviewWidth, PreviewHeight, PreviewTopMargin, PreviewLeftMargin);

        /// <summary>
        /// The font view model is always built. Paragraph and list view models are built only for
        /// new or paragraph styles, so for an existing character style CurrentParagraphProperties
        /// and StyleEditListsViewModel stay null.
        /// </summary>
        private void Init()
        {
            CreateFontPropertiesVM();
            AttachFontHandlers();
            if (IsCreatingNewStyle || IsParagraphStyle)
            {
                CreateParagraphPropertiesVM();
                AttachParagraphHandlers();
                CreateStyleEditListVM();
            }
        }

        /// <summary>
        /// Commits the editor's pending changes through the EditorView; the callers in this class
        /// discard the result.
        /// </summary>
        public EditorView.ApplyStylePropertiesResult ApplyStyleProperties() =>
            EditorView.applyStyleProperties(StylePropertiesEditor);

        public void RenameStyle()
        {
            // Skipped when the name is back to its initial value and the editor reports no other
            // change.
            if (StyleName == InitialStyleName && !StylePropertiesEditor.isChanged())
            {
                return;
            }
            ApplyStyleProperties();
        }

        public void CreateNewStyle() =>
            ApplyStyleProperties();

        /// <summary>
        /// Sets the gallery flag and commits it immediately, without waiting for the dialog to
        /// close.
        /// </summary>
        public void SetStyleGalleryVisible(bool visible)
        {
            StylePropertiesEditor.isQFormat.setValue(visible);
            ApplyStyleProperties();
        }

        /// <summary>
        /// A call made while a render is being awaited returns at once and is dropped rather than
        /// queued. The await resumes on the calling context, so PreviewImage is set there.
        /// </summary>
        public async void UpdatePreview()
        {
            if (_isPreviewTaskRunning) return;
            _isPreviewTaskRunning = true;
            PreviewImage = await PreviewImageTask;
            _isPreviewTaskRunning = false;
        }

        public void Dispose()
        {
            // Only the list view model is disposed; it is null when Init skipped it.
            StyleEditListsViewModel?.Dispose();
        }

        #region Commands

        public ICommand UpdatePreviewCommand => _updatePreviewCommand ?? (_updatePreviewCommand = new DelegateCommand(arg => UpdatePreview()));

        public ICommand OpenParagraphCommand => _openParagraphCommand ?? (_openParagraphCommand = new DelegateCommand(unused =>
        {
            // The dialog edits a clone, so cancelling leaves the current state untouched. On OK
            // the clone becomes current and needs fresh preview handlers.
            var oldParagraphPropertiesVM = CurrentParagraphProperties.Clone();
            oldParagraphPropertiesVM.ShouldApplyTabsOnSet = false;
            var paragraphPropertiesDialog = new ParagraphPropertiesDialog(false)
            {
                DataContext = oldParagraphPropertiesVM
            };
            if (paragraphPropertiesDialog.ShowDialog() == true)
            {
                ApplyParagraphPropertiesViewModel(oldParagraphPropertiesVM);
                AttachParagraphHandlers();
                UpdatePreview();
            }
        }));

        public ICommand OpenFontCommand => _openFontCommand ?? (_openFontCommand = new DelegateCommand(unused =>
        {
            // The font dialog edits a clone; on OK the clone replaces the current font view model
            // and the handlers are reattached to it.
            var clonedFontProperties = CurrentFontProperties.Clone();
            var fontDialog = new Dialogs.FontEdit.FontDialog(false)
            {
                DataContext = clonedFontProperties
            };
            if (fontDialog.ShowDialog() == true)
            {
                ApplyFontPropertiesViewModel(clonedFontProperties);
                AttachFontHandlers();
                UpdatePreview();
            }
        }));

        public ICommand OpenTabsCommand => _openTabsCommand ?? (_openTabsCommand = new DelegateCommand(unused =>
        {
            // The tabs dialog binds to the clone's tab stop view model with the clone's text
            // direction; on OK the whole clone is applied, without a preview refresh.
            var cloneParagraphPropertiesVM = CurrentParagraphProperties.Clone();
            cloneParagraphPropertiesVM.ShouldApplyTabsOnSet = false;
            cloneParagraphPropertiesVM.TabStopsViewModel.FlowDirection = cloneParagraphPropertiesVM.RtlFlowDirection;
            var tabStopsDialog = new TabStopsDialog
            {
                DataContext = cloneParagraphPropertiesVM.TabStopsViewModel
            };
            if (tabStopsDialog.ShowDialog() == true)
            {
                ApplyParagraphPropertiesViewModel(cloneParagraphPropertiesVM);
                AttachParagraphHandlers();
            }
        }));

        public ICommand OpenLanguageCommand => _openLanguageCommand ?? (_openLanguageCommand = new DelegateCommand(unused =>
        {
            // Takes the first set code among Latin, complex and East Asian; if none is set, or the
            // code is 0 or less, the current input language is used instead.
            var textLanguageCode = CurrentFontProperties.LanguageCodeLatin.Value
                ?? CurrentFontProperties.LanguageCodeComplex.Value
                ?? CurrentFontProperties.LanguageCodeEastAsia.Value
                ?? -1;
            if (textLanguageCode <= 0)
            {
                textLanguageCode = WordWindow.CurrentInputLanguageCode;
            }

            List<string> enumerable;
            // The dialog lists the spell checker's supported languages, or an empty list when the
            // checker fails to initialise.
            using (var windowsSpellChecker = WindowsSpellChecker.create())
            {
                if (windowsSpellChecker.isInitializedOk())
                {
                    using (var supportedLanguages = windowsSpellChecker.getSupportedLanguages())
                    {
                        enumerable = supportedLanguages.ToList();
                    }
                }
                else
                {
                    enumerable = new List<string>();
                }
            }

            var viewModel = new LanguageDialogViewModel(enumerable,
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<OfficeSuite.Settings.ISharedSettingsRepository>(),
                    WordBEDotNet.availableIsoLanguageCodes())
            {
                TextLanguageCode = textLanguageCode
            };
            if (new LanguageDialog(false)
            {
                DataContext = viewModel
            }.ShowDialog().Value)
            {
                // The chosen language is applied only when the dialog returns true.
                var selectedLanguage = viewModel.SelectedLanguage;
                CurrentFontProperties.SetLanguageCode(selectedLanguage.IsoName, selectedLanguage.LangCode);
            }
        }));

        public ICommand IncreaseIndentCommand => _increaseIndentCommand ?? (_increaseIndentCommand = new DelegateCommand(unused =>
        {
            // Indent changes go straight to the paragraph style editor, bypassing
            // CurrentParagraphProperties.
            ParagraphStylePropertiesEditor.increaseIndent();
            UpdatePreview();
        }));

        public ICommand DecreaseIndentCommand => _decreaseIndentCommand ?? (_decreaseIndentCommand = new DelegateCommand(unused =>
        {
            ParagraphStylePropertiesEditor.decreaseIndent();
            UpdatePreview();
        }));

        public ICommand SetLineSpacingCommand => _setLineSpacingCommand ?? (_setLineSpacingCommand = new DelegateCommand(param =>
        {
            // Parses with the invariant culture, so "1.5" reads as 1.5 whatever the UI locale. If
            // parsing fails the spacing is left unchanged, but the preview is still refreshed.
            if (float.TryParse(param.ToString(), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var lineSpacing))
            {
                CurrentParagraphProperties.LineSpaceRules.Value = lineSpacing;
            }
            UpdatePreview();
        }));

        #endregion
    }
}
