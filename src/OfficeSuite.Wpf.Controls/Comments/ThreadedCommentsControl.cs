using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace OfficeSuite.Wpf.Controls.Comments
{
    /// <summary>
    /// The list of comment threads of the comments sidebar. Its items are the threads; its default
    /// style binds them, IsEditingComment, EditingItem (the comment whose text is being edited) and
    /// DiscardEditCommand to the threaded comments view model of its data context (Threads,
    /// IsEditingComment, EditingComment, DiscardCommentEditCommand). Through them the window asks
    /// it to go back to an unfinished edit or to drop it.
    /// </summary>
    public class ThreadedCommentsControl : ItemsControl
    {
        public static readonly DependencyProperty IsEditingCommentProperty =
            DependencyProperty.Register(nameof(IsEditingComment), typeof(bool), typeof(ThreadedCommentsControl),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty EditingItemProperty =
            DependencyProperty.Register(nameof(EditingItem), typeof(object), typeof(ThreadedCommentsControl),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DiscardEditCommandProperty =
            DependencyProperty.Register(nameof(DiscardEditCommand), typeof(ICommand), typeof(ThreadedCommentsControl));

        static ThreadedCommentsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ThreadedCommentsControl), new FrameworkPropertyMetadata(typeof(ThreadedCommentsControl)));
        }

        /// <summary>
        /// True while the text of a comment is being edited and not yet submitted.
        /// </summary>
        public bool IsEditingComment
        {
            get { return (bool)GetValue(IsEditingCommentProperty); }
            set { SetValue(IsEditingCommentProperty, value); }
        }

        /// <summary>
        /// The thread or comment being edited.
        /// </summary>
        public object EditingItem
        {
            get { return GetValue(EditingItemProperty); }
            set { SetValue(EditingItemProperty, value); }
        }

        /// <summary>
        /// Drops the edit; it runs with EditingItem as its parameter.
        /// </summary>
        public ICommand DiscardEditCommand
        {
            get { return (ICommand)GetValue(DiscardEditCommandProperty); }
            set { SetValue(DiscardEditCommandProperty, value); }
        }

        /// <summary>
        /// Brings the comment being edited into view, puts the caret at the end of its text and
        /// makes it flash, so that the user sees where the unfinished edit is.
        /// </summary>
        public void FocusAndHighlightCurrentlyEditedComment()
        {
            if (!IsEditingComment)
            {
                return;
            }

            var container = EditingItem != null ? ItemContainerGenerator.ContainerFromItem(EditingItem) as FrameworkElement : null;
            FrameworkElement scope = container ?? this;

            TextBox editor = FindEditor(scope, EditingItem) ?? FindEditor(this, EditingItem);
            FrameworkElement highlighted = container ?? editor;

            highlighted?.BringIntoView();
            if (editor != null)
            {
                editor.Focus();
                Keyboard.Focus(editor);
                editor.CaretIndex = editor.Text.Length;
            }

            highlighted?.BeginAnimation(OpacityProperty, new DoubleAnimation(0.2, 1.0, TimeSpan.FromMilliseconds(600))
            {
                FillBehavior = FillBehavior.Stop,
            });
        }

        /// <summary>
        /// Drops the edit of the comment being edited, through DiscardEditCommand.
        /// </summary>
        public void DiscardCurrentlyEditedComment()
        {
            ICommand command = DiscardEditCommand;
            object item = EditingItem;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        /// <summary>
        /// The editable, visible text box under root; one that edits item wins over the others.
        /// </summary>
        private static TextBox FindEditor(DependencyObject root, object item)
        {
            List<TextBox> editors = Descendants(root)
                .OfType<TextBox>()
                .Where(textBox => textBox.IsVisible && textBox.IsEnabled && !textBox.IsReadOnly)
                .ToList();

            return editors.FirstOrDefault(textBox => item != null && textBox.DataContext == item) ?? editors.FirstOrDefault();
        }

        private static IEnumerable<DependencyObject> Descendants(DependencyObject root)
        {
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                yield return child;
                foreach (DependencyObject descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
