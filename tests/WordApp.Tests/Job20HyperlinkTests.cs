using System.Collections.Generic;
using quarefen.wordbe;
using WordApp.Dialogs;
using Xunit;
using Tab = WordApp.Dialogs.InsertHyperlinkViewModel.ESelectedTab;

namespace WordApp.Tests
{
    public class Job20HyperlinkTests
    {
        /// <summary>
        /// Job 20: the hyperlink dialog's text to display follows the address typed until the user
        /// writes a text of his own; the dialog gives the editor commands the text and the address.
        /// </summary>
        [Fact]
        public void DisplayTextFollowsTheAddressUntilEdited()
        {
            var link = new InsertHyperlinkViewModel();

            link.WebAddress = "www.example.com";
            link.WebAddress = "www.example.org";
            Assert.Equal("www.example.org", link.DisplayText);

            link.DisplayText = "Home";
            link.WebAddress = "www.example.net ";
            Assert.Equal(("Home", "www.example.net"), link.Result);

            link.DisplayText = "";
            Assert.Equal(("www.example.net", "www.example.net"), link.Result);
        }

        /// <summary>
        /// Job 20: OK is offered only for a target of the chosen page: an address or e-mail without
        /// spaces, or a bookmark (whose name may have them).
        /// </summary>
        [Theory]
        [InlineData(Tab.HyperLink, "www.example.com", true)]
        [InlineData(Tab.HyperLink, "www.exa mple.com", false)]
        [InlineData(Tab.HyperLink, "   ", false)]
        [InlineData(Tab.Email, "someone@example.com", true)]
        [InlineData(Tab.Email, "some one@example.com", false)]
        [InlineData(Tab.Bookmark, "Chapter one", true)]
        [InlineData(Tab.Bookmark, null, false)]
        public void OkNeedsATargetOnTheChosenPage(Tab tab, string target, bool valid)
        {
            var link = new InsertHyperlinkViewModel();
            link.Bookmarks = target == null ? null : new List<Bookmark> { new Bookmark((Bookmark)null) { name = target } };
            link.WebAddress = tab == Tab.HyperLink ? target : "";
            link.EmailAddress = tab == Tab.Email ? target : "";

            link.SelectedTabEnum = tab;

            Assert.Equal(valid, link.IsValid);
        }
    }
}
