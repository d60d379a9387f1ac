using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// A number box with up and down buttons. The value is kept between Minimum and Maximum, the
    /// buttons and the arrow keys move it by Step, and the unit text is shown after the number
    /// (for example "1.5 cm"). An empty box means no value (null).
    /// </summary>
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    [TemplatePart(Name = UpButtonPartName, Type = typeof(ButtonBase))]
    [TemplatePart(Name = DownButtonPartName, Type = typeof(ButtonBase))]
    public class NumericUpDownCtrl : Control
    {
        private const string TextBoxPartName = "PART_TextBox";
        private const string UpButtonPartName = "PART_UpButton";
        private const string DownButtonPartName = "PART_DownButton";

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDownCtrl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged, CoerceValueProperty));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumericUpDownCtrl),
                new FrameworkPropertyMetadata(0.0, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(NumericUpDownCtrl),
                new FrameworkPropertyMetadata(double.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register(nameof(Step), typeof(double), typeof(NumericUpDownCtrl),
                new FrameworkPropertyMetadata(1.0));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(nameof(Unit), typeof(string), typeof(NumericUpDownCtrl),
                new FrameworkPropertyMetadata(string.Empty, OnDisplayChanged));

        /// <summary>
        /// Raised, bubbling, each time Value changes, whether by typing, the buttons, the keys or a
        /// binding.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDownCtrl));

        private TextBox _textBox;
        private ButtonBase _upButton;
        private ButtonBase _downButton;

        static NumericUpDownCtrl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDownCtrl), new FrameworkPropertyMetadata(typeof(NumericUpDownCtrl)));
            // The text box inside takes the focus; the control itself is skipped by Tab.
            IsTabStopProperty.OverrideMetadata(typeof(NumericUpDownCtrl), new FrameworkPropertyMetadata(false));
            FocusableProperty.OverrideMetadata(typeof(NumericUpDownCtrl), new FrameworkPropertyMetadata(true));
        }

        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// The amount one click on a button or one arrow key adds or takes away.
        /// </summary>
        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        /// <summary>
        /// The unit shown after the number, such as "cm" or "pt"; typed text may carry it too.
        /// </summary>
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// The text box of the template, where the number is typed. Null before the template is
        /// applied.
        /// </summary>
        public TextBox TextBoxCtrl
        {
            get
            {
                if (_textBox == null)
                {
                    ApplyTemplate();
                }
                return _textBox;
            }
        }

        /// <summary>
        /// Selects the whole text of the box, so that typing replaces it.
        /// </summary>
        public void SelectAll()
        {
            TextBoxCtrl?.SelectAll();
        }

        public override void OnApplyTemplate()
        {
            if (_textBox != null)
            {
                _textBox.LostKeyboardFocus -= TextBox_LostKeyboardFocus;
                _textBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
            }
            if (_upButton != null)
            {
                _upButton.Click -= UpButton_Click;
            }
            if (_downButton != null)
            {
                _downButton.Click -= DownButton_Click;
            }

            base.OnApplyTemplate();

            _textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            _upButton = GetTemplateChild(UpButtonPartName) as ButtonBase;
            _downButton = GetTemplateChild(DownButtonPartName) as ButtonBase;

            if (_textBox != null)
            {
                _textBox.LostKeyboardFocus += TextBox_LostKeyboardFocus;
                _textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            }
            if (_upButton != null)
            {
                _upButton.Click += UpButton_Click;
            }
            if (_downButton != null)
            {
                _downButton.Click += DownButton_Click;
            }

            UpdateText();
        }

        /// <summary>
        /// The text shown for the current value: the number, with at most two decimals, and its
        /// unit (1.5 shows as "1.5 cm"), or nothing for null.
        /// </summary>
        protected virtual string GetDisplayText()
        {
            if (!Value.HasValue)
            {
                return string.Empty;
            }

            string number = Value.Value.ToString("0.##", CultureInfo.CurrentCulture);
            return string.IsNullOrEmpty(Unit) ? number : number + " " + Unit;
        }

        /// <summary>
        /// Called after Value has changed; raises ValueChanged.
        /// </summary>
        protected virtual void OnValueChanged(double? oldValue, double? newValue)
        {
            RaiseEvent(new RoutedEventArgs(ValueChangedEvent, this));
        }

        /// <summary>
        /// Called after the user has typed a number and it has become Value (clamped), even when
        /// Value did not change.
        /// </summary>
        protected virtual void OnValueTyped(double? value)
        {
        }

        /// <summary>
        /// Shows the current value in the text box again, dropping any text not yet committed.
        /// </summary>
        protected void UpdateText()
        {
            if (_textBox != null)
            {
                _textBox.Text = GetDisplayText();
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // Focus given to the control itself goes on to its text box.
            if (e.NewFocus == this && TextBoxCtrl != null)
            {
                TextBoxCtrl.Focus();
                e.Handled = true;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            if (!e.Handled && IsKeyboardFocusWithin && IsEnabled)
            {
                CommitText();
                StepBy(e.Delta > 0 ? Step : -Step);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Adds delta to the value and clamps it. A null value starts from Minimum, or from 0 when
        /// 0 lies in the range.
        /// </summary>
        private void StepBy(double delta)
        {
            double start = Value ?? (Minimum <= 0 && Maximum >= 0 ? 0 : Minimum);
            Value = start + delta;
            UpdateText();
            _textBox?.SelectAll();
        }

        /// <summary>
        /// Turns the typed text into the value. Empty text gives null; text that is not a number
        /// is replaced by the current value.
        /// </summary>
        private void CommitText()
        {
            if (_textBox == null)
            {
                return;
            }

            string text = _textBox.Text;
            if (text == GetDisplayText())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                Value = null;
            }
            else if (TryParse(text, out double parsed))
            {
                Value = parsed;
                OnValueTyped(Value);
            }

            // Shows the clamped value, or restores the old text when the input was not a number.
            UpdateText();
        }

        /// <summary>
        /// Reads a number, with or without the unit after it, in the current culture or, failing
        /// that, the invariant one. For example "2,5 cm" and "2.5" both read 2.5 where the decimal
        /// separator is a comma.
        /// </summary>
        private bool TryParse(string text, out double value)
        {
            string number = text.Trim();
            if (!string.IsNullOrEmpty(Unit) && number.EndsWith(Unit, StringComparison.CurrentCultureIgnoreCase))
            {
                number = number.Substring(0, number.Length - Unit.Length).Trim();
            }

            return double.TryParse(number, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CommitText();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    CommitText();
                    StepBy(Step);
                    e.Handled = true;
                    break;
                case Key.Down:
                    CommitText();
                    StepBy(-Step);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    // Not marked handled, so a default button of the dialog still sees the key.
                    CommitText();
                    break;
            }
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            CommitText();
            StepBy(Step);
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            CommitText();
            StepBy(-Step);
        }

        private static object CoerceValueProperty(DependencyObject d, object baseValue)
        {
            var control = (NumericUpDownCtrl)d;
            var value = (double?)baseValue;
            if (!value.HasValue)
            {
                return null;
            }
            if (double.IsNaN(value.Value))
            {
                // Not a number counts as no value.
                return null;
            }

            // Maximum is applied last, so when the range is reversed Maximum wins.
            return Math.Min(Math.Max(value.Value, control.Minimum), control.Maximum);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (NumericUpDownCtrl)d;
            if (control._textBox != null && !control._textBox.IsKeyboardFocusWithin)
            {
                control.UpdateText();
            }
            control.OnValueChanged((double?)e.OldValue, (double?)e.NewValue);
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericUpDownCtrl)d).UpdateText();
        }
    }
}
