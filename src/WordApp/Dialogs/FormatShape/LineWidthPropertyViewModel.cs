/*
 * Wraps an optional float line width for two controls at once: a combo of nine preset point
 * weights and a numeric box. A width that is not a preset becomes one extra combo entry. Widths
 * above 6.0 appear under the 6.01 marker entry, while the numeric box keeps the actual value. The
 * Value setter writes into the property, rebuilds the extra entry when needed and re-announces the
 * list and the selection. SelectedLineWeight maps the marker back to the stored custom width.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using QuareFen.Wpf;
using quarefen.wordbe;
using WordApp.DocProperties;

namespace WordApp.Dialogs.FormatShape
{
    public class LineWidthPropertyViewModel : AnyPropertyViewModel<FloatOptionalProperty, float?, ToggleDelegate>
    {
        private FloatOptionalProperty valueGetter;

        /// <summary>
        /// It sits just above lineWeight8, so sorting puts it last. SelectedLineWeight treats it as
        /// a marker for the stored custom width.
        /// </summary>
        private static double lineWeight9 = 6.01; // approach where we have additional value in Line weights combo

        public static double lineWeight0 = 0.25;
        public static double lineWeight1 = 0.5;
        public static double lineWeight2 = 0.75;
        public static double lineWeight3 = 1.0;
        public static double lineWeight4 = 1.5;
        public static double lineWeight5 = 2.25;
        public static double lineWeight6 = 3.0;
        public static double lineWeight7 = 4.5;
        public static double lineWeight8 = 6.0;

        private double additionalValueCombo;
        private double? additionalValueNmrc;

        public LineWidthPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, ToggleDelegate t, FloatOptionalProperty valueGetter, System.Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
            this.valueGetter = valueGetter;
            ManageAdditionalValues();
        }

        /// <summary>
        /// sets the selected value to combo and numeric updown, manages additional value appearances
        /// </summary>
        public override float? Value
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasValue())
                {
                    return _valueGetter.value();
                }

                return null;
            }

            set
            {
                if (_valueGetter != null)
                {
                    // Null clears the property. NaN is dropped with no write and no notification.
                    if (value == null)
                    {
                        _valueGetter.unsetValue();
                    }
                    else
                    {
                        if (!float.IsNaN((float)value))
                        {
                            _valueGetter.setValue((float)value);

                            // All nine presets are exact in float, so Contains matches them after
                            // the double cast. Any other value, such as 1.2f, recomputes the extra
                            // entry. A preset value leaves an earlier extra entry in place.
                            if (!LineWeights.Contains((double)value))
                                ManageAdditionalValues();

                            NotifyPropertyChanged("Value");
                            NotifyPropertyChanged("LineWeights");
                            NotifyPropertyChanged("SelectedLineWeight");
                        }
                    }
                }
            }
        }

        public float? MinValue
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasMinValue())
                {
                    return _valueGetter.minValue();
                }

                return null;
            }
        }

        public float? MaxValue
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasMaxValue())
                {
                    return _valueGetter.maxValue();
                }

                return null;
            }
        }

        public List<double> LineWeights
        {
            get
            {
                List<double> values = new List<double>()
                {
                    lineWeight0,
                    lineWeight1,
                    lineWeight2,
                    lineWeight3,
                    lineWeight4,
                    lineWeight5,
                    lineWeight6,
                    lineWeight7,
                    lineWeight8
                };

                // The list is rebuilt on every read. The extra entry is added only when neither
                // the stored custom value nor the combo entry is already a preset, and it is then
                // sorted into place, so 1.2 lands between 1.0 and 1.5.
                if (additionalValueNmrc != null)
                {
                    if (!values.Contains((double)additionalValueNmrc) && !values.Contains(additionalValueCombo))
                    {
                        values.Add(additionalValueCombo);
                        values.Sort();
                    }
                }

                return values;
            }
        }

        public double SelectedLineWeight
        {
            get
            {
                // Above 6.0 the combo shows the marker entry instead of the raw width. A null
                // width reads as 0.
                if (Value > lineWeight8)
                    return additionalValueCombo;

                return (double)Value.GetValueOrDefault();
            }

            set
            {
                if (additionalValueNmrc != null)
                {
                    // Picking the marker restores the custom width kept for the numeric box, for
                    // example 8.0. Any other pick is written directly, and writes are skipped when
                    // the width is unchanged.
                    if (value == lineWeight9)
                    {
                        if (Value != (float)additionalValueNmrc)
                            Value = (float)additionalValueNmrc;
                    }
                }

                if (value != lineWeight9 && Value != (float)value)
                    Value = (float)value;

                // Re-announced later on the dispatcher, so the combo reads the selection again
                // after the current binding update has finished.
                MiraLor.MSApplication.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                    NotifyPropertyChanged("SelectedLineWeight");
                }));
            }
        }

        /// <summary>
        /// manages additional values for both - combo and NumericControl
        /// </summary>
        private void ManageAdditionalValues()
        {
            // A null width leaves the previous extra values in place.
            if (Value == null)
                return;

            if (Value > lineWeight8) // additional value can appear only in combo if the value > lineWeight8
            {
                // For example, 8.0 gives combo entry 6.01 and numeric value 8.0, while 1.2 gives
                // 1.2 for both.
                additionalValueCombo = lineWeight9;
                additionalValueNmrc = (float)Value;
                return;
            }

            additionalValueCombo = (float)Value;
            additionalValueNmrc = (float)Value;
        }

    }
}
