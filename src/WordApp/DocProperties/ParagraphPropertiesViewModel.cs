/*
 * Exposes the formatting of the selected paragraphs for binding. It wraps one
 * ParagraphPropertiesEditor from the EditorView, and each paragraph attribute is a lazily created
 * property view model bound to a field of that editor. Changes go back to the document through the
 * editor's applyParagraphProperties, mostly via the document's async task runner with the
 * change-command flag. Update refreshes the editor from the current selection and then re-derives
 * the spacing bounds, the subscribers, the tab stops, the list flags and the text transform. The
 * instance releases its paragraph editor on Dispose or ReleaseParagraphProperties.
 */
using MiraLor;
using Prism.Events;
using quarefen.wordbe;
using OfficeSuite.Wpf.Controls.Rulers;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using WordApp.DocProperties.Paragraph.ViewModels;
using WordApp.ViewModels;
using WordApp.ViewModels.Mouse;
using System.ComponentModel;
using OfficeSuite.DependencyInjection;

namespace WordApp.DocProperties
{
    public class ParagraphPropertiesViewModel : BasePropertiesViewModel, IPropertyUpdateCollection, IStyleProperty, IDisposable
    {
        public BulletsAndNumberingViewModel BulletsAndNumberingViewModel => _documentViewModel.BulletsAndNumberingViewModel;

        /// <summary>
        /// Builds its own paragraph editor from the editor view, passing the flag straight to
        /// createParagraphPropertiesEditor.
        /// </summary>
        public ParagraphPropertiesViewModel(WordDocumentViewModel documentViewModel, EditorView editor, bool readOnlyStartPosProperties = true)
            : this(documentViewModel, editor, editor.createParagraphPropertiesEditor(readOnlyStartPosProperties))
        {
        }

        /// <summary>
        /// When true, every assignment to Tabs applies the whole paragraph editor to the document
        /// at once. When false, tab changes stay in the editor until ApplyTabs is called.
        /// </summary>
        public bool ShouldApplyTabsOnSet { get; set; } = true;

        /// <summary>
        /// The spacing bounds are reset before any property view model can read the editor. The
        /// list editor is created with UpdateLists as its callback, and UpdateLists then sets the
        /// initial list flags. Unlike the indent commands, the three list commands are built once
        /// and cached.
        /// </summary>
        public ParagraphPropertiesViewModel(WordDocumentViewModel documentViewModel, EditorView editor, ParagraphPropertiesEditor paragraphPropertiesEditor)
            : base(documentViewModel)
        {
            _editor = editor;
            _paragraphPropertiesEditor = paragraphPropertiesEditor;
            UpdatePropertiesEditorAfterRefreshFromLibrary();
            _applyOrRemoveBulletListCommand = new MouseCommandCancelingDelegateCommand(param =>
            {
                // `as bool?` turns any argument that is not a bool into null, which
                // ApplyOrRemoveBulletList handles like true for the last-list lookup and like
                // false when applying.
                ApplyOrRemoveBulletList(param as bool?);
            });
            _applyOrRemoveNumberListCommand = new MouseCommandCancelingDelegateCommand(param =>
            {
                ApplyOrRemoveNumberList(param as bool?);
            });
            _applyOrRemoveMultiLevelListCommand = new MouseCommandCancelingDelegateCommand(param =>
            {
                ApplyOrRemoveMultiLevelList(param as bool?);
            });
            // UpdateLists is handed over so the list editor can refresh the three list flags
            // itself.
            _listEditor = ListsEditorFactory.GetListsEditor(_editor, UpdateLists);
            UpdateLists();
        }

        #region Commands

        private const int Level = 0;

        private bool _isBulletList;
        private bool _isMultilevelList;
        private bool _isNumberList;
        private DelegateCommand _applyOrRemoveBulletListCommand;
        private DelegateCommand _applyOrRemoveNumberListCommand;
        private DelegateCommand _applyOrRemoveMultiLevelListCommand;
        private readonly IListsEditor _listEditor;

