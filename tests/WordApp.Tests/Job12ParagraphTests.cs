using System.Linq;
using OfficeSuite.Wpf.Controls.Rulers;
using quarefen.wordbe;
using WordApp.DocProperties;
using Xunit;

namespace WordApp.Tests
{
    public class Job12ParagraphTests
    {
        /// <summary>
        /// Job 12: tab stops set, moved and removed through the tab stops view model (the ruler's and
        /// the tabs dialog's) reach the paragraph through the program's tabs accessor, alignment and
        /// leader mapped to the engine's and back; a fresh view model reads them again.
        /// </summary>
        [Fact]
        public void TabStopsSetAndRemovedReachTheParagraph()
        {
            EditorView editor = Job13ListsTests.NewDocumentEditor();
            var tabs = new TabStopsViewModel(TabsAccessorFactory.GetTabsAccessor(editor));

            tabs.NewTabPosition = 1440;
            tabs.NewTabAlignment = TabAlignment.Center;
            tabs.NewTabLeader = TabLeader.Dot;
            tabs.SetTabCommand.Execute(null);
            tabs.AddNewTab(2880, TabAlignment.Decimal, setToModel: true);
            tabs.AddNewTab(4320, TabAlignment.End, setToModel: true);
            tabs.MoveTab(2, 360, setToModel: true);
            tabs.RemoveTab(2880);

            var again = new TabStopsViewModel(TabsAccessorFactory.GetTabsAccessor(editor));
            Assert.Equal(new[] { "1440 Center Dot", "4680 End None" },
                again.Tabs.Where(tab => !tab.Cleared).Select(tab => $"{tab.PositionTw} {tab.Alignment} {tab.TabLeader}"));

            again.ClearAllTabsCommand.Execute(null);
            Assert.DoesNotContain(new TabStopsViewModel(TabsAccessorFactory.GetTabsAccessor(editor)).Tabs, tab => !tab.Cleared);
        }
    }
}
