/*
 * Exposes a document's table styles as two selectable lists, custom first and built-in second,
 * plus the table-look bit flags as boolean properties. At most one item stays selected across both
 * lists: selecting in one list clears the other. Each selection change is re-raised as
 * SelectedStyleChanged with the resolved TableStyleInfo and the current look. Changing a flag
 * writes the look back to the styles object, updates both collections and restores the prior
 * selection. Update pulls selection and look from the document model in the other direction.
 */
using System;
using quarefen.wordbe;
using System.Collections.Generic;
using OfficeSuite.Localization;

namespace WordApp
{
    public class TableStylesViewModel : MiraLor.ViewModelBase
    {
        WBETableStyles _tableStyles;
        TableStylesCollection _builtInStyles;
        TableStylesCollection _customStyles;
        List<TableStylesSetViewModel> _allStyles;
        /// <summary>
        /// Cached table-look bit mask; only the TblLook setter writes it back to _tableStyles.
        /// </summary>
        int _tblLook;

        public event Action<TableStyleInfo, int> SelectedStyleChanged;

        public TableStylesViewModel(WBETableStyles tableStyles)
        {
            RefreshTableStyles(tableStyles);
        }

        public void RefreshTableStyles(WBETableStyles tableStyles)
        {
            this._tableStyles = tableStyles;

            this._tblLook = tableStyles.getTblLook();

            _builtInStyles = new TableStylesCollection(tableStyles, false);
            _customStyles = new TableStylesCollection(tableStyles, true);

            // Index 0 is always the custom set and index 1 the built-in set; SetSelection,
            // GetSelectedStyle, the selection handler and TblLook all rely on this order.
            this._allStyles = new List<TableStylesSetViewModel>(2)
            {
            new TableStylesSetViewModel(LocalizersRegistry.Localize("CustomStylesHeader"), _customStyles),
            new TableStylesSetViewModel(LocalizersRegistry.Localize("BuildInStylesHeader"), _builtInStyles)
            };

            _allStyles[0].PropertyChanged += TableStylesViewModel_PropertyChanged;
            _allStyles[1].PropertyChanged += TableStylesViewModel_PropertyChanged;

            _allStyles[0].SelectedStyleChanged += TableStylesViewModel_SelectedStyleChanged;
            _allStyles[1].SelectedStyleChanged += TableStylesViewModel_SelectedStyleChanged;

            NotifyStylesChanged();
        }

        void TableStylesViewModel_SelectedStyleChanged()
        {
            if (SelectedStyleChanged != null) {
                SelectedStyleChanged(GetSelectedStyle(), TblLook);
            }
        }

        public void SetSelection(int idx, bool inCustomStyles)
        {
            if (inCustomStyles) {
                // idx indexes the chosen list's Styles directly, so it must lie within that list.
                _allStyles[0].SetSelection(_allStyles[0].Styles[idx]);
            }
            else {
                _allStyles[1].SetSelection(_allStyles[1].Styles[idx]);
            }
        }

        public TableStyleInfo GetSelectedStyle()
        {
            // The custom selection is checked first; each Id is resolved against the matching
            // collection on _tableStyles.
            if (_allStyles[0].SelectedStyleItem != null) {
                return _tableStyles.customStyle(_allStyles[0].SelectedStyleItem.Id);
            }
            if (_allStyles[1].SelectedStyleItem != null) {
                return _tableStyles.builtInStyle(_allStyles[1].SelectedStyleItem.Id);
            }
            return null;
        }

        private void TableStylesViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Keeps a single selection across both lists: a non-null selection in one set clears
            // the other, while clearing one leaves the other as it is.
            if (e.PropertyName == nameof(TableStylesSetViewModel.SelectedStyleItem)) {
                if (sender == _allStyles[0]) {
                    if (_allStyles[0].SelectedStyleItem != null) {
                        _allStyles[1].SetSelection(null);
                    }
                }
                else {
                    if (_allStyles[1].SelectedStyleItem != null) {
                        _allStyles[0].SetSelection(null);
                    }
                }
            }
        }

        public int TblLook {
            get {
                return _tblLook;
            }

            private set {
                if (_tblLook != value) {
                    // The selections are captured first and set again after both collections are
                    // updated and re-announced; SelectedStyleChanged then reports the style under
                    // the new look.
                    TableStylesCollectionItem s0 = _allStyles[0].SelectedStyleItem;
                    TableStylesCollectionItem s1 = _allStyles[1].SelectedStyleItem;

                    this._tblLook = value;
                    _tableStyles.setTblLook(value);

                    _builtInStyles.Update();
                    _customStyles.Update();
                    NotifyStylesChanged();

                    _allStyles[0].SetSelection(s0);
                    _allStyles[1].SetSelection(s1);

                    if (SelectedStyleChanged != null) {
                        SelectedStyleChanged(GetSelectedStyle(), TblLook);
                    }
                }
            }

        }