        /// <summary>
        /// Every read of this property creates a new command. Its action awaits the indent change
        /// on the document's task runner.
        /// </summary>
        public ICommand IncreaseIndentCommand
        {
            get
            {
                return new DelegateCommand(async arg =>
                {
                    await IncreaseIndent();
                });
            }
        }

        public ICommand DecreaseIndentCommand
        {
            get
            {
                return new DelegateCommand(async arg =>
                {
                    await DecreaseIndent();
                });
            }
        }

        /// <summary>
        /// Calls the editor directly, so removing a list skips CallAsyncAction and its
        /// change-command flag.
        /// </summary>
        public ICommand RemoveList
        {
            get
            {
                return new DelegateCommand(arg =>
                {
                    _editor.removeList();
                });
            }
        }

        public ICommand ApplyOrRemoveBulletListCommand
        {
            get { return _applyOrRemoveBulletListCommand; }
        }

        public ICommand ApplyOrRemoveNumberListCommand
        {
            get { return _applyOrRemoveNumberListCommand; }
        }

        public ICommand ApplyOrRemoveMultiLevelListCommand
        {
            get { return _applyOrRemoveMultiLevelListCommand; }
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool or a "True"/"False" string, and it turns null into
        /// false. The command is enabled only while change commands may run.
        /// </summary>
        public ICommand ApplyRightToLeftCommand =>
            new DelegateCommand(arg => ApplyRightToLeft(Convert.ToBoolean(arg)),
                    _ => _documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand));

        /// <summary>
        /// This setter and the IsNumberList and IsMultilevelList setters notify only on a real
        /// change. UpdateLists sets all three from a single numbering type, so at most one of them
        /// is true.
        /// </summary>
        public bool IsBulletList
        {
            get { return _isBulletList; }
            set
            {
                if (_isBulletList != value)
                {
                    _isBulletList = value;
                    NotifyPropertyChanged("IsBulletList");
                }
            }
        }

        public bool IsNumberList
        {
            get { return _isNumberList; }
            set
            {
                if (_isNumberList != value)
                {
                    _isNumberList = value;
                    NotifyPropertyChanged("IsNumberList");
                }
            }
        }

        public bool IsMultilevelList
        {
            get
            {
                return _isMultilevelList;
            }
            set
            {
                if (_isMultilevelList != value)
                {
                    _isMultilevelList = value;
                    NotifyPropertyChanged("IsMultilevelList");
                }
            }
        }

        /// <summary>
        /// Backing field of the lazily created command below; it stays null until
        /// ApplyParagraphPropertiesCommand is first read.
        /// </summary>
        public ICommand _applyParagraphPropertiesCommand;
        public ICommand ApplyParagraphPropertiesCommand => _applyParagraphPropertiesCommand ??
                    (_applyParagraphPropertiesCommand = new MouseCommandCancelingDelegateCommand(arg => ApplyParagraphProperties()));

