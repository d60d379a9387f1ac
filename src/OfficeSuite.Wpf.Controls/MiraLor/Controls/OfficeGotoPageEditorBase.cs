using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor.Controls
{
    /// <summary>
    /// A box that shows the current page and takes a page number: Enter runs GoToPageCommand with
    /// the typed number, kept between 1 and PageCount; Escape or leaving the box shows the current
    /// page again.
    /// </summary>
    public class OfficeGotoPageEditorBase : TextBox
    {
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register(nameof(CurrentPage), typeof(int), typeof(OfficeGotoPageEditorBase),
                new FrameworkPropertyMetadata(1, (d, e) => ((OfficeGotoPageEditorBase)d).ShowCurrentPage()));

        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register(nameof(PageCount), typeof(int), typeof(OfficeGotoPageEditorBase),
                new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty GoToPageCommandProperty =
            DependencyProperty.Register(nameof(GoToPageCommand), typeof(ICommand), typeof(OfficeGotoPageEditorBase));

        public OfficeGotoPageEditorBase()
        {
            ShowCurrentPage();
        }

        /// <summary>
        /// 1-based number of the page shown while the box is not being edited.
        /// </summary>
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }

        /// <summary>
        /// Runs with the 1-based number of the page to go to.
        /// </summary>
        public ICommand GoToPageCommand
        {
            get { return (ICommand)GetValue(GoToPageCommandProperty); }
            set { SetValue(GoToPageCommandProperty, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                GoToTypedPage();
                SelectAll();
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Escape)
            {
                ShowCurrentPage();
                SelectAll();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            SelectAll();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ShowCurrentPage();
        }

        /// <summary>
        /// Goes to the typed page; text that is not a number only brings back the current page.
        /// </summary>
        private void GoToTypedPage()
        {
            if (int.TryParse(Text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out int page))
            {
                page = Math.Min(Math.Max(page, 1), Math.Max(PageCount, 1));
                ICommand command = GoToPageCommand;
                if (command != null && command.CanExecute(page))
                {
                    command.Execute(page);
                }
            }
            ShowCurrentPage();
        }

        private void ShowCurrentPage()
        {
            Text = CurrentPage.ToString(CultureInfo.CurrentCulture);
        }
    }
}
