using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// One entry of a file menu combo box (orientation, margins ...): a title, a description under
    /// it and a picture.
    /// </summary>
    public class FileMenuComboBoxItem : INotifyPropertyChanged
    {
        private string _title;
        private string _description;
        private ImageSource _image;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged();
            }
        }

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                _image = value;
                NotifyPropertyChanged();
            }
        }

        public override string ToString()
        {
            return Title ?? string.Empty;
        }

        /// <summary>
        /// Lets a copy start without the listeners of the item it was copied from.
        /// </summary>
        protected void ClearPropertyChangedHandlers()
        {
            PropertyChanged = null;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
