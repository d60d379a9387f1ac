using System;
using MiraLor;
using quarefen.wordbe;
using QuareFen.Wpf;

namespace WordApp.DocProperties
{
    /// <summary>
    /// The line spacing of the paragraph: a multiple of single lines under the automatic rule, or
    /// a size in points under the "at least" and "exactly" rules. Setting Value (from the ribbon's
    /// 1.0, 1.5, 2.0 ...) chooses the automatic rule; Execute stores its parameter the same way and
    /// runs the apply delegate.
    /// </summary>
    public class LineSpacingPropertyViewModel : AnyPropertyViewModel<FloatOptionalProperty, float?, Delegate>
    {
        /// <summary>The rule under which the spacing is a multiple of single lines.</summary>
        private const int AutoRule = 0;

        private readonly IntOptionalProperty _ruleGetter;

        public LineSpacingPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, Delegate t,
            IntOptionalProperty ruleGetter, FloatOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
            _ruleGetter = ruleGetter;
        }

        /// <summary>
        /// The spacing; a value set here is a multiple of lines, so the rule becomes automatic.
        /// Null clears both the spacing and the rule.
        /// </summary>
        public override float? Value
        {
            get => _valueGetter?.hasValue() != true ? (float?)null : _valueGetter.value();
            set
            {
                if (_valueGetter != null)
                {
                    if (!value.HasValue)
                    {
                        _valueGetter.unsetValue();
                        _ruleGetter?.unsetValue();
                    }
                    else if (!float.IsNaN(value.Value))
                    {
                        _valueGetter.setValue(value.Value);
                        _ruleGetter?.setValue(AutoRule);
                    }
                }
                Update();
            }
        }

        public override void Execute(object parameter)
        {
            float spacing;
            if (parameter != null && ConvertUtils.ValueOf(parameter, out spacing))
            {
                Value = spacing;
            }

            switch (_t)
            {
                case ToggleDelegate toggle:
                    toggle();
                    break;
                case Action action:
                    action();
                    break;
            }
            base.Execute(parameter);
        }
    }
}
