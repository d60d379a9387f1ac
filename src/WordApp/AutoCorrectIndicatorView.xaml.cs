/*
 * Code-behind for an items control whose XAML attaches these handlers to menu items, drop-down
 * buttons and popups. When a menu item loads, it takes its header and its initial focus from a
 * MenuItemViewModel. Releasing the mouse on a menu item or a drop-down button brings the
 * application's main window back to the front if it is not active. The two popup handlers switch
 * each popup to a custom placement callback. Drop-down buttons open on mouse down and close on
 * mouse leave, and a field carries the "press consumed" state from the press to the matching
 * release.
 */
using System.Windows;
using System.Windows.Input;
using Fluent;
using MiraLor;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for AutoCorrectIndicatorView.xaml
    /// </summary>
    public partial class AutoCorrectIndicatorView : System.Windows.Controls.ItemsControl
    {
        public AutoCorrectIndicatorView()
        {
            this.InitializeComponent();
        }

        void MenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                MenuItemViewModel viewModel = menuItem.DataContext as MenuItemViewModel;
                if (viewModel != null)
                {
                    menuItem.Header = viewModel.Header;

                    if (viewModel.ShouldBeSelectedWhenDisplayed)
                    {
                        // Only the item whose view model asks for it takes keyboard focus when the
                        // menu appears.
                        menuItem.Focus();
                    }
                }
                // Loaded can fire more than once for the same element in WPF, so the handler is
                // removed before it is added, which keeps exactly one subscription.
                menuItem.PreviewMouseUp -= this.MenuItem_Click;
                menuItem.PreviewMouseUp += this.MenuItem_Click;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.FocusMainWindowIfNecessary();
        }

        /// <summary>
        /// Does nothing while the main window is already active; if Activate reports failure,
        /// keyboard focus is not requested.
        /// </summary>
        private void FocusMainWindowIfNecessary()
        {
            var mainWindow = MSApplication.Current.MainWindow;
            if (!mainWindow.IsActive)
            {
                bool wasSuccessful = mainWindow.Activate();
                if (wasSuccessful)
                {
                    mainWindow.Focus();
                }
            }
        }

        /// <summary>
        /// Marking the preview event handled stops the right-button press from routing any further.
        /// </summary>
        private void BlockPreviewMouseRightButton(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void toolBarPopup_Loaded(object sender, RoutedEventArgs e)
        {
            var popup = sender as System.Windows.Controls.Primitives.Popup;
            if (popup != null)
            {
                popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                popup.CustomPopupPlacementCallback = this.PlacePopup;
            }
        }

        /// <summary>
        /// Places the popup's top-left corner just under the target: with a 100-high target and
        /// offset (0,0), it lands at (0,100).
        /// </summary>
        private System.Windows.Controls.Primitives.CustomPopupPlacement[] PlacePopup(Size popupSize,
            Size targetSize, Point offset)
        {
            System.Windows.Controls.Primitives.CustomPopupPlacement placement =
                new System.Windows.Controls.Primitives.CustomPopupPlacement(new Point(offset.X, targetSize.Height + offset.Y),
                    System.Windows.Controls.Primitives.PopupPrimaryAxis.Vertical);

            return new[] { placement };
        }

        private void FormattingPopup_Loaded(object sender, RoutedEventArgs e)
        {
            var popup = sender as System.Windows.Controls.Primitives.Popup;
            if (popup != null)
            {
                popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                popup.CustomPopupPlacementCallback = this.FormattingPlacePopup;
            }
        }

        /// <summary>
        /// Uses the offset alone, so the popup's top-left corner sits on the target's top-left
        /// corner instead of below it.
        /// </summary>
        private System.Windows.Controls.Primitives.CustomPopupPlacement[] FormattingPlacePopup(Size popupSize,
            Size targetSize, Point offset)
        {
            System.Windows.Controls.Primitives.CustomPopupPlacement placement =
                new System.Windows.Controls.Primitives.CustomPopupPlacement(new Point(offset.X, offset.Y),
                    System.Windows.Controls.Primitives.PopupPrimaryAxis.Vertical);

            return new[] { placement };
        }

        /// <summary>
        /// An open drop-down closes as soon as the pointer leaves its button.
        /// </summary>
        private void DropDownButton_MouseLeave(object sender, MouseEventArgs e)
        {
            var dropDownButton = sender as DropDownButton;
            if ((dropDownButton != null) && dropDownButton.IsDropDownOpen)
            {
                dropDownButton.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Runs on every release and first refocuses the main window. The release is swallowed only
        /// if DropDownButton_PreviewMouseDown consumed the press; in that case the flag is cleared
        /// here.
        /// </summary>
        private void DropDownButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.FocusMainWindowIfNecessary();

            if (this.isPreviewMouseDownHandled)
            {
                e.Handled = true;
                this.isPreviewMouseDownHandled = false;
            }
        }

        /// <summary>
        /// Opens a closed drop-down directly and marks the press handled, then sets the flag so the
        /// paired release is swallowed too. A press on a drop-down that is already open passes
        /// through untouched.
        /// </summary>
        private void DropDownButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var dropDownButton = sender as DropDownButton;
            if ((dropDownButton != null) && !dropDownButton.IsDropDownOpen)
            {
                dropDownButton.IsDropDownOpen = !dropDownButton.IsDropDownOpen;
                e.Handled = true;
                this.isPreviewMouseDownHandled = true;
            }
        }

        /// <summary>
        /// Set by the preview mouse-down handler and cleared by the next preview mouse-up; it stays
        /// true until such a release arrives.
        /// </summary>
        private bool isPreviewMouseDownHandled;
    }
}
