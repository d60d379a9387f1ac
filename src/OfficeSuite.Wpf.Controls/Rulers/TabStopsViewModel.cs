using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The tab stops of the paragraph being edited, read through an <see cref="ITabsAccessor"/>
    /// when created. The ruler and the tabs dialog change them here. The ruler's changes are
    /// written back to the paragraph when it asks (setToModel), a removed stop always; the dialog's
    /// commands write back at once. The paragraph takes the stops written back as changes, so a
    /// stop removed or moved away stays in the list as a cleared stop at its old position.
    /// </summary>
    public class TabStopsViewModel : BindableBase
    {
        private readonly ITabsAccessor _tabsAccessor;
        /// <summary>
        /// The FlowDirection, kept as its number so that the class loads where WPF's
        /// PresentationCore is missing (the tests run under Mono); 0 is LeftToRight.
        /// </summary>
        private int _flowDirection;
        private TabStop _selectedTab;
        private int _newTabPosition;
        private TabAlignment _newTabAlignment = TabAlignment.Start;
        private TabLeader _newTabLeader = TabLeader.None;
        private ICommand _setTabCommand;
        private ICommand _clearTabCommand;
        private ICommand _clearAllTabsCommand;

        public TabStopsViewModel(ITabsAccessor tabsAccessor)
        {
            _tabsAccessor = tabsAccessor ?? throw new ArgumentNullException(nameof(tabsAccessor));
            Tabs = new ObservableCollection<TabStop>(tabsAccessor.GetTabs().OrderBy(tab => tab.PositionTw));
        }

        /// <summary>
        /// All stops of the paragraph in position order, the cleared ones included (they are
        /// written back but not shown).
        /// </summary>
        public ObservableCollection<TabStop> Tabs { get; }

        /// <summary>
        /// The reading direction of the paragraph; the ruler and the dialog lay the stops out in it.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get { return (FlowDirection)_flowDirection; }
            set { SetProperty(ref _flowDirection, (int)value); }
        }

        /// <summary>
        /// The stop chosen in the dialog's list; choosing one copies it into the New* fields.
        /// </summary>
        public TabStop SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (SetProperty(ref _selectedTab, value) && value != null)
                {
                    NewTabPosition = value.PositionTw;
                    NewTabAlignment = value.Alignment;
                    NewTabLeader = value.TabLeader == TabLeader.NotSet ? TabLeader.None : value.TabLeader;
                }
            }
        }

        /// <summary>
        /// Position, in twips, of the stop that SetTabCommand sets.
        /// </summary>
        public int NewTabPosition
        {
            get { return _newTabPosition; }
            set { SetProperty(ref _newTabPosition, Math.Max(0, value)); }
        }

        public TabAlignment NewTabAlignment
        {
            get { return _newTabAlignment; }
            set { SetProperty(ref _newTabAlignment, value); }
        }

        public TabLeader NewTabLeader
        {
            get { return _newTabLeader; }
            set { SetProperty(ref _newTabLeader, value); }
        }

        /// <summary>
        /// Sets a stop at NewTabPosition with NewTabAlignment and NewTabLeader.
        /// </summary>
        public ICommand SetTabCommand => _setTabCommand ?? (_setTabCommand = new DelegateCommand(() =>
        {
            AddNewTab(NewTabPosition, NewTabAlignment, setToModel: false);
            TabStop tab = Tabs.First(t => t.PositionTw == NewTabPosition);
            tab.TabLeader = NewTabLeader;
            SelectedTab = tab;
            WriteTabs();
        }));

        /// <summary>
        /// Removes the selected stop.
        /// </summary>
        public ICommand ClearTabCommand => _clearTabCommand ?? (_clearTabCommand = new DelegateCommand(() =>
        {
            if (SelectedTab != null)
            {
                RemoveTab(SelectedTab.PositionTw);
                SelectedTab = null;
            }
        }));

        /// <summary>
        /// Removes every stop of the paragraph.
        /// </summary>
        public ICommand ClearAllTabsCommand => _clearAllTabsCommand ?? (_clearAllTabsCommand = new DelegateCommand(() =>
        {
            foreach (TabStop tab in Tabs.Where(t => !t.Cleared).ToList())
            {
                ClearTab(tab);
            }
            SelectedTab = null;
            WriteTabs();
        }));

        /// <summary>
        /// Moves the stop at index in Tabs by delta twips, never before the start of the line.
        /// </summary>
        public void MoveTab(int index, int delta, bool setToModel)
        {
            if (index < 0 || index >= Tabs.Count)
            {
                return;
            }

            TabStop tab = Tabs[index];
            int oldPosition = tab.PositionTw;
            tab.PositionTw = Math.Max(0, oldPosition + delta);
            if (tab.PositionTw != oldPosition)
            {
                // A cleared stop where the tab lands gives way to it; one is left where it was.
                foreach (TabStop cleared in Tabs.Where(t => t.Cleared && t.PositionTw == tab.PositionTw).ToList())
                {
                    Tabs.Remove(cleared);
                }
                Tabs.Add(new TabStop { PositionTw = oldPosition, Alignment = TabAlignment.Left, Cleared = true });
            }
            SortTabs();

            if (setToModel)
            {
                WriteTabs();
            }
        }

        /// <summary>
        /// Removes the shown stop at position (twips) and writes the stops back. Nothing happens
        /// when no stop stands there.
        /// </summary>
        public void RemoveTab(int position)
        {
            TabStop tab = Tabs.FirstOrDefault(t => !t.Cleared && t.PositionTw == position);
            if (tab == null)
            {
                return;
            }

            ClearTab(tab);
            WriteTabs();
        }

        /// <summary>
        /// Sets a stop at position (twips). A stop already there, shown or cleared, takes the new
        /// alignment instead of getting a twin.
        /// </summary>
        public void AddNewTab(int position, TabAlignment alignment, bool setToModel)
        {
            position = Math.Max(0, position);
            TabStop tab = Tabs.FirstOrDefault(t => t.PositionTw == position);
            if (tab == null)
            {
                Tabs.Add(new TabStop { PositionTw = position, Alignment = alignment, TabLeader = TabLeader.None });
                SortTabs();
            }
            else
            {
                // A new item, so that the list's views follow.
                Tabs[Tabs.IndexOf(tab)] = new TabStop { PositionTw = position, Alignment = alignment, TabLeader = tab.TabLeader };
                RaisePropertyChanged(nameof(Tabs));
            }

            if (setToModel)
            {
                WriteTabs();
            }
        }

        /// <summary>
        /// Puts a cleared stop in the place of a shown one (a new item, so that the list's views
        /// follow).
        /// </summary>
        private void ClearTab(TabStop tab)
        {
            Tabs[Tabs.IndexOf(tab)] = new TabStop { PositionTw = tab.PositionTw, Alignment = TabAlignment.Left, TabLeader = tab.TabLeader, Cleared = true };
        }

        private void WriteTabs()
        {
            _tabsAccessor.SetTabs(Tabs.ToList());
        }

        /// <summary>
        /// Puts the stops back in position order, moving items so that the list's views follow.
        /// </summary>
        private void SortTabs()
        {
            var sorted = Tabs.OrderBy(tab => tab.PositionTw).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int oldIndex = Tabs.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    Tabs.Move(oldIndex, i);
                }
            }
            RaisePropertyChanged(nameof(Tabs));
        }
    }
}
