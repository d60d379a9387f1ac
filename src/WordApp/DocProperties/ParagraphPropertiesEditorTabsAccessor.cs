using System.Collections.Generic;
using OfficeSuite.Wpf.Controls.Rulers;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Connects the tab stops dialog to the paragraph properties being edited: the tabs are read
    /// from and written to the view model's paragraph properties editor, so they reach the
    /// document when the paragraph properties are applied.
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
            _paragraphPropertiesViewModel.ParagraphPropertiesEditor.applyTabChanges(ToLibraryList(tabs));
        }
    }
}
