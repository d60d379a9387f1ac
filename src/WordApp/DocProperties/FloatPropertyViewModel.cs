/*
 * Binds one optional float document property to a view. Value reads and writes the property held
 * in _valueGetter, and MinValue and MaxValue expose its optional bounds. Execute turns a command
 * parameter into a new value and passes it to the setter delegate _t only when the property
 * reports a change.
 */
using System;
using quarefen.wordbe;
using QuareFen.Wpf;

namespace WordApp.DocProperties
{
    public class FloatPropertyViewModel : AnyPropertyViewModel<FloatOptionalProperty, float?, SetFloatValueDelegate>
    {
        public FloatPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, SetFloatValueDelegate t, FloatOptionalProperty valueGetter, Predicate<object> canSetValue) : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
        }

        public override float? Value
        {
            get => _valueGetter?.hasValue() != true ? (float?)null : _valueGetter.value();
            set
            {
                // A null value unsets the property and NaN is ignored; Update runs in every case,
                // even when _valueGetter is null.
                if (_valueGetter != null)
                {
                    if (!value.HasValue)
                    {
                        _valueGetter.unsetValue();
                    }
                    else if (!float.IsNaN(value.Value))
                    {
                        _valueGetter.setValue(value.Value);
                    }
                }
                Update();
            }
        }
        public float? MinValue
        {
            get
            {
                if (_valueGetter != null)
                {
                    return _valueGetter.hasMinValue() ? (float?)_valueGetter.minValue() : null;
                }
                return null;
            }
            
        }
        public float? MaxValue
        {
            get
            {
                if (_valueGetter != null)
                {
                    return _valueGetter.hasMaxValue() ? (float?)_valueGetter.maxValue() : null;
                }
                return null;
            }
        }

        public override void Execute(object parameter)
        {
            if (_t != null && parameter != null)
            {
                // The parameter is converted to a float and stored through Value before the
                // delegate check, so _t receives the converted number.
                float outValue = 0;
                ConvertUtils.ValueOf(parameter, out outValue);
                Value = outValue;
            }
            if (_t != null)
            {
                // Value is non-null only when _valueGetter exists and has a value, so isChanged is
                // never called on a null getter; an unchanged value does not reach _t.
                if ((Value != null) && _valueGetter.isChanged())
                {
                    _t(Value.Value);
                }
            }
            base.Execute(parameter);
        }
    }
}