        #endregion
        /// <summary>
        /// Reacts only to changes of the Value property; every other property name is ignored.
        /// </summary>
        private void BulletsAndNumbering_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AnyPropertyViewModel<int, int, int>.ValueProperty)
            {
                UpdateLists();
            }
        }
        #region Private Methods

        private TabStopsViewModel _tabStopsViewModel;
        /// <summary>
        /// Created lazily from a tabs accessor over this instance. Update assigns null, which drops
        /// the cached instance and raises a notification, so the next read builds a fresh one from
        /// the refreshed editor.
        /// </summary>
        public TabStopsViewModel TabStopsViewModel
        {
            get => _tabStopsViewModel ??= new TabStopsViewModel(TabsAccessorFactory.GetTabsAccessor(this));
            set
            {
                _tabStopsViewModel = value;
                NotifyPropertyChanged(nameof(TabStopsViewModel));
            }
        }
        

        /// <summary>
        /// A temporary SectionPropertiesViewModel for the main text exists only to supply its
        /// section editor to validate. The using block disposes it as soon as the result is
        /// obtained.
        /// </summary>
        public InputParagraphValidation ValidateParagraphProperties()
        {
            InputParagraphValidation validationResult;
            using (var sectionPropertiesViewModel = new SectionPropertiesViewModel(_documentViewModel.MainTextViewModel, _editor, false))
            {
                validationResult = _paragraphPropertiesEditor.validate(sectionPropertiesViewModel.SectionPropertiesEditor);
            }
            return validationResult;
        }

        /// <summary>
        /// An async void wrapper, so the apply step can be passed as a plain callback to commands
        /// and property view models.
        /// </summary>
        private async void ApplyParagraphProperties()
        {
            await ApplyParagraphPropertiesTask();
        }

        /// <summary>
        /// Applies every field of the paragraph editor to the document through the task runner,
        /// under the change-command flag.
        /// </summary>
        public async Task ApplyParagraphPropertiesTask()
        {
            await CallAsyncAction(
                () =>
                {
                    _editor.applyParagraphProperties(_paragraphPropertiesEditor);
                });
        }

        public void SaveAsDefaults(WordDocumentViewModel documentViewModel)
        {
            documentViewModel.SaveDefaultProperties(_paragraphPropertiesEditor);
        }

        /// <summary>
        /// After this call the editor is null. Tabs tolerates that through `?.`, but Update, Clone,
        /// GetStyleID and the property getters read the editor directly, so they need it not yet
        /// released.
        /// </summary>
        public void ReleaseParagraphProperties()
        {
            _paragraphPropertiesEditor?.Dispose();
            _paragraphPropertiesEditor = null;
        }

        private Transform GetTextTransform(TextDirectionProperty textDirection, bool isRTL)
        {
            // An angle of exactly 0 keeps Transform.Identity, which avoids creating a
            // RotateTransform object.
            double angle = WordBasePresenterViewModel.GetRotationFromDirection(textDirection);
            Transform rotateTransform = (angle == 0.0) ? Transform.Identity : new RotateTransform(angle);

            if (isRTL)
            {
                // TransformGroup applies its children in order: a horizontal mirror (scale -1, 1)
                // comes first, then the rotation. For example, RTL text at 90 degrees is flipped
                // left-to-right and then turned 90 degrees.
                var textTransformations = new TransformGroup();
                var mirrorTransform = new ScaleTransform(-1, 1);
                textTransformations.Children.Add(mirrorTransform);
                textTransformations.Children.Add(rotateTransform);
                rotateTransform = textTransformations;
            }

            return rotateTransform;
        }

        /// <summary>
        /// Load library changes the max values for padding after so we need to set them back
        /// </summary>
        private void UpdatePropertiesEditorAfterRefreshFromLibrary()
        {
            // Int32.MaxValue leaves the spacing fields with no practical upper bound. This runs in
            // the constructor and again after each refreshParagraphPropertiesEditor call in
            // Update.
            _paragraphPropertiesEditor.spaceAfter.setMaxValue(Int32.MaxValue);
            _paragraphPropertiesEditor.spaceBefore.setMaxValue(Int32.MaxValue);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The order matters. The editor is refreshed from the selection first, and the bounds are
        /// re-set right after. Subscribers then update against the refreshed values. The tab stops,
        /// list flags and transform are derived from the new state after that. The two space
        /// notifications come last because those values depend on SpaceBefore and SpaceAfter.
        /// </summary>
        public void Update()
        {
            _editor.refreshParagraphPropertiesEditor(_paragraphPropertiesEditor);
            UpdatePropertiesEditorAfterRefreshFromLibrary();
            UpdateProperties();
            TabStopsViewModel = null;
            UpdateLists();
            var textDirectionProperty = _editor.getSelection().getStartCursor().getTextDirection();
            // RTL counts as on only when rightToLeft has an initial value and that value is true;
            // a missing initial value counts as false.
            bool isRTL = _paragraphPropertiesEditor.rightToLeft.hasInitialValue()
                ? _paragraphPropertiesEditor.rightToLeft.initialValue()
                : false;
            TextTransformation = GetTextTransform(textDirectionProperty, isRTL);

            NotifyPropertyChanged(nameof(CanAddParagraphSpaceBefore));
            NotifyPropertyChanged(nameof(CanAddParagraphSpaceAfter));
        }

        #region IDisposable Support
        /// <summary>
        /// Both the explicit path and the finalizer path release the paragraph editor.
        /// disposedValue makes every later call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                ReleaseParagraphProperties();
                disposedValue = true;
            }
        }

        ~ParagraphPropertiesViewModel()
        {
            Dispose(false);
        }

        // Code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // The editor has already been released, so the finalizer would have nothing left to
            // do.
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion

        #region IPropertyUpdateCollection implementation and related

        /// <summary>
        /// Always reports that it can execute; nothing is checked.
        /// </summary>
        public bool CanExecute() => true;

        #endregion

        private FloatPropertyViewModel _leftIndent;
        private FloatPropertyViewModel _rightIndent;
        private FirstLineIndentPropertyViewModel _firstLineIndent;
        private IntPropertyViewModel _alignment;
        private IntPropertyViewModel _alignmentInDialog;
        private IntPropertyViewModel _spaceBefore;
        private IntPropertyViewModel _spaceAfter;
        private LineSpacingPropertyViewModel _lineSpaceRules;
        private IntPropertyViewModel _shadePattern;
        private IntPropertyViewModel _bulletsAndNumbering;
        private IntPropertyViewModel _listId;
        private TogglePropertyViewModel _contextualSpacing;
        private TogglePropertyViewModel _rightToLeft;
        private TogglePropertyViewModel _keepNext;
        private TogglePropertyViewModel _keepLines;
        private TogglePropertyViewModel _pageBreakBefore;
        private TogglePropertyViewModel _widowAndOrphanControl;
        private BorderPropertyViewModel _topBorder;
        private BorderPropertyViewModel _bottomBorder;
        private BorderPropertyViewModel _leftBorder;
        private BorderPropertyViewModel _rightBorder;
        private BorderPropertyViewModel _betweenBorder;
        private BorderPropertyViewModel _barBorder;

        /// <summary>
        /// Returns -1 when the editor holds no style id value.
        /// </summary>
        public int GetStyleID () => _paragraphPropertiesEditor.styleId.hasValue() ? _paragraphPropertiesEditor.styleId.value() : -1;

        /// <summary>
        /// Each property view model is created on first access and then cached. Each one is tied to
        /// a field of the current editor instance and gated by CanApplyProperty. Because Update
        /// refreshes that same editor object, the cached view models keep following the selection.
        /// </summary>
        public FloatPropertyViewModel LeftIndent => _leftIndent ??
                        (_leftIndent = new FloatPropertyViewModel("LeftIndent", this, null, _paragraphPropertiesEditor.leftIndent, CanApplyProperty));

        public FloatPropertyViewModel RightIndent => _rightIndent ??
                        (_rightIndent = new FloatPropertyViewModel("RightIndent", this, null, _paragraphPropertiesEditor.rightIndent, CanApplyProperty));

        /// <summary>
        /// Gets both the first-line and the left indent fields, so the first-line value can be
        /// handled relative to the left indent.
        /// </summary>
        public FirstLineIndentPropertyViewModel FirstLineIndent => _firstLineIndent ?? (_firstLineIndent =
                        new FirstLineIndentPropertyViewModel("FirstLineIndent", this, _paragraphPropertiesEditor.firstLineIndent,
                        _paragraphPropertiesEditor.leftIndent, CanApplyProperty));

        /// <summary>
        /// Unlike most of these view models, Alignment and LineSpaceRules pass
        /// ApplyParagraphProperties as the third argument instead of null.
        /// </summary>
        public IntPropertyViewModel Alignment => _alignment ??
                        (_alignment = new IntPropertyViewModel("Alignment", this, ApplyParagraphProperties, _paragraphPropertiesEditor.alignment, CanApplyProperty));

        /// <summary>
        /// Bound to the same alignment field as Alignment, but it is given null where Alignment
        /// passes ApplyParagraphProperties.
        /// </summary>
        public IntPropertyViewModel AlignmentInDialog => _alignmentInDialog ??
                        (_alignmentInDialog = new IntPropertyViewModel("AlignmentInDialog", this, null, _paragraphPropertiesEditor.alignment, CanApplyProperty));

        public IntPropertyViewModel SpaceBefore => _spaceBefore ?? (_spaceBefore =
           new IntPropertyViewModel("SpaceBefore", this, null, _paragraphPropertiesEditor.spaceBefore, CanApplyProperty));

        public IntPropertyViewModel SpaceAfter => _spaceAfter ?? (_spaceAfter =
            new IntPropertyViewModel("SpaceAfter", this, null, _paragraphPropertiesEditor.spaceAfter, CanApplyProperty));

        /// <summary>
        /// A single view model covers both the line-space rule field and the line-spacing field.
        /// </summary>
        public LineSpacingPropertyViewModel LineSpaceRules => _lineSpaceRules ?? (_lineSpaceRules =
                        new LineSpacingPropertyViewModel("LineSpaceRule", this, ApplyParagraphProperties, _paragraphPropertiesEditor.lineSpaceRule, _paragraphPropertiesEditor.lineSpacing, CanApplyProperty));

        public IntPropertyViewModel ShadePattern => _shadePattern ??
                        (_shadePattern = new IntPropertyViewModel("ShadePattern", this, null, _paragraphPropertiesEditor.shadePattern, CanApplyProperty));

        /// <summary>
        /// Its own PropertyChanged is subscribed once, when the view model is created. From then
        /// on, each Value change re-reads the list flags through UpdateLists.
        /// </summary>
        public IntPropertyViewModel BulletsAndNumbering
        {
            get
            {
                if (_bulletsAndNumbering == null)
                {
                    _bulletsAndNumbering = (new IntPropertyViewModel("BulletsAndNumbering", this, null, _paragraphPropertiesEditor.bulletsAndNumbering, CanApplyProperty));
                    _bulletsAndNumbering.PropertyChanged += BulletsAndNumbering_PropertyChanged;
                }
                return _bulletsAndNumbering;
            }
        }
        public IntPropertyViewModel ListId => _listId ??
                        (_listId = new IntPropertyViewModel("ListId", this, null, _paragraphPropertiesEditor.listId, CanApplyProperty));

        public TogglePropertyViewModel ContextualSpacing => _contextualSpacing ?? (_contextualSpacing =
            new TogglePropertyViewModel("ContextualSpacing", this, null, _paragraphPropertiesEditor.contextualSpacing, CanApplyProperty));

        public TogglePropertyViewModel RightToLeft => _rightToLeft ?? (_rightToLeft =
            new TogglePropertyViewModel("RightToLeft", this, null, _paragraphPropertiesEditor.rightToLeft, CanApplyProperty));

        /// <summary>
        /// Reading this creates RightToLeft if needed. Any value other than true, including null,
        /// gives LeftToRight.
        /// </summary>
        public FlowDirection RtlFlowDirection
        {
            get
            {
                return RightToLeft?.Value == true ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Sets the toggle and then applies all paragraph properties, not only the direction.
        /// </summary>
        private void ApplyRightToLeft(bool param)
        {
            RightToLeft.Value = param;
            ApplyParagraphProperties();
        }

        public TogglePropertyViewModel KeepNext => _keepNext ?? (_keepNext =
            new TogglePropertyViewModel("KeepNext", this, null, _paragraphPropertiesEditor.keepNext, CanApplyProperty));

        public TogglePropertyViewModel KeepLines => _keepLines ?? (_keepLines =
            new TogglePropertyViewModel("KeepLines", this, null, _paragraphPropertiesEditor.keepLines, CanApplyProperty));

        public TogglePropertyViewModel PageBreakBefore => _pageBreakBefore ?? (_pageBreakBefore =
            new TogglePropertyViewModel("PageBreakBefore", this, null, _paragraphPropertiesEditor.pageBreakBefore, CanApplyProperty));

        public TogglePropertyViewModel WidowAndOrphanControl => _widowAndOrphanControl ?? (_widowAndOrphanControl =
            new TogglePropertyViewModel("WidowAndOrphanControl", this, null, _paragraphPropertiesEditor.widowAndOrphanControl, CanApplyProperty));

        public BorderPropertyViewModel topBorder => _topBorder ??
                        (_topBorder = new BorderPropertyViewModel("topBorder", this, _paragraphPropertiesEditor.topBorder, CanApplyProperty));

        public BorderPropertyViewModel bottomBorder => _bottomBorder ??
            (_bottomBorder = new BorderPropertyViewModel("bottomBorder", this, _paragraphPropertiesEditor.bottomBorder, CanApplyProperty));

        public BorderPropertyViewModel leftBorder => _leftBorder ??
            (_leftBorder = new BorderPropertyViewModel("leftBorder", this, _paragraphPropertiesEditor.leftBorder, CanApplyProperty));

        public BorderPropertyViewModel rightBorder => _rightBorder ??
            (_rightBorder = new BorderPropertyViewModel("rightBorder", this, _paragraphPropertiesEditor.rightBorder, CanApplyProperty));

        public BorderPropertyViewModel betweenBorder => _betweenBorder ??
            (_betweenBorder = new BorderPropertyViewModel("betweenBorder", this, _paragraphPropertiesEditor.betweenBorder, CanApplyProperty));

        public BorderPropertyViewModel barBorder => _barBorder ??
            (_barBorder = new BorderPropertyViewModel("barBorder", this, _paragraphPropertiesEditor.barBorder, CanApplyProperty));

        /// <summary>
        /// Stays Identity until the first Update computes the real transform. SetProperty raises
        /// the change notification.
        /// </summary>
        private Transform _textTransformation = Transform.Identity;
        public Transform TextTransformation
        {
            get => _textTransformation;
            set => SetProperty(ref _textTransformation, value);
        }

        /// <summary>
        /// Returns null once the editor has been released. The setter writes the tab changes into
        /// the editor first and applies them only if ShouldApplyTabsOnSet is true.
        /// </summary>
        public TabElementVector Tabs
        {
            get
            {
                return _paragraphPropertiesEditor?.getTabs();
            }
            set
            {
                _paragraphPropertiesEditor?.applyTabChanges(value);
                if (ShouldApplyTabsOnSet)
                {
                    ApplyTabs();
                }
            }
        }

        /// <summary>
        /// Applies every paragraph property synchronously, not just the tabs, and bypasses the task
        /// runner and its flags.
        /// </summary>
        public void ApplyTabs()
        {
            _editor.applyParagraphProperties(_paragraphPropertiesEditor);
        }

        private async Task IncreaseIndent()
        {
            await CallAsyncAction(
               () =>
               {
                   _editor.increaseIndentation();
               });
        }

        private async Task DecreaseIndent()
        {
            await CallAsyncAction(
               () =>
               {
                   _editor.decreaseIndentation();
               });
        }

        /// <summary>
        /// The indent edits and the apply and list edits share this path. Each action runs through
        /// callAsyncTask with the change-command flag under one fixed name.
        /// </summary>
        private async Task CallAsyncAction(Action action)
        {
            await _documentViewModel.callAsyncTask(action, CommandTypeFlags.ChangeCommand, "ApplyParagraphPropertiesAsynTask");
        }

        /// <summary>
        /// With false, the list is always removed through ApplyOrRemoveList. With true or null, the
        /// stored last bullet-list action is replayed first, and it runs synchronously outside the
        /// task runner. Only when no such action exists does ApplyOrRemoveList run, receiving true
        /// for true and false for null.
        /// </summary>
        private async void ApplyOrRemoveBulletList(bool? shouldApply)
        {
            if (shouldApply == false || !TryToInsertLastListType(EditorView.NumberingType.Bullet))
            {
                await CallAsyncAction(
                () =>
                {
                    BulletsAndNumberingViewModel.ApplyOrRemoveList(_listEditor, _editor, shouldApply == true, EditorView.NumberingType.Bullet);
                });
            }
        }

        /// <summary>
        /// Follows the same steps as the bullet case, but for the numbering type.
        /// </summary>
        private async void ApplyOrRemoveNumberList(bool? shouldApply)
        {
            if (shouldApply == false || !TryToInsertLastListType(EditorView.NumberingType.Numbering))
            {
                await CallAsyncAction(
                () =>
                {
                    BulletsAndNumberingViewModel.ApplyOrRemoveList(_listEditor, _editor, shouldApply == true, EditorView.NumberingType.Numbering);
                });
            }
        }

        /// <summary>
        /// Never looks at the last inserted list, so multi-level lists always go through
        /// ApplyOrRemoveList.
        /// </summary>
        private async void ApplyOrRemoveMultiLevelList(bool? shouldApply)
        {
            await CallAsyncAction(
                () =>
                {
                    BulletsAndNumberingViewModel.ApplyOrRemoveList(_listEditor, _editor, shouldApply == true, EditorView.NumberingType.MultiLevel);
                });
        }

        /// <summary>
        /// LastInsertedListCommand is keyed by numbering type. When a key matches, its action is
        /// invoked immediately and true is returned.
        /// </summary>
        private bool TryToInsertLastListType(EditorView.NumberingType numberingType)
        {
            if(DocumentViewModel.LastInsertedListCommand.TryGetValue(numberingType,out Action action))
            {
                action.Invoke();
                return true;
            }
            return false;
        }

        private void UpdateLists()
        {
            // A single numbering type is read, so exactly one flag is set, or none when the type
            // matches none of the three.
            var numberingType = _editor.getCurrentNumberingType();
            IsBulletList = (numberingType == EditorView.NumberingType.Bullet);
            IsNumberList = (numberingType == EditorView.NumberingType.Numbering);
            IsMultilevelList = (numberingType == EditorView.NumberingType.MultiLevel);
        }
        #region Parameters

        /// <summary>
        /// The paragraphPropertyEditor.
        /// <summary>
        private ParagraphPropertiesEditor _paragraphPropertiesEditor;
        public ParagraphPropertiesEditor ParagraphPropertiesEditor => _paragraphPropertiesEditor;

        /// <summary>
        /// The editor of the text active.
        /// <summary>
        private EditorView _editor;

        #endregion

        /// <summary>
        /// The copy wraps its own cloned editor and rebuilds its property view models lazily. Its
        /// constructor also resets the spacing bounds and reads the list flags. The copy releases
        /// its editor only through its own Dispose.
        /// </summary>
        public ParagraphPropertiesViewModel Clone()
        {
            var parEditor = _paragraphPropertiesEditor.clone();
            return new ParagraphPropertiesViewModel(DocumentViewModel, _editor, parEditor);
        }

        /// <summary>
        /// True only when the spacing is exactly 0. Update raises the notification for this value
        /// and for CanAddParagraphSpaceAfter.
        /// </summary>
        public bool CanAddParagraphSpaceBefore => SpaceBefore.Value == 0;

        public bool CanAddParagraphSpaceAfter => SpaceAfter.Value == 0;
        private bool disposedValue = false; // To detect redundant calls
    }
}
