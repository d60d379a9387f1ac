using System.Collections.ObjectModel;
using System.Windows;
using MiraLor.Controls;

namespace MiraLor
{
    /// <summary>
    /// A window of the suite with sidebars beside its content. SideBars holds the sidebars shown,
    /// for the window's markup to lay them out; the element named "SideBarHost" in the markup or
    /// the template (or the window itself) is where they live.
    /// </summary>
    public class OfficeWindowBase : Window
    {
        public const string SideBarHostName = "SideBarHost";

        /// <summary>
        /// The sidebars shown, in the order they were opened.
        /// </summary>
        public ObservableCollection<SideBarBase> SideBars { get; } = new ObservableCollection<SideBarBase>();

        /// <summary>
        /// The part of the window that shows the sidebars, in its markup or in its template.
        /// </summary>
        public FrameworkElement SideBarHost => (FindName(SideBarHostName) ?? Template?.FindName(SideBarHostName, this)) as FrameworkElement ?? this;

        /// <summary>
        /// Shows the sidebar in front of the others.
        /// </summary>
        public void ShowSideBar(SideBarBase sideBar)
        {
            if (!SideBars.Contains(sideBar))
            {
                SideBars.Add(sideBar);
            }

            foreach (SideBarBase other in SideBars)
            {
                other.IsSelected = ReferenceEquals(other, sideBar);
            }

            sideBar.IsExpanded = true;
        }

        /// <summary>
        /// Closes the sidebar unless its Closing handlers keep it open; the one opened before it
        /// comes in front.
        /// </summary>
        public void HideSideBar(SideBarBase sideBar)
        {
            if (!sideBar.Close())
            {
                return;
            }

            SideBars.Remove(sideBar);
            if (SideBars.Count > 0)
            {
                SideBars[SideBars.Count - 1].IsSelected = true;
            }
        }
    }
}
