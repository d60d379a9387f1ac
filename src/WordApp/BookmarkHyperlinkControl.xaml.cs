/*
 * A user control that exposes dependency properties for its XAML and its parent to bind to:
 * display text, a read-only flag for that text, an items source and a selected item.
 * TextToDisplay, ItemsSource and SelectedItem bind two-way by default, so a parent's plain binding
 * receives changes made inside the control. The control holds no logic beyond loading its XAML.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for BookmarkHyperlinkControl.xaml
    /// </summary>
    public partial class BookmarkHyperlinkControl : UserControl
    {
        public BookmarkHyperlinkControl()
        {
            this.InitializeComponent();
        }

        #region TextToDisplay Property

        public string TextToDisplay
        {
            get { return (string)this.GetValue(TextToDisplayProperty); }
            set { this.SetValue(TextToDisplayProperty, value); }
        }

        /// <summary>
        /// Starts as the empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TextToDisplayProperty =
            DependencyProperty.Register("TextToDisplay", typeof(string), typeof(BookmarkHyperlinkControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion //TextToDisplay Property

        #region TextToDisplayReadOnly Property

        public bool TextToDisplayReadOnly
        {
            get { return (bool)GetValue(TextToDisplayReadOnlyProperty); }
            set { SetValue(TextToDisplayReadOnlyProperty, value); }
        }

        /// <summary>
        /// Plain metadata with a default of false, so bindings to it are one-way unless they state
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty TextToDisplayReadOnlyProperty =
            DependencyProperty.Register("TextToDisplayReadOnly", typeof(bool), typeof(BookmarkHyperlinkControl),
            new FrameworkPropertyMetadata(false));

        #endregion TextToDisplayReadOnly Property

        #region ItemsSource Property

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// No default collection: the value is null until something binds or sets it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(BookmarkHyperlinkControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion ItemsSource Property

        #region SelectedItem Property

        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Typed as object so any element of ItemsSource can be held; the two-way default sends a
        /// selection made in the control back to the bound source.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(BookmarkHyperlinkControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion SelectedItem Property

    }
}
