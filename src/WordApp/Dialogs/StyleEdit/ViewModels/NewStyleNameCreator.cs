/*
 * Builds a name for a new style by formatting a localized pattern with a counter that starts at 1
 * and counts upward. It returns the first result the main document's style table does not know,
 * meaning the style ID lookup gives -1 for it.
 */
using quarefen.wordbe;
using OfficeSuite.Localization;

namespace WordApp.Dialogs.StyleEdit.ViewModels
{
    public class NewStyleNameCreator
    {
        private static readonly string DefaultStyleNameLocalizationKey = "NewStyleDialog_NewStyleName";

        private WordDocumentViewModel WordDocumentViewModel { get; }

        readonly string DefaultStyleNameLocalized = LocalizersRegistry.Localize(DefaultStyleNameLocalizationKey);

        public NewStyleNameCreator(WordDocumentViewModel wordDocument)
        {
            this.WordDocumentViewModel = wordDocument;
        }

        public string CreateNextAvailableName()
        {
            int styleNumberEnumeration = 1;
            string newStyleNameProposal;

            // Example: if the names for 1 and 2 both resolve to a style ID, the loop tries 1, 2
            // and 3 and returns the name for 3.
            do
            {
                newStyleNameProposal = this.MakeStyleName(styleNumberEnumeration);
                styleNumberEnumeration++;
            }
            while (this.IsStyleDuplicate(newStyleNameProposal));

            return newStyleNameProposal;
        }


        private string MakeStyleName(int styleNumber)
        {
            string format = this.DefaultStyleNameLocalized;
            return string.Format(format, styleNumber);
        }

        private bool IsStyleDuplicate(string styleName)
        {
            return this.WordDocumentViewModel.MainWordDocument.getDocumentStyles().getStyleID(styleName) != -1;
        }
    }
}
