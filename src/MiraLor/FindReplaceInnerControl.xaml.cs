/*
 * A reusable block of the find and replace tabs that exposes the search pattern, its history list
 * and the search flags as dependency properties, so the parent tab binds to them and owns the
 * values. Focus goes to the pattern box once the control loads. Pressing Enter there becomes a
 * bubbling routed event, so any ancestor can run the search without a reference to this control.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// The part shared by the find and the replace tab: the pattern box with its history and the search
    /// options. Enter in the pattern box raises <see cref="SearchInvoked"/>.
    /// </summary>
    public partial class FindReplaceInnerControl : UserControl
    {
        /// <summary>
        /// Bubbling means the event travels from this control up through its ancestors, so a tab or
        /// window above it can handle it with AddHandler as well as through the CLR event.
        /// </summary>
        public static readonly RoutedEvent SearchInvokedEvent =
            EventManager.RegisterRoutedEvent("SearchInvoked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FindReplaceInnerControl));

        /// <summary>
        /// Two-way by default, so a plain binding in the parent writes the typed pattern back to
        /// the view model without stating Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty FindTextProperty =
            DependencyProperty.Register("FindText", typeof(string), typeof(FindReplaceInnerControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The history entries offered with the pattern box; null until the parent binds a
        /// collection.
        /// </summary>
        public static readonly DependencyProperty FindTextItemsProperty =
            DependencyProperty.Register("FindTextItems", typeof(IEnumerable), typeof(FindReplaceInnerControl),
            new PropertyMetadata(null));

        /// <summary>
        /// AddOwner reuses the property that WordFindControl registered instead of making a new
        /// one, giving it new metadata here: false by default and two-way by default.
        /// </summary>
        public static readonly DependencyProperty FlagCaseSensitiveProperty =
            WordFindControl.FlagCaseSensitiveProperty.AddOwner(typeof(FindReplaceInnerControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty FlagMatchWholeWordsProperty =
            WordFindControl.FlagMatchWholeWordsProperty.AddOwner(typeof(FindReplaceInnerControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty FlagSearchInSelectionProperty =
            WordFindControl.FlagSearchInSelectionProperty.AddOwner(typeof(FindReplaceInnerControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Unlike the flags, this one is one-way by default and starts true; the parent only feeds
        /// it in, to switch the in-selection option on or off.
        /// </summary>
        public static readonly DependencyProperty IsSearchInSelectionEnabledProperty =
            WordFindControl.IsSearchInSelectionEnabledProperty.AddOwner(typeof(FindReplaceInnerControl),
            new PropertyMetadata(true));

        public static readonly DependencyProperty IsSearchOptionsCollapsedProperty =
            DependencyProperty.Register("IsSearchOptionsCollapsed", typeof(bool), typeof(FindReplaceInnerControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public FindReplaceInnerControl()
        {
            InitializeComponent();
            // Focus waits for Loaded because the box cannot take keyboard focus before it is in
            // the visual tree.
            Loaded += (sender, e) => xFindTextBox.Focus();
        }

        /// <summary>
        /// Raised when Enter is pressed in the pattern box.
        /// </summary>
        public event RoutedEventHandler SearchInvoked
        {
            add { AddHandler(SearchInvokedEvent, value); }
            remove { RemoveHandler(SearchInvokedEvent, value); }
        }

        public string FindText
        {
            get { return (string)GetValue(FindTextProperty); }
            set { SetValue(FindTextProperty, value); }
        }

        public IEnumerable FindTextItems
        {
            get { return (IEnumerable)GetValue(FindTextItemsProperty); }
            set { SetValue(FindTextItemsProperty, value); }
        }

        public bool FlagCaseSensitive
        {
            get { return (bool)GetValue(FlagCaseSensitiveProperty); }
            set { SetValue(FlagCaseSensitiveProperty, value); }
        }

        public bool FlagMatchWholeWords
        {
            get { return (bool)GetValue(FlagMatchWholeWordsProperty); }
            set { SetValue(FlagMatchWholeWordsProperty, value); }
        }

        public bool FlagSearchInSelection
        {
            get { return (bool)GetValue(FlagSearchInSelectionProperty); }
            set { SetValue(FlagSearchInSelectionProperty, value); }
        }

        public bool IsSearchInSelectionEnabled
        {
            get { return (bool)GetValue(IsSearchInSelectionEnabledProperty); }
            set { SetValue(IsSearchInSelectionEnabledProperty, value); }
        }

        public bool IsSearchOptionsCollapsed
        {
            get { return (bool)GetValue(IsSearchOptionsCollapsedProperty); }
            set { SetValue(IsSearchOptionsCollapsedProperty, value); }
        }

        private void FindTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Marking Enter handled stops the handlers further along this key event's route
                // from acting on it as well.
                e.Handled = true;
                // The event's source is this control, so a handler higher up can tell which inner
                // control asked for the search.
                RaiseEvent(new RoutedEventArgs(SearchInvokedEvent, this));
            }
        }
    }
}
