/*
 * View models for boolean document properties. ToggleDuoPropertyViewModel pairs a property with a
 * separate opposite-state property and keeps both from being true by forcing the other side to
 * false. TogglePropertyViewModel wraps a single property and runs its delegate on Execute. In
 * both, null means unset, which is only reported when the property can be unset.
 */
using quarefen.wordbe;
using System;

namespace WordApp.DocProperties
{
    public class ToggleDuoPropertyViewModel :
       AnyPropertyViewModel<BoolOptionalProperty, bool?, ToggleDelegate>
    {
        /// <summary>
        /// The property name raised with PropertyChanged when NotValue may have changed.
        /// </summary>
        public static readonly string NotValueProperty = "NotValue";
        /// <summary>
        /// When this is null, the NotValue getter negates Value instead.
        /// </summary>
        BoolOptionalProperty _notValueGetter;
        /// <param name="propertyName">the name of the property</param>
        /// <param name="notifyUpdate">document class that has the updateViewModels method</param>
        /// <param name="notValueGetter">object that can return a value/set a value for the opposite state</param>
        /// <param name="valueGetter">object that can return a value/set a value</param>
        public ToggleDuoPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            BoolOptionalProperty notValueGetter, BoolOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, null, valueGetter, canSetValue)
        {
            _notValueGetter = notValueGetter;
        }

        public bool? NotValue
        {
            get
            {
                if (_notValueGetter != null)
                {
                    // Three-state mode follows the main getter's isUnsetable and applies here too.
                    // In two-state mode, the stored value is returned even if it is unset.
                    return (_notValueGetter != null
                        && (!HasThreeState
                        || !_notValueGetter.isValueUnset()))
                        ? _notValueGetter.value() : ((bool?)null);
                }
                else
                {
                    bool? retVal = Value;
                    return retVal == null ? (bool?)null : (!(bool)retVal);
                }
            }
            set
            {
                // Clearing either side goes through Value, which unsets both getters.
                if (value == null)
                {
                    Value = null;
                }
                else
                {
                    _notValueGetter.setValue((bool)value);
                    bool? realValue = Value;
                    // Setting NotValue true while Value is true or unset forces Value to false.
                    // Setting NotValue false while Value is unset also fixes Value at false.
                    // Example: with Value true, setting NotValue true makes Value false. Value's
                    // setter then sees NotValue true and value false, matches neither case, and
                    // the chain stops after one hop.
                    if ((realValue != false && ((bool)value) == true) ||
                       (realValue == null && ((bool)value) == false))
                    {
                        Value = false;
                    }
                    else
                    {
                        // No cascade happened, so the notifications that Value's setter would
                        // raise are raised here.
                        NotifyPropertyChanged(ValueProperty);
                        NotifyPropertyChanged(NotValueProperty);
                    }

                }
            }
        }

        public override bool? Value
        {
            get
            {
                if (_valueGetter != null)
                {
                    return (_valueGetter != null
                       && (!HasThreeState
                       || !_valueGetter.isValueUnset()))
                       ? _valueGetter.value() : ((bool?)null);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_valueGetter != null)
                {
                    if (value == null)
                    {
                        _valueGetter.unsetValue();
                        _notValueGetter.unsetValue();
                    }
                    else
                    {
                        _valueGetter.setValue((bool)value);
                        bool? realValue = NotValue;
                        // Mirrors the NotValue rule. Example: setting Value false while NotValue
                        // is unset makes NotValue false. The NotValue setter sees Value false,
                        // matches neither case and only notifies.
                        if ((realValue != false && ((bool)value) == true) ||
                             (realValue == null && ((bool)value) == false))
                        {
                            NotValue = false;
                        }
                    }
                }

                NotifyPropertyChanged(ValueProperty);
                NotifyPropertyChanged(NotValueProperty);
            }
        }

        /// <summary>
        /// True only when the main property supports being unset. Otherwise Value never returns
        /// null while a getter exists.
        /// </summary>
        public bool HasThreeState
        {
            get
            {
                if (_valueGetter != null && _valueGetter.isUnsetable())
                    return true;

                return false;
            }
        }

        public override void Update()
        {
            base.Update();
            // A change for NotValue follows the base update so bindings to the opposite state
            // refresh too.
            NotifyPropertyChanged(NotValueProperty);
        }
    }

    /// <summary>
    /// This is a viewmodel for a switch type property.
    /// </summary>
    public class TogglePropertyViewModel : AnyPropertyViewModel<BoolOptionalProperty, bool?, ToggleDelegate>
    {
        /// <summary>
        /// Create a TogglePropertyViewModel
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="notifyUpdate">document class that has the updateViewModels method</param>
        /// <param name="t">the delegate to be called when the button is clicked</param>
        /// <param name="valueGetter">object that can return a value/set a value</param>
        public TogglePropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            ToggleDelegate t, BoolOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
        }

        public override bool? Value
        {
            get
            {
                // Returns null when there is no getter, or in three-state mode when the value is
                // unset.
                return (_valueGetter != null
                    && (!HasThreeState
                    || !_valueGetter.isValueUnset()))
                    ? _valueGetter.value() : ((bool?)null);
            }
            set
            {
                if (_valueGetter != null)
                {
                    if (value == null)
                    {
                        _valueGetter.unsetValue();
                    }
                    else
                    {
                        _valueGetter.setValue((bool)value);
                    }
                }
                // Runs even without a getter, so listeners are notified on every assignment.
                Update();
            }
        }

        public bool HasThreeState
        {
            get
            {
                if (_valueGetter != null && _valueGetter.isUnsetable())
                    return true;

                return false;
            }
        }

        public override void Execute(object parameter)
        {
            if (_t != null)
            {
                // Invoked with no argument; base.Execute follows either way.
                _t();
            }

            base.Execute(parameter);
        }
    }
}
