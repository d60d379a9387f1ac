/*
 * Holds header and footer positions with change notification, and clamps negative values during
 * validation.
 */
using MiraLor;

namespace WordApp.Dialogs
{
	public class HeaderFooterPositionsViewModel : ViewModelBase
	{
		private int _headerPosition = 0;
		private int _footerPosition = 0;

		public int HeaderPosition
		{
			get { return _headerPosition; }
			set
			{
				if (_headerPosition != value)
				{
					_headerPosition = value;
					NotifyPropertyChanged("HeaderPosition");
				}
			}
		}

		public int FooterPosition
		{
			get { return _footerPosition; }
			set
			{
				if (_footerPosition != value)
				{
					_footerPosition = value;
					NotifyPropertyChanged("FooterPosition");
				}
			}
		}

		/// <summary>
		/// Both values are checked, not just the first: header -5 and footer 10 set header to 0 and
		/// return false, so the dialog stays open and shows the corrected value.
		/// </summary>
		public bool ValidateData()
		{
			bool result = true;

			if (HeaderPosition < 0)
			{
				HeaderPosition = 0;
				result = false;
			}
			if (FooterPosition < 0)
			{
				FooterPosition = 0;
				result = false;
			}

			return result;
		}
	}
}
