using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The tab stops of the paragraph being edited, read through an <see cref="ITabsAccessor"/>
    /// when created. The ruler and the tabs dialog change them here; a change is written back to
    /// the paragraph when asked for (setToModel), and always when a stop is removed.
    /// </summary>
    public class TabStopsViewModel : INotifyPropertyChanged
    {
        private readonly ITabsAccessor _tabsAccessor;
        private FlowDirection _flowDirection = FlowDirection.LeftToRight;

        public TabStopsViewModel(ITabsAccessor tabsAccessor)
        {
            _tabsAccessor = tabsAccessor ?? throw new ArgumentNullException(nameof(tabsAccessor));
            Tabs = new ObservableCollection<TabStop>(tabsAccessor.GetTabs().OrderBy(tab => tab.PositionTw));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All stops of the paragraph in position order, the cleared ones included (they are
        /// written back but not shown on the ruler).
        /// </summary>
        public ObservableCollection<TabStop> Tabs { get; }

        /// <summary>
        /// The reading direction of the paragraph; the ruler and the dialog lay the stops out in it.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get { return _flowDirection; }
            set
            {
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    NotifyPropertyChanged();
                }
            }
        }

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
            tab.PositionTw = Math.Max(0, tab.PositionTw + delta);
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

            Tabs.Remove(tab);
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
                tab.Alignment = alignment;
                tab.Cleared = false;
                NotifyPropertyChanged(nameof(Tabs));
            }

            if (setToModel)
            {
                WriteTabs();
            }
        }

        private void WriteTabs()
        {
            _tabsAccessor.SetTabs(Tabs.ToList());
        }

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
            NotifyPropertyChanged(nameof(Tabs));
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
