using System.IO;

namespace MiraLor.Preferences
{
    /// <summary>
    /// Keeps the last picked folder for the running application.
    /// </summary>
    public class LastOpenedLocationStore : ILastOpenedLocationStore
    {
        private string _lastLocation;

        /// <summary>
        /// A folder that no longer exists reads as null, so the dialog falls back to its default.
        /// </summary>
        public string LastLocation
        {
            get { return !string.IsNullOrEmpty(_lastLocation) && Directory.Exists(_lastLocation) ? _lastLocation : null; }
            set { _lastLocation = value; }
        }
    }
}
