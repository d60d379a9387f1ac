using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using MiraLor;
using MiraLor.Printing;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using WordApp.Dialogs.Mailings.Labels.ViewModels;
using Path = System.IO.Path;

namespace WordApp.Dialogs.Mailings.Envelopes.ViewModels
{
	/// <summary>
	/// The envelopes dialog: the envelope size, and where the delivery and return addresses go on
	/// it (an automatic place until the user sets one). Create lays the document out as that
	/// envelope, with the saved return address, and reports whether it worked through Created.
	/// </summary>
	public class EnvelopesViewModel : ViewModelBase
	{
		/// <summary>The largest offset of an address from the envelope's edge, in inches.</summary>
		private const double MaxOffsetInches = 22;

		private const int TwipsPerInch = 1440;

		/// <summary>Tells the engine to place an address itself.</summary>
		private const int AutomaticOffset = -1;

		private readonly WBEEnvelopesManager _envelopesManager;
		private EnvelopeViewModel _selectedEnvelope;
		private ICommand _createCommand;

		public EnvelopesViewModel(EditorView editor)
		{
			_envelopesManager = new WBEEnvelopesManager(editor);
			EnvelopesVector envelopes = WBEEnvelopesManager.loadEnvelopes(PathToEnvelopesFile);
			Envelopes = envelopes.Select(envelope => new EnvelopeViewModel(envelope)).ToList();

			// The document's own envelope is chosen when it is one of the sizes; the first otherwise.
			OptionalEnvelope current = _envelopesManager.findCurrentEnvelope(envelopes);
			_selectedEnvelope = current.hasValue()
				? Envelopes.FirstOrDefault(item => item.Name == current.getValue().ToString())
				: null;
			_selectedEnvelope = _selectedEnvelope ?? Envelopes.FirstOrDefault();

			DeliveryAddressLeft = CreateAutomaticOffset();
			DeliveryAddressTop = CreateAutomaticOffset();
			ReturnAddressLeft = CreateAutomaticOffset();
			ReturnAddressTop = CreateAutomaticOffset();
		}

		/// <summary>
		/// The file of envelope sizes kept with the application; without it the engine offers the
		/// usual sizes.
		/// </summary>
		public static string PathToEnvelopesFile { get; } = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Envelopes.xml");

		/// <summary>Raised by Create with whether the envelope was made.</summary>
		public event Action<bool> Created;

		public IList<EnvelopeViewModel> Envelopes { get; }

		public EnvelopeViewModel SelectedEnvelope
		{
			get { return _selectedEnvelope; }
			set { SetProperty(ref _selectedEnvelope, value); }
		}

		public AddressOffsetViewModel DeliveryAddressLeft { get; }

		public AddressOffsetViewModel DeliveryAddressTop { get; }

		public AddressOffsetViewModel ReturnAddressLeft { get; }

		public AddressOffsetViewModel ReturnAddressTop { get; }

		/// <summary>Whether a return address has been saved to print on the envelope.</summary>
		public bool HasReturnAddress => ReturnAddressViewModel.ReturnAddressFileExists;

		public ICommand CreateCommand => _createCommand ?? (_createCommand = new DelegateCommand(_ => Create(), _ => SelectedEnvelope != null));

		/// <summary>
		/// Lays the document out as the selected envelope with the addresses at their places, and
		/// raises Created with the result.
		/// </summary>
		public void Create()
		{
			bool success = SelectedEnvelope != null && _envelopesManager.createEnvelope(
				SelectedEnvelope.Envelope,
				ToTwips(DeliveryAddressLeft), ToTwips(DeliveryAddressTop),
				ToTwips(ReturnAddressLeft), ToTwips(ReturnAddressTop),
				HasReturnAddress ? ReturnAddressViewModel.ReturnAddressFilePath : null);
			Created?.Invoke(success);
		}

		private static AddressOffsetViewModel CreateAutomaticOffset()
		{
			return new AddressOffsetViewModel(new Inches(0), new Inches(MaxOffsetInches), new Inches(0), new Inches(0));
		}

		private static int ToTwips(AddressOffsetViewModel offset)
		{
			return offset.IsAuto ? AutomaticOffset : (int)Math.Round(offset.Value * TwipsPerInch);
		}
	}
}
