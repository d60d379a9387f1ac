/*
 * Presents a paragraph's first-line indent as a choice of None, First line or Hanging plus a
 * positive amount, but stores it as one signed first-line value and a left indent. A hanging
 * indent is stored as a negative first-line value, with the left indent pushed out by the same
 * amount. LeftIndentValue and FirstLineIndentValue add or subtract HangingDelta so the user sees
 * the unshifted numbers. The chosen list item is cached in _selectedItem and resynced from the
 * stored sign whenever it is read or a value is set.
 */
using quarefen.wordbe;
using OfficeSuite.Localization;
using System;
using System.ComponentModel;

namespace WordApp.DocProperties
{
    public class FirstLineIndentPropertyViewModel : AnyPropertyViewModel<FloatOptionalProperty, float?, ToggleDelegate>
    {
        public enum FirstLineIndent
        {
            None,
            FirstLine,
            Hanging
        };

        private FloatOptionalProperty _leftIndent;
        private FloatOptionalProperty _firstLineIndent;
        private int? _selectedItem;

        /// <summary>
        /// Item order must match the FirstLineIndent enum, because SelectedListItem casts the
        /// selected index straight to that enum.
        /// </summary>
        private readonly BindingList<string> _valuesList = new BindingList<string>
        {
            LocalizersRegistry.Localize("ParagraphDialog_FirstLineIndentNone"),
            LocalizersRegistry.Localize("ParagraphDialog_FirstLineIndentFirstLine"),
            LocalizersRegistry.Localize("ParagraphDialog_FirstLineIndentHanging")
        };

        /// <summary>
        /// The base gets no setter delegate and no value getter; the two indent properties kept
        /// here take their place, and Value reads _firstLineIndent instead.
        /// </summary>
        public FirstLineIndentPropertyViewModel(
            string propertyName, 
            IPropertyUpdateCollection notifyUpdate, 
            FloatOptionalProperty firstLineIndent, FloatOptionalProperty leftIndent, Predicate<object> canSetValue) : 
            base(propertyName, notifyUpdate, null, null, canSetValue)
        {
            _firstLineIndent = firstLineIndent;
            _leftIndent = leftIndent;
        }

        public override float? Value
        {
            // Null when the first-line property is missing or unset; a negative number means a
            // hanging indent.
            get => _firstLineIndent?.hasValue() != true ? (float?)null : _firstLineIndent.value();
            set
            {
                if (_firstLineIndent != null)
                {
                    if (!value.HasValue)
                    {
                        _firstLineIndent.unsetValue();
                    }
                    else
                    {
                        _firstLineIndent.setValue(value.Value);
                        // Only a non-null value resyncs the selection; unsetting leaves
                        // _selectedItem as it was until the next SelectedListItem read clears it.
                        SyncSelectedRuleItem(Value);
                    }
                }
            }
        }

        public float? FirstLineIndentValue
        {
            get => Value == null ? null : (float?)Math.Abs(Value.Value);
            set
            {
                // The left indent is written before Value changes, because LeftIndentValue still
                // subtracts the old HangingDelta. Example: stored left 720 and first line -360
                // show a left of 360; setting 200 stores left 560 and first line -200, so the
                // shown left stays at 360.
                if (IsHanging && value != null)
                    _leftIndent.setValue(LeftIndentValue.GetValueOrDefault() + value.Value);

                Value = !IsHanging ? value : -value;

                Update();
            }
        }

        public float? LeftIndentValue
        {
            // In hanging mode the stored left indent includes HangingDelta, which is subtracted
            // here and added back by the setter.
            get => _leftIndent?.hasValue() != true ? (float?)null : IsHanging ? _leftIndent.value() - HangingDelta : _leftIndent.value();
            set
            {
                if (value == null)
                {
                    _leftIndent.unsetValue();
                }
                else if (IsHanging)
                {
                    _leftIndent.setValue(value.Value + HangingDelta);
                }
                else
                {
                    _leftIndent.setValue(value.Value);
                }

                Update();
            }
        }

        /// <summary>
        /// Magnitude of the stored first-line indent, read with value(0f); it is the amount by
        /// which hanging mode shifts the stored left indent.
        /// </summary>
        private float HangingDelta => Math.Abs(_firstLineIndent.value(0f));

        /// <summary>
        /// An explicit selection wins over the stored sign, so picking Hanging while the amount is
        /// zero still counts as hanging.
        /// </summary>
        public bool IsHanging
        {
            get
            {
                if (_selectedItem == null ) 
                {
                    // no selection so we need to do it based on actual value
                    if(_firstLineIndent.hasValue() && _firstLineIndent.value() < 0)
                        return true;
                }
                else
                {
                    // from selection
                    if(_selectedItem == (int)FirstLineIndent.Hanging)
                        return true;
                }
                
                return false;
            }
        }

        private void SyncSelectedRuleItem(float? val)
        {
            if (val == null)
            {
                _selectedItem = null;
                return;
            }

            // Values within 0.00001 of zero count as zero. They set None only when nothing was
            // chosen yet, so a user who picked First line or Hanging with a zero amount keeps that
            // choice.
            if (Math.Abs(val.Value) < 0.00001)
            {
                if (_selectedItem == null)
                    _selectedItem = (int)FirstLineIndent.None;
            }
            else if (_selectedItem != (int)FirstLineIndent.FirstLine && val > 0f)
                _selectedItem = (int)FirstLineIndent.FirstLine;
            else if (_selectedItem != (int)FirstLineIndent.Hanging && val < 0f)
                _selectedItem = (int)FirstLineIndent.Hanging;
        }

        public BindingList<string> ValuesList => _valuesList;

        public int? SelectedListItem
        {
            get
            {
                // Reading resyncs from the stored sign first, so this getter can change
                // _selectedItem as a side effect.
                SyncSelectedRuleItem(Value);
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;

                // With no stored first-line value, only the selection changes. Otherwise both
                // values are converted so that the shown left indent stays the same.
                if (_firstLineIndent.hasValue())
                {
                    switch ((FirstLineIndent)_selectedItem.Value)
                    {
                        case FirstLineIndent.None:
                            // Leaving hanging mode removes the shift from the left indent;
                            // HangingDelta is read before the first-line value is overwritten.
                            if (_firstLineIndent.value() < 0)
                                _leftIndent.setValue(_leftIndent.value() - HangingDelta);
                            _firstLineIndent.setValue(0f);
                            break;
                        case FirstLineIndent.FirstLine:
                            if (_firstLineIndent.value() < 0)
                                _leftIndent.setValue(_leftIndent.value() - HangingDelta);
                            _firstLineIndent.setValue(Math.Abs(_firstLineIndent.value()));
                            break;
                        case FirstLineIndent.Hanging:
                            {
                                if (_firstLineIndent.value() > 0)
                                    _leftIndent.setValue(_leftIndent.value() + HangingDelta);
                                _firstLineIndent.setValue( - Math.Abs(_firstLineIndent.value()));
                            }
                            break;
                    }
                }
                //refresh the combobox text
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedListItem));
            }
        }

        /// <summary>
        /// Besides the base refresh, announces the three derived properties so that bindings to
        /// them re-read after any indent change.
        /// </summary>
        public override void Update()
        {
            base.Update();
            NotifyPropertyChanged(nameof(FirstLineIndentValue));
            NotifyPropertyChanged(nameof(LeftIndentValue));
            NotifyPropertyChanged(nameof(SelectedListItem));
        }
    }
}
