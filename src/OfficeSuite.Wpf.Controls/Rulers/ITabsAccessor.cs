using System.Collections.Generic;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// Reads and writes the tab stops of the paragraph being edited.
    /// </summary>
    public interface ITabsAccessor
    {
        IList<TabStop> GetTabs();

        void SetTabs(IList<TabStop> tabs);
    }
}
