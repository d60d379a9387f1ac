using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// Context menus that are built when asked for. An element that handles ContextPopupOpening
    /// hears of every right click or menu key inside it, sets the menu (on itself or on an element
    /// inside it) with SetContextMenu, and the service opens that menu; only one is open at a
    /// time. A menu set where no ContextPopupOpening listener is above is not opened.
    /// </summary>
    public static class ContextPopupService
    {
        public static readonly RoutedEvent ContextPopupOpeningEvent = EventManager.RegisterRoutedEvent(
            "ContextPopupOpening", RoutingStrategy.Direct, typeof(ContextPopupEventHandler), typeof(ContextPopupService));

        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(ContextMenu), typeof(ContextPopupService), new PropertyMetadata(null));

        /// <summary>
        /// Marks the listening elements whose ContextMenuOpening the service already handles.
        /// </summary>
        private static readonly DependencyProperty IsHookedProperty = DependencyProperty.RegisterAttached(
            "IsHooked", typeof(bool), typeof(ContextPopupService), new PropertyMetadata(false));

        private static ContextMenu _openMenu;

        /// <summary>
        /// Raised when the menu the service opened has closed.
        /// </summary>
        public static event EventHandler ContextPopupClosed;

        public static bool IsContextMenuVisible
        {
            get { return _openMenu != null && _openMenu.IsOpen; }
        }

        public static void AddContextPopupOpeningHandler(DependencyObject element, ContextPopupEventHandler handler)
        {
            if (element is UIElement uiElement)
            {
                uiElement.AddHandler(ContextPopupOpeningEvent, handler);
                Hook(uiElement);
            }
        }

        public static void RemoveContextPopupOpeningHandler(DependencyObject element, ContextPopupEventHandler handler)
        {
            (element as UIElement)?.RemoveHandler(ContextPopupOpeningEvent, handler);
        }

        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        /// <summary>
        /// Closes the menu the service opened, if any.
        /// </summary>
        public static void HidePopup()
        {
            if (_openMenu != null)
            {
                _openMenu.IsOpen = false;
            }
        }

        private static void Hook(UIElement element)
        {
            if (!(bool)element.GetValue(IsHookedProperty))
            {
                element.SetValue(IsHookedProperty, true);
                element.AddHandler(FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening));
            }
        }

        /// <summary>
        /// WPF asks for a context menu along the route from the clicked element up. The first hooked
        /// element on the way asks its listeners, then opens the menu set on the nearest element
        /// from the clicked one up to itself.
        /// </summary>
        private static void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (e.Handled || !(sender is UIElement host))
            {
                return;
            }

            // The keyboard asks with the cursor position at -1, -1.
            bool openByKeyboard = e.CursorLeft < 0 && e.CursorTop < 0;
            var args = new ContextPopupEventArgs(ContextPopupOpeningEvent, host, openByKeyboard);
            host.RaiseEvent(args);

            UIElement target = FindMenuHolder(e.OriginalSource as DependencyObject, host);
            ContextMenu menu = target != null ? GetContextMenu(target) : null;
            if (menu == null)
            {
                return;
            }

            e.Handled = true;
            Open(menu, target, openByKeyboard, args.PopupPosition);
        }

        private static UIElement FindMenuHolder(DependencyObject start, UIElement host)
        {
            for (DependencyObject current = start; current != null; current = Parent(current))
            {
                if (current is UIElement element && GetContextMenu(element) != null)
                {
                    return element;
                }

                if (current == host)
                {
                    break;
                }
            }

            return GetContextMenu(host) != null ? host : null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }

            return LogicalTreeHelper.GetParent(element);
        }

        private static void Open(ContextMenu menu, UIElement target, bool openByKeyboard, Point position)
        {
            HidePopup();

            menu.PlacementTarget = target;
            if (openByKeyboard)
            {
                menu.Placement = PlacementMode.Relative;
                menu.HorizontalOffset = position.X;
                menu.VerticalOffset = position.Y;
            }
            else
            {
                menu.Placement = PlacementMode.MousePoint;
                menu.HorizontalOffset = 0;
                menu.VerticalOffset = 0;
            }

            menu.Closed -= OnMenuClosed;
            menu.Closed += OnMenuClosed;
            _openMenu = menu;
            menu.IsOpen = true;
        }

        private static void OnMenuClosed(object sender, RoutedEventArgs e)
        {
            var menu = (ContextMenu)sender;
            menu.Closed -= OnMenuClosed;
            if (_openMenu == menu)
            {
                _openMenu = null;
            }

            ContextPopupClosed?.Invoke(menu, EventArgs.Empty);
        }
    }
}
