using System.IO;
using Microsoft.Win32;
using MiraLor.Preferences;

namespace MiraLor.FileDialogs
{
    /// <summary>
    /// Lets the user pick one existing file, starting in the folder the store remembers and
    /// remembering the folder of the file picked.
    /// </summary>
    public class OpenFileSelector
    {
        private readonly ILastOpenedLocationStore _locationStore;

        public OpenFileSelector(ILastOpenedLocationStore locationStore)
        {
            _locationStore = locationStore;
        }

        public bool TryGetFileName(string filter, out string fileName)
        {
            return TryGetFileName(filter, null, out fileName);
        }

        /// <summary>
        /// Returns false, with a null file name, when the user cancels.
        /// </summary>
        public bool TryGetFileName(string filter, string title, out string fileName)
        {
            var dialog = new OpenFileDialog
            {
                Filter = filter ?? string.Empty,
                CheckFileExists = true,
                Multiselect = false,
            };

            if (!string.IsNullOrEmpty(title))
            {
                dialog.Title = title;
            }

            string initialDirectory = _locationStore?.LastLocation;
            if (!string.IsNullOrEmpty(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }

            System.Windows.Window owner = System.Windows.Application.Current?.MainWindow;
            bool? picked = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            if (picked == true)
            {
                fileName = dialog.FileName;
                if (_locationStore != null)
                {
                    _locationStore.LastLocation = Path.GetDirectoryName(fileName);
                }

                return true;
            }

            fileName = null;
            return false;
        }
    }
}
