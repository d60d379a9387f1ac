/*
 * Adapts the editor view's tab stops at the cursor to the ruler's ITabsAccessor, converting
 * between library and UI tab lists with the ToUiList and ToLibraryList helpers inherited from
 * TabsAccessorBase.
 */
using quarefen.wordbe;
using OfficeSuite.Wpf.Controls.Rulers;
using System.Collections.Generic;
using WindowsColor = System.Windows.Media.Color;
using LibraryColor = quarefen.wordbe.Color;
using WindowsColors = System.Windows.Media.Colors;
using OfficeSuite.Wpf.Controls;

namespace WordApp.DocProperties
{
    public class EditorViewTabsAccessor : TabsAccessorBase, ITabsAccessor
    {
        private EditorView _editorView;

        public EditorViewTabsAccessor(EditorView editorView)
        {
            _editorView = editorView;
        }

        public IList<TabStop> GetTabs()
        {
            return ToUiList(_editorView.getTabsAtCursor());
        }

        public void SetTabs(IList<TabStop> tabs)
        {
            _editorView.setTabs(ToLibraryList(tabs));
        }
    }
}
