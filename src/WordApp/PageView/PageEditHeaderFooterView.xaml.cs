/*
 * Canvas code-behind that turns clicks and touches on the header or footer regions into the
 * OpenHeaderFooter routed command, and shows or hides the header/footer button grids on every
 * layout pass. On the mouse path, MouseDown captures the mouse and marks double clicks handled.
 * MouseUp releases capture, ignores multi-clicks, and takes the clicked element's DataContext as
 * the HeaderFooterInfoViewModel. It then packs that with the position in this canvas and executes
 * the command if CanExecute allows. The touch handlers follow the same steps with a zero point.
 * The layout handler reads this view's DataContext as a HeaderFooterPageEditorViewModel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuareFen.Wpf.Controls;

namespace WordApp.PageView
{
    /// <summary>
    /// Interaction logic for PageEditHeaderFooterView.xaml
    /// </summary>
    public partial class PageEditHeaderFooterView : Canvas
    {
        public PageEditHeaderFooterView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Routed command owned by this view type. Whatever command binding is reached from the
        /// clicked element decides CanExecute and Execute.
        /// </summary>
        public static RoutedCommand OpenHeaderFooter = new RoutedCommand("OpenHeaderFooter", typeof(PageEditHeaderFooterView));

        private void DropDownButton_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // When the user scroll on the open dropdownButton, close it and do the zoom.
            DropDownButton button = sender as DropDownButton;
            if (button != null)
            {
                // The event is left unhandled, so the wheel keeps bubbling to the ancestor that
                // performs the zoom.
                button.IsOpen = false;
            }
        }

        private void DropDownButton_MouseMove(object sender, MouseEventArgs e)
        {
            // hide the mouse event from the canvas so we don't try to move the element while we don't hold the left button
            e.Handled = true;
        }

        /// <summary>
        /// Capturing the mouse here makes the matching MouseUp arrive at the same element even if
        /// the pointer leaves it before release.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                // hide the double click event from the canvas 
                e.Handled = true;
            }

            (sender as UIElement)?.CaptureMouse();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement)?.ReleaseMouseCapture();
            // Capture is released before this check so it is never left held. The release of a
            // second or later click in a multi-click opens nothing.
            if (e.ClickCount > 1)
            {
                return;
            }

            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }

            HeaderFooterInfoViewModel hfInfoStructure = element.DataContext as HeaderFooterInfoViewModel;
            if (hfInfoStructure == null)
            {
                return;
            }

            // The position is taken relative to this canvas, not to the clicked element.
            var parameter = new OpenHeaderFooterCommandParams
            {
                HFInfo = hfInfoStructure
                ,FromPointInPage = e.GetPosition(this)
            };

            // The command is routed from the clicked element. If no binding can execute it, the
            // click does nothing.
            if (OpenHeaderFooter.CanExecute(parameter, (UIElement)element))
            {
                OpenHeaderFooter.Execute(parameter, (UIElement) element);
            }
        }

        /// <summary>
        /// Runs on every layout pass of the canvas, so the visibility decision follows resizing and
        /// zoom.
        /// </summary>
        private void Canvas_LayoutUpdated(object sender, EventArgs e)
        {
            HeaderFooterPageEditorViewModel headerFooterViewModel = this.DataContext as HeaderFooterPageEditorViewModel;
             if (headerFooterViewModel == null)
             {
                 // when the closing page view does a layout update, the view model is already null
                 return; 
             }
             // pToB is the bottom-right corner of the header button plus its close button, in this
             // canvas's coordinates.
             var pToB = HeaderButton.TranslatePoint( new Point(
                                                        HeaderButton.ActualWidth + HeaderButtonClose.ActualWidth, 
                                                        HeaderButton.ActualHeight) ,this);
            // pfT is the top-right corner of the footer button plus its close button, in this
            // canvas's coordinates.
            var pfT = FooterButton.TranslatePoint(new Point(
                                                        FooterButton.ActualWidth + FooterButtonClose.ActualWidth,
                                                        0), this);

             // A button group is shown only if its right edge fits inside the canvas width. It
             // must also either belong to an active region or not overlap the other group
             // vertically. For example, with pToB.Y = 60 and pfT.Y = 50, an inactive header's
             // buttons are hidden. If both regions are inactive, both groups are hidden.
             bool HeaderMustBeVisible = (pToB.X < this.ActualWidth) && 
                                        (headerFooterViewModel.HeaderInfo.IsActive || (pToB.Y < pfT.Y));

             bool FooterMustBeVisible = (pfT.X < this.ActualWidth) &&
                                        (headerFooterViewModel.FooterInfo.IsActive || (pToB.Y < pfT.Y));


             // Hidden rather than Collapsed keeps the grids arranged, so their ActualWidth and
             // ActualHeight stay meaningful for the next pass's TranslatePoint tests.
             HeaderButtonGrid.Visibility = HeaderMustBeVisible ? Visibility.Visible : Visibility.Hidden;
             FooterButtonGrid.Visibility = FooterMustBeVisible ? Visibility.Visible : Visibility.Hidden;

        }


        /// <summary>
        /// Touch gives no position here, so the command receives (0,0) as FromPointInPage.
        /// </summary>
        private void xCanvasFooter_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element is null)
                return;

            HeaderFooterInfoViewModel hfInfoStructure = element.DataContext as HeaderFooterInfoViewModel;
            if (hfInfoStructure is null)
                return;

            var parameter = new OpenHeaderFooterCommandParams
            {
                HFInfo = hfInfoStructure,
                FromPointInPage = new Point()
            };

            if (OpenHeaderFooter.CanExecute(parameter, element))
            {
                OpenHeaderFooter.Execute(parameter, element);
            }
        }


        /// <summary>
        /// Same path as the footer touch handler, also with (0,0) as FromPointInPage.
        /// </summary>
        private void xCanvasHeader_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element is null)
                return;

            HeaderFooterInfoViewModel hfInfoStructure = element.DataContext as HeaderFooterInfoViewModel;
            if (hfInfoStructure is null)
                return;

            var parameter = new OpenHeaderFooterCommandParams
            {
                HFInfo = hfInfoStructure,
                FromPointInPage = new Point()
            };

            if (OpenHeaderFooter.CanExecute(parameter, element))
            {
                OpenHeaderFooter.Execute(parameter, element);
            }
        }
    }
}
