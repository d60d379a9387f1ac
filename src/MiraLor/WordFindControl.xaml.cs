/*
 * Presents find controls whose state lives in dependency properties so that a host can bind to it:
 * the search text, its history list, the case, whole-word and selection flags, and the enabling
 * switches. The next and previous handlers check IsFindEnabled. Only when it is true do they raise
 * the matching C# event and then execute the bound command through
 * DelegateAndRoutedCommandsManager.CallExecute with a null parameter. SearchInvoked takes the
 * find-next path, so invoking the search behaves like find next. The flag properties,
 * HasRunningOperation, IsReplaceEnabled and IsSearchOptionsCollapsed are only stored here; no code
 * in this class reads them.
 */
using MiraLor;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiraLor
{
    public partial class WordFindControl : UserControl
    {
        /// <summary>
        /// Defaults to false; the constructor also sets it to false as a local value.
        /// </summary>
        public static readonly DependencyProperty HasRunningOperationProperty =
        DependencyProperty.Register("HasRunningOperation", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(false));

        /// <summary>
        /// A control with no value reads an empty string rather than null, though a binding can
        /// still push null in.
        /// </summary>
        public static readonly DependencyProperty FindTextProperty =
        DependencyProperty.Register("FindText", typeof(string), typeof(WordFindControl),
        new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FlagCaseSensitiveProperty =
        DependencyProperty.Register("FlagCaseSensitive", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(false));

        public static readonly DependencyProperty FlagMatchWholeWordsProperty =
        DependencyProperty.Register("FlagMatchWholeWords", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(false));

        public static readonly DependencyProperty FlagSearchInSelectionProperty =
        DependencyProperty.Register("FlagSearchInSelection", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(false));

        /// <summary>
        /// The only flag here whose default is true, so search in selection stays available unless
        /// the host turns it off.
        /// </summary>
        public static readonly DependencyProperty IsSearchInSelectionEnabledProperty =
        DependencyProperty.Register("IsSearchInSelectionEnabled", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(true));

        /// <summary>
        /// The default BindingList is created once, when the property is registered, and every
        /// instance without its own value reads that same list. Adding to it through one control
        /// therefore shows in all other controls that still use the default.
        /// </summary>
        public static readonly DependencyProperty FindTextItemsProperty =
        DependencyProperty.Register("FindTextItems", typeof(System.Collections.IEnumerable), typeof(WordFindControl),
        new PropertyMetadata(new System.ComponentModel.BindingList<string>()));

        /// <summary>
        /// Defaults to null until the host supplies a command; the previous command below starts
        /// the same way.
        /// </summary>
        public static readonly DependencyProperty FindNextCommandProperty =
        DependencyProperty.Register("FindNextCommand", typeof(System.Windows.Input.ICommand), typeof(WordFindControl),
        new PropertyMetadata(null));

        public static readonly DependencyProperty FindPrevCommandProperty =
        DependencyProperty.Register("FindPrevCommand", typeof(System.Windows.Input.ICommand), typeof(WordFindControl),
        new PropertyMetadata(null));

        /// <summary>
        /// No default is given, so WPF uses false for this bool; until the host sets it true, the
        /// next and previous handlers do nothing.
        /// </summary>
        public static readonly DependencyProperty IsFindEnabledProperty =
        DependencyProperty.Register("IsFindEnabled", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata());

        /// <summary>
        /// Also starts false, because no explicit default is supplied.
        /// </summary>
        public static readonly DependencyProperty IsReplaceEnabledProperty =
        DependencyProperty.Register("IsReplaceEnabled", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata());

        public static readonly DependencyProperty IsSearchOptionsCollapsedProperty =
        DependencyProperty.Register("IsSearchOptionsCollapsed", typeof(bool), typeof(WordFindControl),
        new PropertyMetadata(false));

        public WordFindControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces any local value for this property set
            // by the control's own markup. Values the host assigns are applied after the
            // constructor returns and therefore win.
            this.HasRunningOperation = false;
        }

        /// <summary>
        /// Raised before FindNextCommand executes, with the clicked element as sender rather than
        /// this control.
        /// </summary>
        public event EventHandler<RoutedEventArgs> FindNextClick;

        /// <summary>
        /// Raised before FindPrevCommand executes; its sender is passed through unchanged, as for
        /// FindNextClick.
        /// </summary>
        public event EventHandler<RoutedEventArgs> FindPrevClick;

        public bool HasRunningOperation
        {
            get { return (bool)GetValue(HasRunningOperationProperty); }
            set { SetValue(HasRunningOperationProperty, value); }
        }

        public string FindText
        {
            get { return (string)GetValue(FindTextProperty); }
            set { SetValue(FindTextProperty, value); }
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

        public System.Collections.IEnumerable FindTextItems
        {
            get { return (System.Collections.IEnumerable)GetValue(FindTextItemsProperty); }
            set { SetValue(FindTextItemsProperty, value); }
        }

        public System.Windows.Input.ICommand FindNextCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FindNextCommandProperty); }
            set { SetValue(FindNextCommandProperty, value); }
        }

        public System.Windows.Input.ICommand FindPrevCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FindPrevCommandProperty); }
            set { SetValue(FindPrevCommandProperty, value); }
        }

        public bool IsFindEnabled
        {
            get { return (bool)GetValue(IsFindEnabledProperty); }
            set { SetValue(IsFindEnabledProperty, value); }
        }

        public bool IsReplaceEnabled
        {
            get { return (bool)GetValue(IsReplaceEnabledProperty); }
            set { SetValue(IsReplaceEnabledProperty, value); }
        }

        public bool IsSearchOptionsCollapsed
        {
            get
            {
                return (bool)this.GetValue(IsSearchOptionsCollapsedProperty);
            }
            set
            {
                this.SetValue(IsSearchOptionsCollapsedProperty, value);
            }
        }

        /// <summary>
        /// When IsFindEnabled is false, neither the event nor the command runs and the click is
        /// dropped without feedback. Subscribers run first, so any state a handler changes is
        /// already in place when the command executes.
        /// </summary>
        private void OnFindNextClicked(object sender, RoutedEventArgs e)
        {
            if (IsFindEnabled)
            {
                this.FindNextClick?.Invoke(sender, e);

                DelegateAndRoutedCommandsManager.CallExecute(this.FindNextCommand, null);
            }
        }

        /// <summary>
        /// Mirrors the next handler with the previous event and command, including the
        /// IsFindEnabled gate and the event-before-command order.
        /// </summary>
        private void OnFindPrevClicked(object sender, RoutedEventArgs e)
        {
            if (IsFindEnabled)
            {
                this.FindPrevClick?.Invoke(sender, e);

                DelegateAndRoutedCommandsManager.CallExecute(this.FindPrevCommand, null);
            }
        }

        /// <summary>
        /// Passes its own sender and arguments on, so FindNextClick subscribers receive the element
        /// that raised the search, not the next button.
        /// </summary>
        private void SearchInvoked(object sender, RoutedEventArgs e)
        {
            OnFindNextClicked(sender, e);
        }
    }
}
