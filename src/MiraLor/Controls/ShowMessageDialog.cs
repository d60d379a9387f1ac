/*
 * Builds the whole dialog in code: a read-only, wrapping, scrollable text box above one
 * right-aligned button that both Enter and Escape trigger.
 */
using System.Windows;
using System.Windows.Controls;
using QuareFen.Wpf.Dialogs;

namespace MiraLor.Controls
{
    /// <summary>
    /// A modal dialog that shows a text, which may be long, and one button that closes it.
    /// </summary>
    public class ShowMessageDialog : DialogWindow
    {
        public ShowMessageDialog(string message, string title, string buttonTitle)
        {
            Title = title ?? string.Empty;
            Width = 600;
            Height = 450;
            // Starts at 600 by 450, and the grip lets the user enlarge the window for a long
            // message.
            ResizeMode = ResizeMode.CanResizeWithGrip;

            var text = new TextBox
            {
                Text = message ?? string.Empty,
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };

            var close = new Button
            {
                Content = buttonTitle ?? string.Empty,
                MinWidth = 80,
                Margin = new Thickness(0, 8, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Right,
                IsCancel = true,
                IsDefault = true
            };

            var panel = new DockPanel { Margin = new Thickness(12) };
            // The button is docked to the bottom and added first, so the text box, as the last
            // child, fills the remaining space.
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);
            panel.Children.Add(text);
            Content = panel;
        }
    }
}
