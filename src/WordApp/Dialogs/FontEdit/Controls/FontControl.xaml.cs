/*
 * Code-behind for a font-editing user control that exposes a toggle-button command, which does
 * nothing unless a caller assigns a different one.
 */
using System.Windows.Input;

namespace WordApp.Dialogs.FontEdit.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using DocProperties;
	using CommonServiceLocator;
	using MiraLor;
	using MiraLor.Utils;
	using OfficeSuite.Localization;
	using Fonts = System.Windows.Media.Fonts;

	/// <summary>
	/// Interaction logic for FontControl.xaml
	/// </summary>
	public partial class FontControl : UserControl
	{
		private ICommand _emptyCommand;

		public FontControl()
		{
			InitializeComponent();
		}

		public ICommand ToggleButtonCommand
		{
			// Created on first read and cached; assigning null makes the next read create the
			// no-op command again.
			get => this._emptyCommand ?? (this._emptyCommand = new DelegateCommand(this.DummyCommand));

			set => _emptyCommand = value;
		}

		private void DummyCommand(object arg)
		{
			// Do nothing.
		}

		/// <summary>
		/// Any argument that is not a UIElement is ignored.
		/// </summary>
		private void RestoreFocusToSelf(object self)
		{
			(self as UIElement)?.Focus();
		}
	}
}
