using System.ComponentModel;
using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// A <see cref="NumericUpDownCtrl"/> whose data context is an
    /// <see cref="INumericUpDownWithInitialValueCtrlViewModel"/>. It takes its range from the view
    /// model, shows "Auto" while the view model is at its initial value, writes each value the user
    /// gives back to the view model, and has a button that runs the view model's ResetCommand.
    /// </summary>
    public class NumericUpDownWithInitialValueCtrl : NumericUpDownCtrl
    {
        public static readonly DependencyProperty AutoTextProperty =
            DependencyProperty.Register(nameof(AutoText), typeof(string), typeof(NumericUpDownWithInitialValueCtrl),
                new FrameworkPropertyMetadata("Auto", (d, e) => ((NumericUpDownWithInitialValueCtrl)d).UpdateText()));

        private INumericUpDownWithInitialValueCtrlViewModel _viewModel;

        /// <summary>
        /// Set while the control copies the view model's state into itself, so that the copy is
        /// not written back.
        /// </summary>
        private bool _loadingFromViewModel;

        static NumericUpDownWithInitialValueCtrl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDownWithInitialValueCtrl), new FrameworkPropertyMetadata(typeof(NumericUpDownWithInitialValueCtrl)));
        }

        public NumericUpDownWithInitialValueCtrl()
        {
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// The text shown in place of the number while the view model is at its initial value.
        /// </summary>
        public string AutoText
        {
            get { return (string)GetValue(AutoTextProperty); }
            set { SetValue(AutoTextProperty, value); }
        }

        protected override string GetDisplayText()
        {
            if (_viewModel != null && _viewModel.IsAuto)
            {
                return AutoText;
            }
            return base.GetDisplayText();
        }

        protected override void OnValueChanged(double? oldValue, double? newValue)
        {
            // A value from the user leaves auto mode (the view model's Value setter does that). An
            // emptied box keeps the view model's value.
            if (!_loadingFromViewModel && _viewModel != null && newValue.HasValue)
            {
                _viewModel.Value = newValue.Value;
            }

            base.OnValueChanged(oldValue, newValue);
        }

        protected override void OnValueTyped(double? value)
        {
            // Typing the number that "Auto" stands for still gives the view model a value of its
            // own, although Value itself did not change.
            if (_viewModel != null && _viewModel.IsAuto && value.HasValue)
            {
                _viewModel.Value = value.Value;
            }

            base.OnValueTyped(value);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_viewModel is INotifyPropertyChanged oldNotifier)
            {
                oldNotifier.PropertyChanged -= ViewModel_PropertyChanged;
            }

            _viewModel = e.NewValue as INumericUpDownWithInitialValueCtrlViewModel;

            if (_viewModel is INotifyPropertyChanged newNotifier)
            {
                newNotifier.PropertyChanged += ViewModel_PropertyChanged;
            }

            LoadFromViewModel();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LoadFromViewModel();
        }

        /// <summary>
        /// Copies range and value from the view model; in auto mode the value is the initial one.
        /// </summary>
        private void LoadFromViewModel()
        {
            if (_viewModel == null)
            {
                return;
            }

            _loadingFromViewModel = true;
            try
            {
                Minimum = _viewModel.Min;
                Maximum = _viewModel.Max;
                Value = _viewModel.IsAuto ? _viewModel.Initial : _viewModel.Value;
            }
            finally
            {
                _loadingFromViewModel = false;
            }

            UpdateText();
        }
    }
}
