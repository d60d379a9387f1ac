/*
 * Turns mouse input on a table segment into selection calls on its view model, and converts each
 * pointer position with TranslateToView first. Mouse-down starts a selection, or extends it when
 * Shift is held, and records the segment's owner in the parent TableSelectionView's SelectedInfo.
 * Mouse-up ends the selection and clears that field. During moves and on release, a point outside
 * both the owner's table rectangle and the segment goes to the owner instead of the segment. A
 * companion automation peer reports the segment's type name and automation id.
 */
using QuareFen.Wpf;
using MiraLor;
using MiraLor.Utils;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Input;


namespace WordApp
{
    public class TableSegmentView : BaseTableSegmentView
    {
        /// <summary>
        /// Either Shift key counts, and the state is read from the live keyboard at the moment the
        /// mouse event is handled.
        /// </summary>
        private bool IsExtendingSelectionWithShift
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }

        /// <summary>
        /// Returns false when there is no view model or its owner has no table rectangle, because
        /// comparing with true treats a null result as not contained.
        /// </summary>
        private bool IsPointWithinTable(Point pt)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return false;
            }

            return viewModel.Owner?.TableRectangle?.Contains(pt) == true;
        }

        public TableSelectionView ParentView
        {
            get { return (TableSelectionView)GetValue(ParentViewProperty); }
            set { SetValue(ParentViewProperty, value); }
        }


        public static readonly DependencyProperty ParentViewProperty = DependencyProperty.Register("ParentView", typeof(TableSelectionView), typeof(TableSegmentView));

        protected override void OnMouseDownImpl(object sender, MouseEventArgs e)
        {
            base.OnMouseDownImpl(sender, e);

            if (IsExtendingSelectionWithShift)
            {
                var inputElement = sender as IInputElement;
                var pt = e.GetPosition(inputElement);
                var transPt = TranslateToView(pt);

                ViewModel.ExtendSelection(transPt);
            }
            else
            {
                ViewModel.BeginSelection();
            }

            // While this is set, TableSelectionView keeps this owner in its visible list even if
            // the source collection removes it, so the delegate under the pointer does not
            // disappear mid-gesture.
            ParentView.SelectedInfo = ViewModel.Owner;
        }

        protected override void OnMouseUpImpl(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseUpImpl(sender, e);

            var inputElement = sender as IInputElement;
            var pt = e.GetPosition(inputElement);
            var transPt = TranslateToView(pt);

            // Inside the table or this segment, the segment finishes the selection itself;
            // anywhere else, the owner handles the end point.
            if (IsPointWithinTable(transPt) || ViewModel.Contains(transPt))
            {
                ViewModel.EndSelection(transPt);
            }
            else
            {
                ViewModel.Owner.EndSelection(transPt);
            }

            ParentView.SelectedInfo = null;
        }

        protected override void OnMouseMoveImpl(object sender, MouseEventArgs e)
        {
            base.OnMouseMoveImpl(sender, e);

            var inputElement = sender as IInputElement;
            var pt = e.GetPosition(inputElement);
            var transPt = TranslateToView(pt);

            if (IsPointWithinTable(transPt) || ViewModel.Contains(transPt))
            {
                ViewModel.ExtendSelection(transPt);
            }
            else
            {
                ViewModel.Owner.ExtendSelection(transPt);
            }
        }
    }

    class TableSegmentViewAutomationPeer : FrameworkElementAutomationPeer
    {
        private BaseTableSegmentView Owner { get; }

        private FrameworkElement UnderlyingElement { get; }

        public TableSegmentViewAutomationPeer(BaseTableSegmentView owner, FrameworkElement underlyingElement) : base(underlyingElement)
        {
            this.Owner = owner;
            this.UnderlyingElement = underlyingElement;
        }

        // Must be implemented or else some systemwide automation introspection services will crash the app (CASHOEXT-708)
        protected override string GetClassNameCore()
        {
            return Owner.GetType().ToString();
        }

        protected override string GetAutomationIdCore()
        {
            return AutomationProperties.GetAutomationId(Owner);
        }
    }
}
