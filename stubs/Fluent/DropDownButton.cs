// Replaces Fluent.DropDownButton of the Fluent.Ribbon library, which no package registry here
// serves.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>
    /// A ribbon button that opens its items (menu items, galleries ...) in a drop-down: pressing
    /// the button opens or closes it, clicking a menu item or outside closes it.
    /// </summary>
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty = RibbonProperties.HeaderProperty.AddOwner(typeof(DropDownButton));

        public static readonly DependencyProperty IconProperty = RibbonProperties.IconProperty.AddOwner(typeof(DropDownButton));

        public static readonly DependencyProperty LargeIconProperty = RibbonProperties.LargeIconProperty.AddOwner(typeof(DropDownButton));

        public static readonly DependencyProperty SizeProperty = RibbonProperties.SizeProperty.AddOwner(typeof(DropDownButton));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(DropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsDropDownOpenChanged));

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
            FocusableProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(true));
        }

        public DropDownButton()
        {
            AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler(OnItemClick));
        }

        public event EventHandler DropDownOpened;

        public event EventHandler DropDownClosed;

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public ImageSource LargeIcon
        {
            get { return (ImageSource)GetValue(LargeIconProperty); }
            set { SetValue(LargeIconProperty, value); }
        }

        public RibbonControlSize Size
        {
            get { return (RibbonControlSize)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is FrameworkElement;
        }

        /// <summary>
        /// A press on the button itself (not inside the open drop-down, which lives in its own
        /// popup tree) opens or closes the drop-down.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (!e.Handled && IsOnButton(e.OriginalSource as DependencyObject))
            {
                OnButtonPressed(e.OriginalSource as DependencyObject);
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (!e.Handled && (e.Key == Key.Enter || e.Key == Key.Space || e.Key == Key.F4))
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
            }
        }

        /// <summary>
        /// What a press on the button does; here it opens or closes the drop-down.
        /// </summary>
        protected virtual void OnButtonPressed(DependencyObject pressed)
        {
            IsDropDownOpen = !IsDropDownOpen;
        }

        /// <summary>
        /// Whether element is part of the button's own visual tree, as opposed to its drop-down.
        /// </summary>
        protected bool IsOnButton(DependencyObject element)
        {
            for (DependencyObject current = element; current != null; current = VisualTreeHelper.GetParent(current))
            {
                if (current == this)
                {
                    return true;
                }

                if (!(current is Visual))
                {
                    break;
                }
            }

            return false;
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.MenuItem item && !item.HasItems)
            {
                IsDropDownOpen = false;
            }
        }

        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (DropDownButton)d;
            if ((bool)e.NewValue)
            {
                button.DropDownOpened?.Invoke(button, EventArgs.Empty);
            }
            else
            {
                button.DropDownClosed?.Invoke(button, EventArgs.Empty);
            }
        }
    }
}