        private void NotifyStylesChanged()
        {
            NotifyPropertyChanged(nameof(BuiltInStyles));
            NotifyPropertyChanged(nameof(CustomStyles));
            NotifyPropertyChanged(nameof(AllStyles));
        }

        public bool ApplyFirstRowFormating {
            get {
                return GetTblLook(TblLookProperty.APPLY_FIRST_ROW_FORMATING);
            }

            set {
                SetTblLook(TblLookProperty.APPLY_FIRST_ROW_FORMATING, value);
            }
        }

        public bool ApplyLastRowFormating {
            get {
                return GetTblLook(TblLookProperty.APPLY_LAST_ROW_FORMATING);
            }

            set {
                SetTblLook(TblLookProperty.APPLY_LAST_ROW_FORMATING, value);
            }
        }

        public bool ApplyFirstColumnFormating {
            get {
                return GetTblLook(TblLookProperty.APPLY_FIRST_COLUMN_FORMATING);
            }

            set {
                SetTblLook(TblLookProperty.APPLY_FIRST_COLUMN_FORMATING, value);
            }
        }

        public bool ApplyLastColumnFormating {
            get {
                return GetTblLook(TblLookProperty.APPLY_LAST_COLUMN_FORMATING);
            }

            set {
                SetTblLook(TblLookProperty.APPLY_LAST_COLUMN_FORMATING, value);
            }
        }

        public bool ApplyRowBandingFormatting {
            get {
                // The stored bit means banding is off, so the property inverts both ways: a set
                // bit reads false, and assigning true clears the bit.
                return !GetTblLook(TblLookProperty.DO_NOT_APPLY_ROW_BANDING_FORMATTING);
            }

            set {
                SetTblLook(TblLookProperty.DO_NOT_APPLY_ROW_BANDING_FORMATTING, !value);
            }
        }

        public bool ApplyColumnBandingFormatting {
            get {
                return !GetTblLook(TblLookProperty.DO_NOT_APPLY_COLUMN_BANDING_FORMATING);
            }

            set {
                SetTblLook(TblLookProperty.DO_NOT_APPLY_COLUMN_BANDING_FORMATING, !value);
            }
        }

        private void NotifyTableLook()
        {
            NotifyPropertyChanged(nameof(ApplyFirstRowFormating));
            NotifyPropertyChanged(nameof(ApplyLastRowFormating));
            NotifyPropertyChanged(nameof(ApplyFirstColumnFormating));
            NotifyPropertyChanged(nameof(ApplyLastColumnFormating));
            NotifyPropertyChanged(nameof(ApplyRowBandingFormatting));
            NotifyPropertyChanged(nameof(ApplyColumnBandingFormatting));
        }

        public List<TableStylesSetViewModel> AllStyles {
            get { return _allStyles; }
        }

        public TableStylesCollection BuiltInStyles {
            get { return _builtInStyles; }
        }

        public TableStylesCollection CustomStyles {
            get { return _customStyles; }
        }

        #region private

        private bool GetTblLook(int flag)
        {
            // Example: with _tblLook 0x05, flag 0x04 reads true and flag 0x02 reads false.
            return (_tblLook & flag) != 0;
        }

        private void SetTblLook(int flag, bool value)
        {
            if (value) {
                // Goes through the TblLook setter, so a real change updates styles and raises
                // events; rewriting a bit that already has that value does nothing. Example:
                // clearing 0x04 from 0x05 gives 0x01.
                TblLook |= flag;
            }
            else {
                TblLook &= ~flag;
            }
        }

        #endregion

        internal void Update(WordBasePresenterViewModel vm = null)
        {
            // The code is 0 for no selection, otherwise a 1-based index whose sign picks the list:
            // -3 selects custom item 2, and 2 selects built-in item 1.
            int zcb = vm.Model.getSelectedTableStyle(_tableStyles);
            if (zcb != 0) {
                SetSelection(Math.Abs(zcb) - 1, zcb < 0);
            }

            int tl = _tableStyles.getTblLook();
            // Writes the field directly, bypassing the setter, so nothing is written back to
            // _tableStyles and no SelectedStyleChanged is raised here.
            if (tl != _tblLook) {
                _tblLook = tl;
                _builtInStyles.Update();
                _customStyles.Update();
            }

            // The six flag properties are re-announced on every call, even when the look is
            // unchanged.
            NotifyTableLook();
        }
    }
}
