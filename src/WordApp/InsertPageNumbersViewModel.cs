/*
 * Holds the settings of the insert page numbers dialog: number format, location, alignment,
 * starting page and section continuation. The constructor sets the defaults. Location is stored as
 * one of two localized strings, and InsertInHeader compares it with the first of them. Validate
 * checks the starting page against limits read for the currently selected format and reports a
 * failure in a message box.
 */
using QuareFen.Wpf;
using MiraLor;
using System;
using System.Collections.Generic;
using System.Windows;
using quarefen.wordbe;
using OfficeSuite.Localization;

namespace WordApp
{
    public class InsertPageNumbersViewModel : ViewModelBase
    {
        private bool _fromMainText;

        private NumberFormats _numberFormat;

        private string _location;
        private List<string> _locationItems;

        private AlignmentProperty _alignment;

        public int _startingPage;

        private bool _continuePreviousSection;

        public NumberFormats NumberFormat
        {
            get { return _numberFormat; }
            set
            {
                _numberFormat = value;
                NotifyPropertyChanged("NumberFormat");
            }
        }
        public IEnumerable<NumberFormats> NumberFormatItems
        {
            get
            {
                return new[] {
                    NumberFormats.Decimal,
                    NumberFormats.NumberInDash,
                    NumberFormats.LowercaseLetter,
                    NumberFormats.UppercaseLetter,
                    NumberFormats.LowercaseRoman,
                    NumberFormats.UppercaseRoman,
                };
            }
        }
        public string Location
        {
            get { return _location; }
            set {
                _location = value;
                NotifyPropertyChanged("Location");
            }
        }

        /// <summary>
        /// The first localized item means header. Any other value makes InsertInHeader false.
        /// </summary>
        public void SetLocation(bool IsHeader)
        {
            Location = IsHeader ? LocationItems[0] : LocationItems[1];
        }

        public bool InsertInHeader
        {
            get { return Location == LocationItems[0]; }
        }

        public List<string> LocationItems
        {
            get
            {
                // The list is built once from localized resources and then reused. An empty cached
                // list would be rebuilt.
                if (_locationItems != null && _locationItems.Count > 0)
                {
                    return _locationItems;
                }

                var list = new List<string>();
                for (int i = 1; i <= 2; i++)
                {
                    // Keys are suffixed 1 and 2, giving the two location items in order.
                    var item = LocalizersRegistry.Localize("InsertPageNumbers_LocationItem" + i);
                    list.Add(item);
                }

                _locationItems = list;
                return _locationItems;
            }
        }

        public AlignmentProperty Alignment
        {
            get { return _alignment; }
            set
            {
                _alignment = value;
                NotifyPropertyChanged("Alignment");
            }
        }

        public int StartingPage
        {
            get { return _startingPage; }
            set
            {
                if (_startingPage != value)
                {
                    // Negative values are stored as 0; for example, setting -3 stores 0 and
                    // notifies. The upper limit is checked only in Validate.
                    if (value < 0)
                    {
                        _startingPage = 0;
                    }
                    else
                    {
                        _startingPage = value;
                    }
                    NotifyPropertyChanged("StartingPage");
                }
            }
        }

        public bool ContinuePreviousSection
        {
            get { return _continuePreviousSection; }
            set
            {
                _continuePreviousSection = value;
                NotifyPropertyChanged("ContinuePreviousSection");
            }
        }

        public bool LocationEnabled
        {
            get { return _fromMainText; }
        }

        public Visibility AlignmentVisibility
        {
            get
            {
                // Alignment is shown only when numbers are inserted from the main text.
                if (!_fromMainText)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public bool FromMainText
        {
            get { return _fromMainText; }
            set
            {
                if (_fromMainText != value)
                {
                    _fromMainText = value;
                    NotifyPropertyChanged("FromMainText");
                    NotifyPropertyChanged("LocationEnabled");
                    NotifyPropertyChanged("AlignmentVisibility");
                }
            }
        }

        /// <summary>
        /// Converts by casting the underlying value, so both enums must share numbering for the
        /// formats offered.
        /// </summary>
        public void SetNumberFormat(NumberFormatProperty numberFormat)
        {
            NumberFormat = (NumberFormats)numberFormat;
        }

        public NumberFormatProperty GetNumberFormat()
        {
            return (NumberFormatProperty)NumberFormat;
        }

        public InsertPageNumbersViewModel()
        {
            NumberFormat = NumberFormats.Decimal;
            Location = LocationItems[0];
            Alignment = AlignmentProperty.Left;
            // Goes through the setter, so StartingPage is announced. _fromMainText is assigned
            // directly, without notification.
            this.StartingPage = 1;
            _fromMainText = true;
        }

        public bool Validate()
        {
            var isValid = true;
            var errorMessage = string.Empty;
            // The limits come from the engine for the current format, so the same page number can
            // pass for one format and fail for another.
            if (!StartingPage.IsBetween(MinPageNumber, MaxPageNumber))
            {
                isValid = false;
                errorMessage = string.Format(LocalizersRegistry.Localize("InsertPageNumberValidationErrorFormat"), MinPageNumber, MaxPageNumber);
            }

            // The message box appears only on failure. On success the method just returns true.
            if (!isValid && !errorMessage.Equals(string.Empty))
            {
                MSMessageBox.Show(errorMessage, LocalizersRegistry.Localize("ErrorTitle"));
            }

            return isValid;
        }

        private int MinPageNumber => PageNumberUtils.getMinimumPageNumberValueForStyle(GetNumberFormat());
        private int MaxPageNumber => PageNumberUtils.getMaximumPageNumberValueForStyle(GetNumberFormat());
    }
}
