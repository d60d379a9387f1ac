using System.Collections.Generic;
using OfficeSuite.Wpf.Controls.Rulers;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Connects the tab stops dialog and the ruler to the paragraph properties being edited: the
    /// tabs are read from the view model's paragraph properties editor and written through its
    /// Tabs, which applies them to the document at once unless the view model keeps them pending
    /// (ShouldApplyTabsOnSet false, as the style editor's copy does) until its properties apply.
    /// </summary>
    public class ParagraphPropertiesEditorTabsAccessor : TabsAccessorBase, ITabsAccessor
    {
        private readonly ParagraphPropertiesViewModel _paragraphPropertiesViewModel;

        public ParagraphPropertiesEditorTabsAccessor(ParagraphPropertiesViewModel paragraphPropertiesViewModel)
        {
            _paragraphPropertiesViewModel = paragraphPropertiesViewModel;
        }

        public IList<TabStop> GetTabs()
        {
            return ToUiList(_paragraphPropertiesViewModel.ParagraphPropertiesEditor.getTabs());
        }

        public void SetTabs(IList<TabStop> tabs)
        {
            _paragraphPropertiesViewModel.Tabs = ToLibraryList(tabs);
        }
    }
}
