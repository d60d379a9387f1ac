using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace WordApp.Controls
{
    /// <summary>
    /// A button of the page borders panel for one side (or all sides) of the page. State shows
    /// whether the side has the border being set up, none, or another one; a click asks for the
    /// opposite, running Command with the requested state: a side with this border loses it, any
    /// other side gets it.
    /// </summary>
    public class PageBorderToggleButton : ToggleButton
    {
        [Flags]
        public enum EPageBorderToggleButtonState
        {
            /// <summary>The side has the border that the panel sets up.</summary>
            AddedBorder = 1,
            /// <summary>The side has no border.</summary>
            RemovedBorder = 2,
            /// <summary>The side has a border other than the one the panel sets up.</summary>
            DifferentBorderThanApplied = 4
        }

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(EPageBorderToggleButtonState), typeof(PageBorderToggleButton),
                new FrameworkPropertyMetadata(EPageBorderToggleButtonState.RemovedBorder, OnStateChanged));

        public EPageBorderToggleButtonState State
        {
            get { return (EPageBorderToggleButtonState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// The button is checked while the side has the panel's border, and indeterminate while it
        /// has another one.
        /// </summary>
        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PageBorderToggleButton)d;
            switch ((EPageBorderToggleButtonState)e.NewValue)
            {
                case EPageBorderToggleButtonState.AddedBorder:
                    button.IsChecked = true;
                    break;
                case EPageBorderToggleButtonState.RemovedBorder:
                    button.IsChecked = false;
                    break;
                default:
                    button.IsChecked = null;
                    break;
            }
        }

        /// <summary>
        /// The click does not toggle by itself: the command gets the requested state and the
        /// panel's view model reports the result back through State.
        /// </summary>
        protected override void OnClick()
        {
            CommandParameter = State == EPageBorderToggleButtonState.AddedBorder
                ? EPageBorderToggleButtonState.RemovedBorder
                : EPageBorderToggleButtonState.AddedBorder;
            OnStateChanged(this, new DependencyPropertyChangedEventArgs(StateProperty, State, State));
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
