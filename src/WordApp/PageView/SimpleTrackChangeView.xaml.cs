/*
 * ItemsControl showing track-change rectangles. A touch or mouse press on a rectangle executes
 * ClickedCommand with the rectangle as its parameter and marks the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WordApp.PageView
{
    /// <summary>
    /// Interaction logic for SimpleTrackChangeView.xaml
    /// </summary>
    public partial class SimpleTrackChangeView : ItemsControl
    {
        /// <summary>
        /// Registered as a dependency property so the command can be bound from XAML. With the
        /// default null, presses do nothing but are still marked handled.
        /// </summary>
        public static readonly DependencyProperty ClickedCommandProperty = 
            DependencyProperty.Register("ClickedCommand", typeof(ICommand), typeof(SimpleTrackChangeView), new PropertyMetadata(default(ICommand)));

        public ICommand ClickedCommand
        {
            get
            {
                return (ICommand)GetValue(ClickedCommandProperty);
            }
            set
            {
                SetValue(ClickedCommandProperty, value);
            }
        }

        public SimpleTrackChangeView()
        {
            InitializeComponent();
        }

        private void Rectangle_TouchDown(object sender, TouchEventArgs e)
        {
            var command = ClickedCommand;
            // Executes without first checking CanExecute.
            command?.Execute(sender);
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Passing null skips the touch handler's Handled step, so the mouse event is marked
            // handled below instead.
            Rectangle_TouchDown(sender,null);
            if (e != null)
            {
                e.Handled = true;
            }
        }
    }
}
