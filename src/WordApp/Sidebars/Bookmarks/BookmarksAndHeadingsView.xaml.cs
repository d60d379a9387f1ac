/*
 * A list control for bookmarks that the host wires up through an ItemsSource and three command
 * dependency properties. Double-click, the Delete key and the routed command bindings all go
 * through two helpers. Each helper checks the selection count and the bound command's CanExecute
 * before calling Execute. Go-to needs exactly one selected item, while delete passes the whole
 * SelectedItems collection. The context menu is looked up in resources and attached through a
 * popup service when the control is built and again each time the popup opens. A menu opened from
 * the keyboard is placed under the last selected item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using quarefen.wordbe;
using MiraLor.WpfUtils.Extensions;

namespace WordApp.Sidebars.Bookmarks
{
    /// <summary>
    /// Interaction logic for BookmarksAndHeadingsView.xaml
    /// </summary>
    public partial class BookmarksAndHeadingsView : UserControl
    {
        /// <summary>
        /// Registered with BindsTwoWayByDefault, so a binding on ItemsSource that gives no Mode
        /// writes changes back to its source.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(BookmarksAndHeadingsView), new FrameworkPropertyMetadata(default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Invoked with the single selected item cast with as to Bookmark, so it receives null when
        /// that item is not a Bookmark.
        /// </summary>
        public static readonly DependencyProperty GoToCommandProperty =
            DependencyProperty.Register(nameof(GoToCommand), typeof(ICommand), typeof(BookmarksAndHeadingsView), new PropertyMetadata(default));

        /// <summary>
        /// Receives the list box's SelectedItems collection object itself, for both CanExecute and
        /// Execute.
        /// </summary>
        public static readonly DependencyProperty DeleteCommandProperty =
            DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(BookmarksAndHeadingsView), new PropertyMetadata(default));

        public static readonly DependencyProperty NewBookmarkCommandProperty =
            DependencyProperty.Register(nameof(NewBookmarkCommand), typeof(ICommand), typeof(BookmarksAndHeadingsView), new PropertyMetadata(default));

        public BookmarksAndHeadingsView()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the resources and xBookmarksListBox already
            // exist when the menu is attached.
            InitContextMenu(true);
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand GoToCommand
        {
            get { return (ICommand)GetValue(GoToCommandProperty); }
            set { SetValue(GoToCommandProperty, value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }

        public ICommand NewBookmarkCommand
        {
            get { return (ICommand)GetValue(NewBookmarkCommandProperty); }
            set { SetValue(NewBookmarkCommandProperty, value); }
        }

        private void ListBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            NavigateToSelectedBookmark();
        }

        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the event handled in this preview handler keeps the list box and any KeyDown
            // handlers from also reacting to Delete.
            if (e.Key == Key.Delete)
            {
                DeleteSelectedBookmark();
                e.Handled = true;
            }
        }

        /// <summary>
        /// With show true, the menu is looked up by key in this control's resources. If the key is
        /// missing or the resource is not a ContextMenu, nothing is attached and whatever menu was
        /// set before stays. With show false, the menu is detached.
        /// </summary>
        protected void InitContextMenu(bool show)
        {
            if (show)
            {
                ContextMenu contextMenu = null;
                var key = "xContextMenuBookmarks";
                contextMenu = Resources[key] as ContextMenu;
                if (contextMenu != null)
                {
                    MiraLor.ContextPopupService.SetContextMenu(xBookmarksListBox, contextMenu);
                }
            }
            else
            {
                MiraLor.ContextPopupService.SetContextMenu(xBookmarksListBox, null);
            }
        }

        private void CommandBinding_Goto_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            NavigateToSelectedBookmark();
        }

        private void CommandBinding_GoTo_CanExecute(
            object sender,
            CanExecuteRoutedEventArgs e)
        {
            // Uses the same three conditions as NavigateToSelectedBookmark, so the Go To command
            // is enabled only when running it would actually navigate.
            e.CanExecute =
                xBookmarksListBox.SelectedItems.Count == 1 &&
                GoToCommand != null &&
                GoToCommand.CanExecute(xBookmarksListBox.SelectedItems[0] as Bookmark);
        }

        private void CommandBinding_Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteSelectedBookmark();
        }

        private void CommandBinding_Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Mirrors the checks in DeleteSelectedBookmark: at least one selected item, a bound
            // command, and that command accepting the whole selection.
            e.CanExecute =
                xBookmarksListBox.SelectedItems.Count > 0 &&
                DeleteCommand != null &&
                DeleteCommand.CanExecute(xBookmarksListBox.SelectedItems);
        }

        private void NavigateToSelectedBookmark()
        {
            // With zero or several items selected this does nothing, and so does a double-click.
            if (xBookmarksListBox.SelectedItems.Count == 1)
            {
                var selectedBookmark = xBookmarksListBox.SelectedItems[0] as Bookmark;

                if (GoToCommand != null && GoToCommand.CanExecute(selectedBookmark))
                {
                    GoToCommand.Execute(selectedBookmark);
                }
            }
        }

        private void DeleteSelectedBookmark()
        {
            if (xBookmarksListBox.SelectedItems.Count > 0 &&
                DeleteCommand != null &&
                DeleteCommand.CanExecute(xBookmarksListBox.SelectedItems))
            {
                DeleteCommand.Execute(xBookmarksListBox.SelectedItems);
            }
        }

        /// <summary>
        /// Attaches the menu again before every opening, so a menu detached with
        /// InitContextMenu(false) comes back on the next open.
        /// </summary>
        private void ContextMenu_ContextPopupOpening(object sender, MiraLor.ContextPopupEventArgs args)
        {
            InitContextMenu(true);

            // If the popup was opened by the keyboard we need to position it manually
            if (args.OpenByKeyboard && xBookmarksListBox.SelectedItems.Count > 0)
            {
                // Takes the last ListBoxItem container that reports IsSelected; the result is null
                // when no such container is found.
                var selectedListBoxItem = xBookmarksListBox.ChildrenOfType<ListBoxItem>().Where(item => item.IsSelected).LastOrDefault();

                // The point is the item's bottom-left corner. For example, a 24-pixel-high item
                // gives (0, 24), which is translated into list-box coordinates so the popup opens
                // just below it. If no container is found, the position is default, (0, 0).
                var popupPosition = new Point(0, selectedListBoxItem?.ActualHeight ?? 0);
                args.PopupPosition = selectedListBoxItem?.TranslatePoint(popupPosition, xBookmarksListBox) ?? default;
            }
        }
    }
}
