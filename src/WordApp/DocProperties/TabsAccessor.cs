/*
 * Converts tab stops between the ruler's TabStop list and the library's TabElementVector, mapping
 * enums through one WordUiToLibEnumMapper. The factory picks an accessor by its source: a
 * paragraph properties view model or an editor view.
 */
using System.Collections.Generic;
using System.Linq;

using quarefen.wordbe;

using OfficeSuite.Wpf.Controls.Rulers;

namespace WordApp.DocProperties
{
    public class TabsAccessorBase
    {
        protected TabElementVector ToLibraryList(IList<TabStop> tabs)
        {
            // The method group resolves to the TabStop-to-TabElement overload because of the
            // element type.
            return new TabElementVector(tabs.Select(this.Convert).ToList());
        }

        protected IList<TabStop> ToUiList(TabElementVector tabElements)
        {
            return tabElements.Select(this.Convert).ToList();
        }

        private TabStop Convert(TabElement tabElement)
        {
            // A cleared tab has no real alignment, so it becomes Cleared = true with Left as a
            // placeholder. On the way back, Cleared wins over Alignment. Example: a cleared Right
            // tab goes out as JC_CLEAR and comes back as Left, Cleared.
            bool isClearTab = tabElement.getAlignment() == TabElementAlignment.JC_CLEAR;

            return new TabStop
            {
                PositionTw = tabElement.getPosition(),
                Alignment = isClearTab ? TabAlignment.Left : this._mapper.Transform(tabElement.getAlignment()),
                TabLeader = this._mapper.Transform(tabElement.getLeader()),
                Cleared = isClearTab,
            };
        }

        private TabElement Convert(TabStop tabStop)
        {
            return WordBEDotNet.createTabElement(
                tabStop.Cleared ? TabElementAlignment.JC_CLEAR : this._mapper.Transform(tabStop.Alignment),
                tabStop.PositionTw,
                this._mapper.Transform(tabStop.TabLeader));
        }

        private readonly WordUiToLibEnumMapper _mapper = new WordUiToLibEnumMapper();
    }

    public static class TabsAccessorFactory
    {
        public static ITabsAccessor GetTabsAccessor(ParagraphPropertiesViewModel paragraphPropertiesViewModel)
        {
            return new ParagraphPropertiesEditorTabsAccessor(paragraphPropertiesViewModel);
        }

        public static ITabsAccessor GetTabsAccessor(EditorView editorView)
        {
            return new EditorViewTabsAccessor(editorView);
        }
    }
}
