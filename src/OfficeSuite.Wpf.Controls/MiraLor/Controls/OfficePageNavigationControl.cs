/*
 * Declares the two commands of a control that draws nothing itself; its template, found through
 * the default style key, does the drawing, and the control keeps no state beyond these commands.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor.Controls
{
    /// <summary>
    /// Two buttons that turn to the previous and the next page by running PrevPageCommand and
    /// NextPageCommand; each button is disabled while its command cannot run.
    /// </summary>
    public class OfficePageNavigationControl : Control
    {
        /// <summary>
        /// Registered without metadata, so the value stays null until it is set or bound, and a
        /// change runs no callback.
        /// </summary>
        public static readonly DependencyProperty PrevPageCommandProperty =
            DependencyProperty.Register(nameof(PrevPageCommand), typeof(ICommand), typeof(OfficePageNavigationControl));

        public static readonly DependencyProperty NextPageCommandProperty =
            DependencyProperty.Register(nameof(NextPageCommand), typeof(ICommand), typeof(OfficePageNavigationControl));

        static OfficePageNavigationControl()
        {
            // Without this override the control would use Control's style key and find no template
            // in Generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OfficePageNavigationControl), new FrameworkPropertyMetadata(typeof(OfficePageNavigationControl)));
            // The control itself is left out of the Tab order, so focus moves straight to the
            // elements of its template.
            IsTabStopProperty.OverrideMetadata(typeof(OfficePageNavigationControl), new FrameworkPropertyMetadata(false));
        }

        public ICommand PrevPageCommand
        {
            get { return (ICommand)GetValue(PrevPageCommandProperty); }
            set { SetValue(PrevPageCommandProperty, value); }
        }

        public ICommand NextPageCommand
        {
            get { return (ICommand)GetValue(NextPageCommandProperty); }
            set { SetValue(NextPageCommandProperty, value); }
        }
    }
}
