using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MiraLor
{
    /// <summary>
    /// The button of one page side (or of all sides) in the page borders sidebar. It shows the side's
    /// <see cref="State"/>: checked with a border, unchecked without, undetermined with a border other
    /// than the one the sidebar would apply. A click runs its Command with the state the side should
    /// get: no border for a side that has the sidebar's border, the sidebar's border otherwise.
    /// </summary>
    public class PageBorderToggleButton : ToggleButton
    {
        [Flags]
        public enum EPageBorderToggleButtonState
        {
            RemovedBorder = 1,
            AddedBorder = 2,
            DifferentBorderThanApplied = 4,
        }

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(EPageBorderToggleButtonState), typeof(PageBorderToggleButton),
            new FrameworkPropertyMetadata(EPageBorderToggleButtonState.RemovedBorder, (d, e) => ((PageBorderToggleButton)d).UpdateIsChecked()));

        public PageBorderToggleButton()
        {
            IsThreeState = true;
            UpdateIsChecked();
        }

        public EPageBorderToggleButtonState State
        {
            get { return (EPageBorderToggleButtonState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// The state a click asks for.
        /// </summary>
        public EPageBorderToggleButtonState NextState =>
            State == EPageBorderToggleButtonState.AddedBorder ? EPageBorderToggleButtonState.RemovedBorder : EPageBorderToggleButtonState.AddedBorder;

        /// <summary>
        /// The check mark follows <see cref="State"/> only, never the click itself.
        /// </summary>
        protected override void OnToggle()
        {
        }

        protected override void OnClick()
        {
            CommandParameter = NextState;
            base.OnClick();
        }

        private void UpdateIsChecked()
        {
            switch (State)
            {
                case EPageBorderToggleButtonState.AddedBorder:
                    IsChecked = true;
                    break;
                case EPageBorderToggleButtonState.RemovedBorder:
                    IsChecked = false;
                    break;
                default:
                    IsChecked = null;
                    break;
            }
        }
    }
}
