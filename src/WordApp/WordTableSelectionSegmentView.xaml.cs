/*
 * Code-behind for the table overlay segment views. The handler views show a live offset label
 * while their handles are dragged or the mouse moves, through TableMover. TableRectView turns
 * hovering into table activation: entering activates at once, and leaving deactivates after a
 * one-second DispatcherTimer unless the mouse comes back first.
 */
using System.Windows.Threading;
using quarefen;
using MiraLor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiraLor.Utils;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using WordApp.WebView;
using Panel = System.Windows.Controls.Panel;
using Binding = System.Windows.Data.Binding;
using DesignerProperties = System.ComponentModel.DesignerProperties;

namespace WordApp
{
    public partial class TableChangePositionSegmentView
    {
        protected override void SubscribeToRectEvents()
        {
            // Without a TableChangePositionSegmentViewModel context, no drag feedback is wired up.
            if (TableChangePositionSegmentViewModel != null)
                TableChangePositionSegmentViewModel.HandlerDraggedEvent += OnHandlerDraggedEvent;
        }

        private void OnHandlerDraggedEvent(object o)
        {
            // Invoke runs on the view's dispatcher; the label is centred horizontally and placed 5
            // units above the view's top.
            Dispatcher.Invoke(() => TableMover.ShowOffsetByResize(PresentationVM,
                Canvas.GetLeft(this) + ActualWidth / 2,
                Canvas.GetTop(this) - 5));
        }

        private TableChangePositionSegmentViewModel TableChangePositionSegmentViewModel => DataContext as TableChangePositionSegmentViewModel;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!(DataContext is TableSelectAndMoveSegmentViewModel vm)) return;
            
            var position = GetCurrentMousePosition(e);
            // The offset shown is the pointer's movement since the drag began, OrgMousePos.
            var delta = position.AsVector - vm.OrgMousePos.AsVector;
            TableMover.ShowOffsetByMove(vm.WordDelegate, position, delta);
        }

        private static readonly Cursor ResizeTableCursor = CursorUtils.EnsureCursor(ref ResizeTableCursor, "ResizeTable.cur");
        protected override Cursor GetMouseOverCursor()
        {
            // The resize cursor shows only for a handle that is resizable but not movable; every
            // other case leaves the cursor unset.
            return TableChangePositionSegmentViewModel != null && TableChangePositionSegmentViewModel.IsResizable
                ? TableChangePositionSegmentViewModel.IsMovable ? null : ResizeTableCursor
                : null;
        }
    }

    public partial class TableAttachedHandlerSegmentView
    {
        protected override void SubscribeToRectEvents()
        {
            // The handler is wired on each DataContext change, because the view model may arrive
            // after construction.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is TableAttachedHandlerSegmentViewModel dcTableAttachedHandler)
                dcTableAttachedHandler.HandlerDraggedEvent += OnHandlerDraggedEvent;
        }

        private void OnHandlerDraggedEvent(object sender)
        {
            TableMover.ShowOffset_onHandlerDraggedEvent(Dispatcher, this, PresentationVM, 5);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var position = GetCurrentMousePosition(e);
            TableMover.ShowOffsetByMove(PresentationVM, position);
        }
    }

    public partial class TableSelectionSegmentView
    {
    }

    public partial class TableCellSelectionSegmentView
    {
    }

    public partial class TableColumnSelectionSegmentView
    {
    }

    public partial class TableRowSelectionSegmentView
    {
    }

    public class TableRectView : BaseTableSegmentView
    {
        private DispatcherTimer _inactiveTimer;
        protected TableRectViewModel TableRectVM => DataContext as TableRectViewModel;

        protected override void SubscribeToRectEvents()
        {
        }

        /// <summary>
        /// Re-entering before the timer fires cancels the pending deactivation.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            _inactiveTimer?.Stop();
            TableRectVM?.TryMakeTableActive(true);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (_inactiveTimer == null)
            {
                // Created lazily on first leave, at Input priority on the application dispatcher.
                _inactiveTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Input, SetInActiveEventHandler, MSApplication.Current.Dispatcher);
            }

            // Stopping and then starting restarts the one-second wait from this leave.
            _inactiveTimer.Stop();
            _inactiveTimer.Start();
        }

        private void SetInActiveEventHandler(object sender, EventArgs e)
        {
            TableRectVM?.TryMakeTableActive(false);
            // Stopping after the first tick makes the timer act once per leave.
            _inactiveTimer?.Stop();
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(TableRectView),
                new PropertyMetadata(IsActivePropertyChangedCallback));

        private static void IsActivePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // When the table turns inactive by other means, any pending deactivation is cancelled.
            if (!(bool)e.NewValue)
            {
                if (d is TableRectView view)
                    view._inactiveTimer?.Stop();
            }
        }
    }
}
