using System;
using quarefen.wordbe;
using QuareFen.Wpf;

namespace WordApp.DocProperties
{
    /// <summary>
    /// A nullable integer bound to an optional document property. Execute stores the value it is
    /// given and then runs the apply delegate: a SetIntValueDelegate gets the new value (only when
    /// the property changed), a delegate without parameters (ToggleDelegate, Action) is simply
    /// run, and an Action&lt;object&gt; gets the command parameter.
    /// </summary>
    public class IntPropertyViewModel : AnyPropertyViewModel<IntOptionalProperty, int?, Delegate>
    {
        public IntPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, Delegate t,
            IntOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
        }

        public override int? Value
        {
            get => _valueGetter?.hasValue() != true ? (int?)null : _valueGetter.value();
            set
            {
                if (_valueGetter != null)
                {
                    // Null clears the property.
                    if (!value.HasValue)
                    {
                        _valueGetter.unsetValue();
                    }
                    else
                    {
                        _valueGetter.setValue(value.Value);
                    }
                }
                Update();
            }
        }

        public int? MinValue
        {
            get
            {
                if (_valueGetter != null)
                {
                    return _valueGetter.hasMinValue() ? (int?)_valueGetter.minValue() : null;
                }
                return null;
            }
        }

        public int? MaxValue
        {
            get
            {
                if (_valueGetter != null)
                {
                    return _valueGetter.hasMaxValue() ? (int?)_valueGetter.maxValue() : null;
                }
                return null;
            }
        }

        /// <summary>
        /// A parameter that reads as an integer is stored first; then the apply delegate runs
        /// (see the class summary).
        /// </summary>
        public override void Execute(object parameter)
        {
            if (parameter != null && !(_t is Action<object>))
            {
                int outValue = 0;
                if (ConvertUtils.ValueOf(parameter, ref outValue))
                {
                    Value = outValue;
                }
            }

            switch (_t)
            {
                case SetIntValueDelegate setValue:
                    // Only a changed, non-null value is sent, so re-entering the same value
                    // makes no undoable edit.
                    if (Value != null && _valueGetter.isChanged())
                    {
                        setValue(Value.Value);
                    }
                    break;
                case ToggleDelegate toggle:
                    toggle();
                    break;
                case Action action:
                    action();
                    break;
                case Action<object> actionWithParameter:
                    actionWithParameter(parameter);
                    break;
            }
            base.Execute(parameter);
        }
    }
}
