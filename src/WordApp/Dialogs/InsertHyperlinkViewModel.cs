/*
 * Holds the input for a hyperlink to a web address, an email address or a bookmark. The selected
 * tab decides which field LinkText reads, and IsValid and Result both work from that value. While
 * the display text is empty or still equals the previous address, it follows the address as it is
 * typed. Subject also has an escaped form for use in a URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraLor;
using MiraLor.Utils;
using quarefen.wordbe;

namespace WordApp.Dialogs
{
	public class InsertHyperlinkViewModel : ViewModelBase
	{
		/// <summary>
		/// SelectedTab stores these as ints: HyperLink 0, Email 1, Bookmark 2.
		/// </summary>
		public enum ESelectedTab
		{
			HyperLink,
			Email,
			Bookmark 
		}

		private object _selectedItem;
		private int _selectedTab = 0;
		private string _displayText = "";
		private string _webAddress = "";
		private string _emailAddress = "";
		private string _subject = "";
		private List<Bookmark> _bookmarks = new List<Bookmark>();

		public InsertHyperlinkViewModel()
		{ 
			SelectedTab = (int)ESelectedTab.HyperLink; 
			ReadOnlyDisplayText = false;
		}

		public string DisplayText
		{
			get => _displayText;
			set => this.SetProperty(ref _displayText, value, () =>
				{
					NotifyPropertyChanged(nameof(IsValid));
				});
		}

		public string WebAddress
		{
			get { return _webAddress; }
			set
			{
				// Runs before the field changes so the old address can be compared: if DisplayText
				// was "ab" from address "ab", typing "abc" makes it "abc", but text the user
				// typed, such as "Home", stays.
				UpdateDisplayText(_webAddress, value);
				_webAddress = value;
				NotifyPropertyChanged(nameof(WebAddress));
				NotifyPropertyChanged(nameof(IsValid));
			}
		}

		private void UpdateDisplayText(string oldValue, string newValue)
		{
			if (string.IsNullOrEmpty(DisplayText) || DisplayText.Equals(oldValue))
			{
				DisplayText = newValue?.Trim();
			}
		}

		public string EmailAddress
		{
			get { return _emailAddress; }
			set
			{
				UpdateDisplayText(_emailAddress, value);
				_emailAddress = value;
				NotifyPropertyChanged(nameof(EmailAddress));
				NotifyPropertyChanged(nameof(IsValid));
			}
		}

		public string Subject
		{
			get { return _subject; }
			set => this.SetProperty(ref _subject, value);
		}

		public string SubjectURI
		{
			get
			{
				// Escaped form of Subject for a URI: "Hi there" becomes "Hi%20there", and the
				// setter turns it back.
				if (string.IsNullOrEmpty(_subject))
				{
					return string.Empty;
				}

				return Uri.EscapeDataString(_subject);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					_subject = string.Empty;
				}
				else
				{
					_subject = Uri.UnescapeDataString(value);
				}
				NotifyPropertyChanged(nameof(SubjectURI));
			}
		}

		public List<Bookmark> Bookmarks
		{
			get => _bookmarks;
			set => this.SetProperty(ref _bookmarks, value, () => NotifyPropertyChanged(nameof(IsValid)));
		}

		public object SelectedItem
		{
			// Defaults lazily to the first bookmark, and stays null while the list is null or
			// empty.
			get => _selectedItem ?? (_selectedItem = Bookmarks?.FirstOrDefault());
			set => this.SetProperty(ref _selectedItem, value, () => NotifyPropertyChanged(nameof(IsValid)));
		}

		public bool HasSelection { get; set; }

		public bool ReadOnlyDisplayText { get; set; }

		public ESelectedTab SelectedTabEnum
		{
			get => (ESelectedTab)SelectedTab;
			set => SelectedTab = (int)value;
		} 

		public int SelectedTab
		{
			get => _selectedTab;
			set => this.SetProperty(ref _selectedTab, value, () => NotifyPropertyChanged(nameof(IsValid)));
		}

		public bool IsValid
		{
			get
			{
				// The link is trimmed first, so only inner spaces matter: " a b " becomes "a b".
				string linkText = LinkText.Trim();

				if (string.IsNullOrEmpty(linkText))
				{
					return false;
				}

				if (SelectedTabEnum.In(ESelectedTab.HyperLink, ESelectedTab.Email))
				{
					// A space inside a web or email link makes it invalid; bookmark names skip
					// this check.
					if (linkText.Contains(' '))
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Chosen by the selected tab; with no bookmark selected the bookmark case gives an empty
		/// string.
		/// </summary>
		private string LinkText =>
			SelectedTabEnum switch
				{
				ESelectedTab.HyperLink => WebAddress,
				ESelectedTab.Email => EmailAddress,
				ESelectedTab.Bookmark => (SelectedItem as Bookmark)?.name ?? string.Empty,
				_ => string.Empty
				};

		public (string displayText, string linkText) Result
		{
			get
			{
				// Both parts are trimmed, and an empty display text takes the link text depending
				// on the selected tab.
				string displayText = DisplayText.Trim();
				string linkText = LinkText.Trim();

				if (string.IsNullOrEmpty(displayText) && SelectedTabEnum.In(ESelectedTab.HyperLink, ESelectedTab.Email))
				{
					displayText = linkText;
				}

				return (displayText, linkText);
			}
		}
	}
}
