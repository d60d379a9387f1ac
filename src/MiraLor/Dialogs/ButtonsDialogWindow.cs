using System.Windows;
using System.Windows.Controls;

namespace MiraLor.Dialogs
{
    /// <summary>
    /// A small modal window: a message, an optional body under it and a row of buttons, each of
    /// which closes the window and leaves its own result in <see cref="Result"/>.
    /// </summary>
    internal class ButtonsDialogWindow<TResult> : Window
    {
        private readonly StackPanel _body;
        private readonly StackPanel _buttons;

        public ButtonsDialogWindow(string message, string caption, TResult cancelResult)
        {
            Title = caption ?? string.Empty;
            Result = cancelResult;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            Window owner = Application.Current?.MainWindow;
            if (owner != null && owner != this && owner.IsVisible)
            {
                Owner = owner;
            }

            _body = new StackPanel { Margin = new Thickness(16) };
            _body.Children.Add(new TextBlock { Text = message ?? string.Empty, TextWrapping = TextWrapping.Wrap, MaxWidth = 420 });

            _buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 16, 0, 0),
            };
            _body.Children.Add(_buttons);

            Content = _body;
        }

        /// <summary>
        /// The result of the button that closed the window; the cancel result when the window was
        /// closed otherwise.
        /// </summary>
        public TResult Result { get; private set; }

        /// <summary>
        /// Puts an element between the message and the buttons.
        /// </summary>
        public void AddBody(UIElement element)
        {
            _body.Children.Insert(_body.Children.Count - 1, element);
        }

        public Button AddButton(string label, TResult result, bool isDefault = false, bool isCancel = false)
        {
            var button = new Button
            {
                Content = label,
                MinWidth = 80,
                Margin = new Thickness(8, 0, 0, 0),
                Padding = new Thickness(8, 2, 8, 2),
                IsDefault = isDefault,
                IsCancel = isCancel,
            };
            button.Click += (sender, e) =>
            {
                Result = result;

                // A cancel button closes the dialog by itself.
                if (!isCancel)
                {
                    DialogResult = true;
                }
            };
            _buttons.Children.Add(button);
            return button;
        }
    }
}
