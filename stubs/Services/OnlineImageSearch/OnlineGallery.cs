// Stand-in for the online image search gallery (a dialog that searches pictures on a web service
// and downloads the chosen ones). The service cannot be reached here: the user is told that online
// pictures are not available, and no picture is returned. It opens no connection.
using MiraLor;
using OfficeSuite.Localization;

namespace OnlineImageSearch
{
    public static class OnlineGallery
    {
        /// <summary>
        /// The resource key of the message that online pictures are not available.
        /// </summary>
        public const string NotAvailableKey = "OnlineImageSearchNotAvailable";

        /// <summary>
        /// Would show the gallery for pictures of the MIME types, letting the user choose one or
        /// several; here it tells the user the search is not available and returns an empty list.
        /// </summary>
        public static DisposableList<ImageResult> ShowGallery(string[] mimeTypes, bool singleSelectionMode)
        {
            MSMessageBox.Show(LocalizersRegistry.Localize(NotAvailableKey) ?? NotAvailableKey,
                MSApplication.ApplicationName, MSMessageBoxButton.OK, MSMessageBoxImage.Information, "dialogOnlineImageSearch");
            return new DisposableList<ImageResult>();
        }
    }
}
