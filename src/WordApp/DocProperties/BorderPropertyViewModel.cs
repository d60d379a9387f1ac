/*
 * Exposes one border option as three bindable parts, Style, Size and BorderColor, all read from
 * and written back to a single BorderOptionalProperty. Getters return null when there is no
 * property or it holds no value. Each setter edits a Border and stores the whole border again, so
 * changing one part keeps the other two. Update re-announces all three parts after the base
 * refresh.
 */
using System;
using quarefen.wordbe;

namespace WordApp.DocProperties
{
    public class BorderPropertyViewModel : AnyPropertyViewModel<BorderOptionalProperty, int?,
        ToggleDelegate>
    {
        /// <summary>
        /// Passes null as the base delegate, so changes here go only through the property setters
        /// below.
        /// </summary>
        public BorderPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            BorderOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, null, valueGetter, canSetValue)
        {
        }

        public BorderStyle? Style
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasValue())
                    return _valueGetter.value().getStyle();

                return null;
            }
            set
            {
                // A null Style is ignored, so this setter cannot clear the style and the border
                // stays as it was; Size behaves the same way.
                if (value != null)
                {
                    // value is called with a new Border as its argument, the edited border is
                    // written back with setValue, and only then is the change announced.
                    Border border = _valueGetter.value(new Border());
                    border.setStyle(value.Value);
                    _valueGetter.setValue(border);
                    NotifyPropertyChanged("Style");
                }
            }
        }

        public int? Size
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasValue())
                    return _valueGetter.value().getSize();

                return null;
            }
            set
            {
                if (value != null)
                {
                    Border border = _valueGetter.value(new Border());
                    border.setSize(value.Value);
                    _valueGetter.setValue(border);
                    NotifyPropertyChanged("Size");
                }
            }
        }

        public EditColor BorderColor
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasValue())
                    return _valueGetter.value().getColor();
                return null;
            }
            set
            {
                // Unlike Style and Size, there is no null check here, so a null colour is passed
                // straight to setColor.
                Border border = _valueGetter.value(new Border());
                border.setColor(value);
                _valueGetter.setValue(border);
                NotifyPropertyChanged("BorderColor");
            }
        }

        public bool HasThreeState
        {
            get
            {
                // True only when the property reports isUnsetable, which is what lets the property
                // show a third, unset state.
                if (_valueGetter != null && _valueGetter.isUnsetable()) return true;
                return false;
            }
        }

        public override void Update()
        {
            base.Update();
            NotifyPropertyChanged("Style");
            NotifyPropertyChanged("BorderColor");
            NotifyPropertyChanged("Size");
        }
    }
}
