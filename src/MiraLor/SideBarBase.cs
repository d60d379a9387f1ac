using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// A panel shown beside the document (themes, comments, bookmarks ...). The main window shows it
    /// (<see cref="IsExpanded"/> becomes true) and hides it through <see cref="Close"/>; closing can be
    /// vetoed by a <see cref="Closing"/> handler, and <see cref="CloseSideBar"/> tells the opener that
    /// the sidebar is gone.
    /// </summary>
    public class SideBarBase : HeaderedContentControl
    {
        /// <summary>
        /// A sidebar is a focus scope: a routed command of one of its controls (new style, apply a
        /// table style ...) that nothing in the sidebar handles goes on to the element that has the
        /// window's focus, the document view that binds it.
        /// </summary>
        static SideBarBase()
        {
            FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(SideBarBase), new FrameworkPropertyMetadata(true));
        }

        public SideBarBase()
        {
            // A close button in the sidebar's header sends ApplicationCommands.Close.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (sender, e) =>
            {
                RequestClose();
                e.Handled = true;
            }));
        }

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(SideBarBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(SideBarBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Raised before the sidebar closes; setting Cancel keeps it open.
        /// </summary>
        public event CancelEventHandler Closing;

        /// <summary>
        /// Raised after the sidebar closed.
        /// </summary>
        public event Action CloseSideBar;

        /// <summary>
        /// Whether the sidebar is shown.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Whether the sidebar is the one in front when the window shows several.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// A sidebar expanded through its binding (the comments sidebar follows its document) is
        /// shown by the main window, as one opened by name is.
        /// </summary>
        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sideBar = (SideBarBase)d;
            if ((bool)e.NewValue && Application.Current?.MainWindow is OfficeWindowBase window && !window.SideBars.Contains(sideBar))
            {
                window.ShowSideBar(sideBar);
            }
        }

        /// <summary>
        /// Brings the sidebar in front of the others and gives it the keyboard focus.
        /// </summary>
        public void Select()
        {
            IsSelected = true;
            BringIntoView();
            if (!IsKeyboardFocusWithin)
            {
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        /// <summary>
        /// Closes the sidebar the way its window does (so the window stops showing it), or by itself
        /// when it is not in a suite window.
        /// </summary>
        public void RequestClose()
        {
            if (Window.GetWindow(this) is OfficeWindowBase window && window.SideBars.Contains(this))
            {
                window.HideSideBar(this);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Closes the sidebar unless a <see cref="Closing"/> handler cancels; returns whether it closed.
        /// A sidebar that is not shown closes at once.
        /// </summary>
        public bool Close()
        {
            if (IsExpanded)
            {
                var args = new CancelEventArgs();
                Closing?.Invoke(this, args);
                if (args.Cancel)
                {
                    return false;
                }

                IsExpanded = false;
                IsSelected = false;
            }

            CloseSideBar?.Invoke();
            return true;
        }
    }
}
