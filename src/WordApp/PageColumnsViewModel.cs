/*
 * Backs a page-columns dialog. PageColumnsViewModel exposes the column type, count, equal widths,
 * line between and one PageColumnDetails row per column, and keeps them in step with a
 * ColumnsEditor (ColEditor) and the section properties in Editor. Each private Impl setter pushes
 * its change into ColEditor, and UpdateColumnDetails then rebuilds every value and row from that
 * editor; the shared _initializing flag stops those rebuilds from pushing back or recursing. Row
 * edits return through ColumnChanged. The public nullable wrappers report null while the loaded
 * sections disagree. Editor, EditorView and ColEditor must be set before LoadSectionProperties,
 * and ApplySectionProperties writes the result back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using quarefen.wordbe;
using MiraLor;
using OfficeSuite.Localization;
using OfficeSuite.Wpf.Controls.Rulers;
using WordApp.ViewModels.Mouse;

namespace WordApp
{
    /// <summary>
    /// One dialog row per column. ColumnNum is 1-based, and width and spacing edits are reported to
    /// the owning view model by 0-based index.
    /// </summary>
    public class PageColumnDetails : ViewModelBase, IPageColumnDetails
    {
        private PageColumnsViewModel _columnsViewModel = null;

        public PageColumnDetails(PageColumnsViewModel columnsViewModel)
        {
            ColumnsViewModel = columnsViewModel;
        }


        public PageColumnsViewModel ColumnsViewModel
        {
            get
            {
                return _columnsViewModel;
            }
            set
            {
                _columnsViewModel = value;
                NotifyPropertyChanged("ColumnsViewModel");
            }
        }

        private int _columnNum;
        public int ColumnNum
        {
            get { return _columnNum; }
            set
            {
                if (_columnNum != value)
                {
                    _columnNum = value;
                    // Automation IDs follow the column number, e.g. ColumnNum 3 gives Width_3 and
                    // Space_3, and are raised along with it.
                    this.WidthAutomationId = string.Format("Width_{0}", value);
                    this.SpaceAutomationId = string.Format("Space_{0}", value);

                    NotifyPropertyChanged("ColumnNum");
                    NotifyPropertyChanged("WidthAutomationId");
                    NotifyPropertyChanged("SpaceAutomationId");
                }
            }
        }

        private int _columnWidth;
        public int ColumnWidth
        {
            get { return _columnWidth; }
            set
            {
                if (_columnWidth != value)
                {
                    _columnWidth = value;
                    NotifyPropertyChanged("ColumnWidth");
                    // ColumnNum 1 maps to index 0. Rows built inside UpdateColumnDetails also
                    // reach this call, but ColumnChanged returns at once while _initializing is
                    // set, so only later user edits reach ColEditor.
                    _columnsViewModel?.ColumnChanged(this.ColumnNum - 1);
                }
            }
        }

        private int _columnSpace;
        public int ColumnSpace
        {
            get { return _columnSpace; }
            set
            {
                if (_columnSpace != value)
                {
                    _columnSpace = value;
                    NotifyPropertyChanged("ColumnSpace");
                    _columnsViewModel?.ColumnChanged(this.ColumnNum - 1);
                }
            }
        }

        /// <summary>
        /// Left at its default, Visible, on every row but the last, which UpdateColumnDetails
        /// hides; the cursor search treats the hidden row as the final column.
        /// </summary>
        public Visibility ColumnSpaceVisible { get; set; }

        public bool Enabled { get; set; }
        public bool EnabledLine { get; set; }
        public string WidthAutomationId { get; private set; }
        public string SpaceAutomationId { get; private set; }
        /// <summary>
        /// Value equality over the row's numbers, flags and owner. The owner is compared with
        /// PageColumnsViewModel.Equals, and two null owners count as equal. Automation IDs are left
        /// out because they follow ColumnNum.
        /// </summary>
        public override bool Equals(object obj)
        {
            PageColumnDetails columnDetails = obj as PageColumnDetails;
            if (columnDetails == null)
                return false;
            return columnDetails.ColumnNum == ColumnNum
                   && columnDetails.ColumnSpace == ColumnSpace
                   && columnDetails.ColumnSpaceVisible == ColumnSpaceVisible
                   && (columnDetails.ColumnsViewModel?.Equals(ColumnsViewModel) ?? ColumnsViewModel == null)
                   && columnDetails.ColumnWidth == ColumnWidth
                   && columnDetails.Enabled == Enabled
                   && columnDetails.EnabledLine == EnabledLine;
        }

        /// <summary>
        /// Hashes the same members Equals compares, with flags and the visibility enum as ints, so
        /// equal rows hash alike.
        /// </summary>
        public override int GetHashCode() => (
            ColumnNum,
            ColumnSpace,
            Convert.ToInt32(ColumnSpaceVisible),
            ColumnsViewModel?.GetHashCode() ?? 0,
            ColumnWidth,
            Convert.ToInt32(Enabled),
            Convert.ToInt32(EnabledLine)
        ).GetHashCode();
    }

    /// <summary>
    /// Snapshot handed out after each rebuild: the equal-width and line flags, the 0-based column
    /// under the moving cursor (-1 with no columns) and the cursor's x position.
    /// </summary>
    public class PageColumnSettings : IPageColumnSettings
    {
        bool _equalColumnWidth;
        bool _lineBetween;
        int _currentPageColumn;
        int _cursorPageX;
        public bool EqualColumnWidth 
        { 
            get 
            {
                return _equalColumnWidth;
            } 
            
            set 
            {
                _equalColumnWidth = value;
            }
        }
        public bool LineBetween 
        {
            get 
            {
                return _lineBetween;
            }
            set 
            {
                _lineBetween = value;
            }
        }
        public int CurrentCursorPageColumn 
        {
            get 
            {
                return _currentPageColumn;
            }
            set 
            {
                if (_currentPageColumn != value)
                { 
                    _currentPageColumn = value;
                }
            }
        }
        public int CursorPageX 
        {
            get
            {
                return _cursorPageX;
            }
            set
            {
                _cursorPageX = value;
            }
        }
    }

    public class ApplyToItem 
    {
        private ColumnApplyToRange _applyToRange;
        public string ItemTitle { get; set; }
        public ColumnApplyToRange ApplyToRange 
        { 
            get
            {
                return _applyToRange;
            }
            set
            {
                if (_applyToRange != value)
                {
                    _applyToRange = value;
                }
            }
        }

        public ApplyToItem(string title, ColumnApplyToRange applyToRange)
        {
            this.ItemTitle = title;
            this.ApplyToRange = applyToRange;
        }

        /// <summary>
        /// Lists that show items by their string form display the localized title.
        /// </summary>
        public override string ToString()
        {
            return ItemTitle;
        }      
    }

    public class PageColumnsViewModel : ViewModelBase
    {
        /// <summary>
        /// Cached on the first read after EditorView is set and never reset, so a later selection
        /// change is not seen.
        /// </summary>
        private bool? _hasTextSelection;
        private quarefen.wordbe.SectionPropertiesPredefinedColumns _columnType;
        private int _numColumns;
        private double _labelColumnWidth;
        /// <summary>
        /// Held for the length of UpdateColumnDetails; meanwhile the Impl setters only store and
        /// notify, and ColumnChanged does nothing.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// True after LoadSectionProperties when the sections read disagree on the count, spacing,
        /// equal widths or line between; while set, the public wrappers may return null.
        /// </summary>
        private bool _loadedMultipleColumns = false;
        private bool _equalColumnWidth = false;
        private PageColumnSettings _pageColumnSettings = null;
        private bool _lineBetween = false;
        private bool _startNewColumn = false;
        private List<ApplyToItem> _applyToItem = null;
        private ApplyToItem _selectedApplyToItem = null;
        private ICommand _columnResizeCmd;
        private BindingList<IPageColumnDetails> _columnDetails;

        public ColumnsEditor ColEditor { get; set; }
        public SectionPropertiesEditor Editor { get; set; }
        public quarefen.wordbe.EditorView EditorView { get; set; }

        public bool HasTextSelection
        {
            get
            {
                if (EditorView == null)
                {
                    return false;
                }
                if (!_hasTextSelection.HasValue)
                {
                    var selection = EditorView.getSelection();
                    _hasTextSelection = !selection.isEmpty();
                }
                return _hasTextSelection.Value;
            }
        }

        /// <summary>
        /// True only for a selection that spans more than one section.
        /// </summary>
        public bool HasSelectedSections
        {
            get
            {
                return HasTextSelection && !EditorView.isSelectionInSingleSection();
            }
        }

        /// <summary>
        /// Reports null only when the column count is mixed and no value has been set since
        /// loading. Editor must not be null here.
        /// </summary>
        public quarefen.wordbe.SectionPropertiesPredefinedColumns? ColumnType
        {
            get 
            { 
                return Editor.columnCount.hasValue() || !LoadedMultipleColumns ? ColumnTypeImpl : (quarefen.wordbe.SectionPropertiesPredefinedColumns?)null; 
            }
            set
            {
                // A null value (mixed state cleared from the UI) falls back to Custom.
                ColumnTypeImpl = value.GetValueOrDefault(quarefen.wordbe.SectionPropertiesPredefinedColumns.Custom);
                // Clearing the mixed flag marks the model changed and re-raises every wrapped
                // property, so they stop showing null.
                LoadedMultipleColumns = false;
            }
        }

        quarefen.wordbe.SectionPropertiesPredefinedColumns ColumnTypeImpl
        { 
            get 
            { 
                return _columnType; 
            }

            // Acts only on a real change. Outside a rebuild it updates ColEditor and rebuilds the
            // rows, and it raises the public name ColumnType for bindings.
            set
            {
                if (_columnType != value)
                {
                    _columnType = value;
                    if (!_initializing)
                    {
                        ColEditor?.setColumnsType(_columnType);
                        UpdateColumnDetails();
                    }
                    NotifyPropertyChanged("ColumnType");
                }
            }
        }

        public int? NumColumns 
        { 
            get 
            {
                return Editor.columnCount.hasValue() || !LoadedMultipleColumns ? NumColumnsImpl : (int?)null;
            }
            set
            {
                // A cleared value becomes 0.
                NumColumnsImpl = value.GetValueOrDefault();
                LoadedMultipleColumns = false;
            }
        }

        int NumColumnsImpl
        {
            get 
            { 
                return _numColumns; 
            }

            set
            {
                if (_numColumns != value)
                {
                    _numColumns = value;
                    if (!_initializing)
                    {
                        ColEditor?.setColumnsCount(_numColumns);
                        UpdateColumnDetails();
                    }
                    NotifyPropertyChanged("NumColumns");
                    // EqualColumnWidthEnabled depends on the count, so it is raised too.
                    NotifyPropertyChanged("EqualColumnWidthEnabled");
                }
            }
        }

        public double LabelColumnWidth
        { 
            get { return _labelColumnWidth; }
            set
            {
                if (_labelColumnWidth != value)
                {
                    _labelColumnWidth = value;
                    NotifyPropertyChanged("LabelColumnWidth");
                }
            }
        }

        /// <summary>
        /// columnIndex is 0-based and must index an existing row. That row's width and spacing go
        /// to ColEditor, and the rows are then rebuilt so they show ColEditor's state after the
        /// update.
        /// </summary>
        public void ColumnChanged(int columnIndex)
        {
            if (_initializing || ColEditor == null)
            {
                return;
            }

            IsChanged = true;
            ColEditor.updateColumn( 
                (uint)columnIndex, 
                ColumnDetailsImpl[columnIndex].ColumnWidth, 
                ColumnDetailsImpl[columnIndex].ColumnSpace);
            UpdateColumnDetails();
        }

        /// <summary>
        /// Copies the ColEditor state into Editor; does nothing without Editor or without
        /// ColEditor.
        /// </summary>
        public void ApplySectionProperties()
        {
            if (Editor == null)
            {
                return;
            }

            ColEditor?.updateEditor(Editor);           
        }

        public void LoadSectionProperties()
        {
            ColEditor?.loadFromEditor(Editor);
            UpdateColumnDetails();
            // Computed after the rebuild. Editor must be non-null, or these reads throw.
            LoadedMultipleColumns = !Editor.equalColumWidths.hasValue()
                || !Editor.columnCount.hasValue()
                || !Editor.columnSpace.hasValue()
                || !Editor.lineBetween.hasValue();
            // Setting LoadedMultipleColumns always sets IsChanged, so this reset must come last
            // for a freshly loaded dialog to count as unchanged.
            IsChanged = false;
        }

        public bool IsChanged { get; set; }

        bool LoadedMultipleColumns
        {
            get
            {
                return _loadedMultipleColumns;
            }
            // Every public wrapper reads this flag, so all of them are raised whenever it is set,
            // even to the same value.
            set
            {
                _loadedMultipleColumns = value;
                IsChanged = true;
                NotifyPropertyChanged("ColumnType");
                NotifyPropertyChanged("NumColumns");
                NotifyPropertyChanged("ColumnDetails");
                NotifyPropertyChanged("LineBetween");
                NotifyPropertyChanged("EqualColumnWidth");
            }
        }

        /// <summary>
        /// Rebuilds all state from the column editor while _initializing is held, so the Impl
        /// setters below store values without pushing back or recursing. A nested call returns at
        /// once.
        /// </summary>
        private void UpdateColumnDetails()
        {
            if (_initializing)
            {
                return;
            }

            _initializing = true;
            
            if (Editor == null)
            {
                _initializing = false;
                return;
            }

            // Without ColEditor, a temporary editor loaded from Editor is used, and its padding
            // changes below are not kept after the method returns.
            var colEditor = ColEditor;
            if (colEditor == null)
            {
                colEditor = new ColumnsEditor();
                colEditor.loadFromEditor(Editor);
            }

            ColumnTypeImpl = colEditor.getColumnsType();
            EqualColumnWidthImpl = colEditor.isEqualColumnWidth();
            LineBetweenImpl = colEditor.isLineBetween();
            // A count of 0 keeps the current _numColumns, which the padding step below then
            // honours.
            if (colEditor.getColumnsCount() > 0)
            {
                NumColumnsImpl = (int)colEditor.getColumnsCount();
            }

            BindingList<IPageColumnDetails> details = new BindingList<IPageColumnDetails>();

            ColumnsEditor.Columns columns = colEditor.getColumns();
            var size = columns.Count;

            for (int i = 0; i < size; i++)
            {
                // With equal widths only the first row is editable; otherwise every row is.
                // Setting ColumnWidth and ColumnSpace here calls ColumnChanged, which returns
                // because _initializing is set.
                details.Add(new PageColumnDetails(this)
                {
                    ColumnNum = i + 1,
                    ColumnWidth = (int)columns[i]._width,
                    ColumnSpace = (int)columns[i]._space,
                    Enabled = !_equalColumnWidth || (i == 0),
                    EnabledLine = this.LineBetweenImpl
                });
            }

            // Pads up to the requested count with columns of the equal width the editor gives for
            // its current spacing, and writes them to colEditor too. Example: 2 stored columns and
            // _numColumns 3 add one row with ColumnNum 3 at index 2.
            if (size < _numColumns)
            {
                int newColumnWidth = (int)colEditor.getEqualColumnWidthForCurrentSpace();
                int columnSpace = colEditor.getColumnsSpace();

                colEditor.setColumnsCount(_numColumns);
                for (int i = size; i < _numColumns; i++)
                {
                    PageColumnDetails currCol = new PageColumnDetails(this)
                    {
                        ColumnNum = i + 1,
                        ColumnWidth = newColumnWidth,
                        ColumnSpace = columnSpace,
                        Enabled = !_equalColumnWidth || (i == 0),
                        EnabledLine = this.LineBetweenImpl
                    };
                    details.Add(currCol);
                    colEditor.updateColumn((uint)i, newColumnWidth, columnSpace);
                }
            }

            if (details.Count > 0)
            {
                // No gap follows the last column, so its spacing field is hidden.
                details.Last().ColumnSpaceVisible = Visibility.Hidden;
            }

            // The count becomes the larger of the two, e.g. 4 stored columns with _numColumns 2
            // give 4, so it matches details.Count for the loop below.
            NumColumnsImpl = Math.Max(_numColumns, size);
            ColumnDetailsImpl = details;

            // Stays -1 only when there are no rows, since the hidden last row always stops the
            // loop.
            int cursorColumn = -1;
            quarefen.wordbe.Cursor cursor = EditorView.getMovingCursor();
            // Positions start at the right margin when the cursor's text runs right to left, and
            // at the left margin otherwise.
            double marginPos = EditorView.isPositionInRightToLeftSpan(cursor.getTextPos()) ? Editor.rightMargin.value(0) :
                Editor.leftMargin.value(0);
            int cursorX = cursor.getX();

            for (int i = 0; i < NumColumnsImpl; i++)
            {
                var currCol = details[i];
                if (currCol.ColumnSpaceVisible == Visibility.Visible)
                {
                    int colWidth = currCol.ColumnWidth;
                    int colSpace = currCol.ColumnSpace;
                    // A column owns half of the gap after it. Example: margin 1440, width 3000,
                    // space 720: a cursor x up to 4800 is in column 0; x 5000 moves the start to
                    // 5160, and column 1 then reaches 8520.
                    if (cursorX <= (marginPos + currCol.ColumnWidth + (currCol.ColumnSpace / 2)))
                    {
                        cursorColumn = i;
                        break;
                    }
                    marginPos += colWidth + colSpace;
                }
                else
                {
                    // The hidden last row takes any cursor beyond every earlier boundary.
                    cursorColumn = NumColumnsImpl - 1;
                    break;
                }
            }           

            // A new snapshot replaces the old one on every rebuild and raises PageColumnSettings.
            PageColumnSettings = new PageColumnSettings
            {
                EqualColumnWidth = EqualColumnWidthImpl,
                LineBetween = LineBetweenImpl,
                CurrentCursorPageColumn = cursorColumn,
                CursorPageX = cursorX
            };

            _initializing = false;
        }

        private int _maxNumColumns = 14;
        public int MaxNumColumns
        {
            get { return _maxNumColumns; }
            set
            {
                _maxNumColumns = value;
                NotifyPropertyChanged("MaxNumColumns");
            }
        }

        public bool? EqualColumnWidth 
        { 
            get 
            { 
                return Editor.equalColumWidths.hasValue() || !LoadedMultipleColumns ? EqualColumnWidthImpl : (bool?)null;
            }
            set
            {
                EqualColumnWidthImpl = value.GetValueOrDefault();
                LoadedMultipleColumns = false;
            }
        }

        bool EqualColumnWidthImpl
        { 
            get 
            { 
                return _equalColumnWidth; 
            }

            // Unlike ColumnTypeImpl, it pushes and rebuilds even when the value is unchanged.
            set
            {
                _equalColumnWidth = value;
                if (!_initializing)
                {
                    ColEditor?.setEqualColumnWidths(_equalColumnWidth);
                    UpdateColumnDetails();
                }

                NotifyPropertyChanged("EqualColumnWidth");
            }
        }

        /// <summary>
        /// True only for two or more columns; NumColumnsImpl raises it on every count change.
        /// </summary>
        public bool EqualColumnWidthEnabled
        {
            get
            {
                return NumColumnsImpl > 1;
            }
        }

        public IPageColumnSettings PageColumnSettings 
        { 
            get 
            { 
                return _pageColumnSettings;
            }
            set
            {
                // The as cast keeps only PageColumnSettings instances; any other
                // IPageColumnSettings is stored as null.
                _pageColumnSettings = value as PageColumnSettings;
                NotifyPropertyChanged("PageColumnSettings");
            }
        }       

        public bool? LineBetween
        { 
            get 
            { 
                return Editor.lineBetween.hasValue() || !LoadedMultipleColumns ? LineBetweenImpl : (bool?)null;
            }
            set
            {
                LineBetweenImpl = value.GetValueOrDefault();
                LoadedMultipleColumns = false;
            }
        }

        bool LineBetweenImpl
        { 
            get { return _lineBetween; }
            set
            {
                _lineBetween = value;
                if (!_initializing)
                {
                    ColEditor?.setLineBetween(_lineBetween);
                    UpdateColumnDetails();
                }
                NotifyPropertyChanged("LineBetween");
            }
        }

        public bool StartNewColumn
        { 
            get { return _startNewColumn; }
            set
            {
                _startNewColumn = value;
            }
        }

        public BindingList<IPageColumnDetails> ColumnDetails
        {
            get 
            {
                return Editor.columnCount.hasValue() || !LoadedMultipleColumns ? ColumnDetailsImpl : null;
            }

            set
            {
                // A null list is replaced by an empty one, so ColumnDetailsImpl is not null after
                // this setter.
                ColumnDetailsImpl = value != null ? value : new BindingList<IPageColumnDetails>();
                LoadedMultipleColumns = false;
            }
        }

        BindingList<IPageColumnDetails> ColumnDetailsImpl
        { 
            get 
            {
                return _columnDetails;
            }

            set
            {
                _columnDetails = value;                
                NotifyPropertyChanged("ColumnDetails");
            }
        }

        public List<ApplyToItem> ApplyToItemList
        {
            get
            {
                // Built once. It depends on the cached HasTextSelection, so later selection
                // changes do not alter it.
                if (_applyToItem == null)
                {
                    _applyToItem = PrepareApplyToItemList();
                }

                return _applyToItem;
            }
        }

        public ApplyToItem SelectedApplyToItem
        {
            get
            {
                // Defaults to the first option on the first read.
                if (_selectedApplyToItem == null && ApplyToItemList != null && ApplyToItemList.Count > 0)
                {
                    _selectedApplyToItem = ApplyToItemList[0];
                }

                return _selectedApplyToItem;
            }
            set
            {
                if (_selectedApplyToItem != value)
                {
                    _selectedApplyToItem = value;
                    NotifyPropertyChanged("SelectedApplyToItem");
                }
            }
        }
        
        public ICommand ColumnResizeCommand
        {
            get
            {
                // Created once and reused, so bindings always see the same command.
                return _columnResizeCmd ?? (_columnResizeCmd = new MouseCommandCancelingDelegateCommand(ApplyResizeColumn)); 
            }
        }
        
        /// <summary>
        /// Compares the dialog values only, not the editors or the column rows. HasSelectedSections
        /// queries EditorView when a selection exists.
        /// </summary>
        public override bool Equals(object obj)
        {
            PageColumnsViewModel columnsViewModel = obj as PageColumnsViewModel;
            if (columnsViewModel == null)
                return false;
            return columnsViewModel.ColumnTypeImpl == ColumnTypeImpl
                   && columnsViewModel.EqualColumnWidthImpl == EqualColumnWidthImpl
                   && columnsViewModel.HasSelectedSections == HasSelectedSections
                   && columnsViewModel.LabelColumnWidth == LabelColumnWidth
                   && columnsViewModel.LineBetweenImpl == LineBetweenImpl
                   && columnsViewModel.MaxNumColumns == MaxNumColumns
                   && columnsViewModel.NumColumnsImpl == NumColumnsImpl
                   && columnsViewModel.StartNewColumn == StartNewColumn;
        }

        /// <summary>
        /// LabelColumnWidth is rounded to an int, so unequal widths such as 2.0 and 2.2 may share a
        /// hash, while equal models still hash alike.
        /// </summary>
        public override int GetHashCode() => (
            Convert.ToInt32(ColumnTypeImpl),
            Convert.ToInt32(EqualColumnWidthImpl),
            Convert.ToInt32(HasSelectedSections),
            Convert.ToInt32(LabelColumnWidth),
            Convert.ToInt32(LineBetweenImpl),
            MaxNumColumns,
            NumColumnsImpl,
            Convert.ToInt32(StartNewColumn)
        ).GetHashCode();

        /// <summary>
        /// With no selection, the options are this section, from this point on and whole document.
        /// A selection within one section offers selected text and whole document, and one across
        /// sections adds selected sections between them. The first entry becomes the default
        /// choice.
        /// </summary>
        List<ApplyToItem> PrepareApplyToItemList()
        {
            var result = new List<ApplyToItem>();
            if (!HasTextSelection)
            {
                result.Add(NewApplyToItem("PageColumns_ThisSection", ColumnApplyToRange.ThisSection));
                result.Add(NewApplyToItem("PageColumns_ThisPointOn", ColumnApplyToRange.ThisPointOn));
                result.Add(NewApplyToItem("PageColumns_WholeDocument", ColumnApplyToRange.WholeDocument));
            }
            else
            {
                if (HasSelectedSections)
                {
                    result.Add(NewApplyToItem("PageColumns_SelectedText", ColumnApplyToRange.SelectedText));
                    result.Add(NewApplyToItem("PageColumns_SelectedSections", ColumnApplyToRange.SelectedSections));
                }
                else
                {
                    result.Add(NewApplyToItem("PageColumns_SelectedText", ColumnApplyToRange.SelectedText));
                }
                result.Add(NewApplyToItem("PageColumns_WholeDocument", ColumnApplyToRange.WholeDocument));
            }
            return result;
        }

        private static ApplyToItem NewApplyToItem(string resource, ColumnApplyToRange range) 
            => new ApplyToItem(LocalizersRegistry.Localize(resource), range);

        /// <summary>
        /// With equal widths, only the first row's spacing is written, as the single spacing for
        /// the section. Otherwise, when Editor holds a column list, every row's width and spacing
        /// replace it. Either way, the rows are then rebuilt.
        /// </summary>
        private void ApplyResizeColumn(object arg)
        {
            if (EqualColumnWidthImpl)
            {
                Editor.columnSpace.setValue(ColumnDetailsImpl[0].ColumnSpace);
                EditorView?.applySectionProperties(Editor);
            }
            else
            {
                if (Editor.columns.hasValue())
                {
                    var columns = new quarefen.wordbe.SectionPropertiesEditor.Columns();
                    foreach (var width in ColumnDetailsImpl)
                    {
                        var c = new quarefen.wordbe.SectionPropertiesEditor.Column(width.ColumnWidth, width.ColumnSpace);
                        columns.Add(c);
                    }

                    Editor.columns.setValue(columns);
                    EditorView?.applySectionProperties(Editor);
                }                               
            }
            UpdateColumnDetails();            
        }        
    }
}
