/*
 * Backs the encoding dialog by listing the system encodings whose code pages Windows reports as
 * valid, sorted by display name, and by decoding the stored bytes with the selected encoding into
 * a preview string. Setting either the selection or the bytes recomputes the preview before the
 * change notification is raised, so bound views get both updates.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MiraLor;

namespace WordApp.Dialogs
{
    internal class EncodingDialogViewModel : ViewModelBase
    {
        private string _decodedText;
        private EncodingInfo[] _encodings = null;
        private EncodingInfo _selectedEncoding;
        /// <summary>
        /// Preview input until TextBytes is assigned; the constructor decodes these bytes for the
        /// first selection.
        /// </summary>
        private byte[] _originalText = new byte[] { 20, 21, 22, 23 };
        public string DefaultSelectedEncodingName
        {
            set
            {
                // There is no break, so if several names match ignoring case the last one wins;
                // with no match the selection is left as it was.
                foreach(EncodingInfo ei in EncodingsList)
                {
                    if (string.Compare(ei.Name, value, StringComparison.OrdinalIgnoreCase) == 0)
                        SelectedEncoding = ei;
                }
            }
        }
        public EncodingDialogViewModel()
        {
            _encodings = Encoding.GetEncodings();
            // Each code page is checked through the Kernel32 call, and those Windows rejects are
            // dropped from the list.
            _encodings = _encodings.Where((enc) => IsValidCodePage((uint)enc.CodePage)).ToArray();
            Array.Sort(_encodings, new EncodingComparer());
            // Requires at least one encoding to survive the filter, since indexing an empty array
            // throws; going through the property also fills the preview.
            SelectedEncoding = _encodings[0];
        }
        [DllImport("Kernel32", EntryPoint = "IsValidCodePage")]
        private static extern bool IsValidCodePage(uint codePage);

        public EncodingInfo[] EncodingsList
        {
            get { return _encodings; }
        }
        public EncodingInfo SelectedEncoding
        {
            get { return _selectedEncoding; }
            set
            {
                _selectedEncoding = value;
                UpdatePreviewText(value);
                NotifyPropertyChanged("SelectedEncoding");
            }
        }

        public string DecodedTextPreview
        {
            get { return _decodedText; }
            set
            {
                _decodedText = value;
                NotifyPropertyChanged("DecodedTextPreview");
            }
        }

        public byte[] TextBytes
        {
            get { return _originalText; }
            set
            {
                _originalText = value;
                // Re-decodes the new bytes with the current selection so the preview follows them.
                UpdatePreviewText(_selectedEncoding);
                NotifyPropertyChanged("TextBytes");
            }
        }

        private void UpdatePreviewText(EncodingInfo encoding)
        {
            // The Encoding is looked up by code page on every update rather than cached.
            Encoding enc = Encoding.GetEncoding(encoding.CodePage);
            DecodedTextPreview = enc.GetString(_originalText);
        }

        private class EncodingComparer : IComparer<EncodingInfo>
        {
            public int Compare(EncodingInfo x, EncodingInfo y)
            {
                // String.CompareTo is culture-sensitive, so the list order follows the current
                // culture's rules for display names.
                return x.DisplayName.CompareTo(y.DisplayName);
            }
        }
    }
}
