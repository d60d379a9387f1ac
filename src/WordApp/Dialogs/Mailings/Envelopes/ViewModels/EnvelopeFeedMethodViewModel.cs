/*
 * Backs the envelope feed settings: a feed orientation chosen from two localized items, and a
 * paper source read from and written to the first-page paper source of the document's section
 * properties. The constructor builds an envelopes manager over the document's editor view and,
 * when the document already holds an envelope, loads the stored envelopes and wraps the current
 * one. Paper sources are built lazily and cached until OnPrinterChanged drops the cache and raises
 * change notifications so bindings reread them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using quarefen.wordbe;
using MiraLor;
using MiraLor.Printing;
using QuareFen.Telemetry;
using OfficeSuite.Localization;
using WordApp;
using WordApp.DocProperties;
using WordApp.WebView;

namespace WordApp.Dialogs.Mailings.Envelopes.ViewModels
{
	public class EnvelopeFeedMethodViewModel : ViewModelBase
	{
		public EnvelopeFeedMethodViewModel( WordDocumentViewModel wordDocumentViewModel )
		{
			WordDocument = wordDocumentViewModel;
			EnvelopesManager = new WBEEnvelopesManager(WordDocument.MainTextViewModel.Model.getEditorView());
			// DocumentHasEnvelope returns false when its check throws, so a failing check leaves
			// EnvelopeViewModel null.
			if (DocumentHasEnvelope)
			{
				var envelopes = WBEEnvelopesManager.loadEnvelopes(EnvelopesViewModel.PathToEnvelopesFile);
				var secondNull = EnvelopesManager.findCurrentEnvelope(envelopes);
				EnvelopeViewModel = new EnvelopeViewModel(secondNull.getValue());
			}
		}

		private WordDocumentViewModel WordDocument { get; set; }
		private WBEEnvelopesManager EnvelopesManager { get; set; }
		public EnvelopeViewModel EnvelopeViewModel { get; set; }

		public PageOrientation PageOrientation
		{
			// Any selection other than the first item reads as Landscape; the first item, which is
			// also the default when nothing was chosen, reads as Portrait.
			get => Orientation != OrientationItems.FirstOrDefault()
				? PageOrientation.Landscape
				: PageOrientation.Portrait;
			set
			{
				// Index 0 is the portrait item and index 1 the landscape item, matching the order
				// built in OrientationItems; other enum values leave the selection unchanged.
				switch (value)
				{
					case PageOrientation.Landscape:
						Orientation = OrientationItems[1];
						break;
					case PageOrientation.Portrait:
						Orientation = OrientationItems[0];
						break;
				}
			}
		}

		#region Orientation - the editable one
		private FileMenuComboBoxItem _orientation;
		public FileMenuComboBoxItem Orientation
		{
			// Defaults lazily to the first (portrait) item without raising a change notification.
			get => _orientation ?? (_orientation = OrientationItems.FirstOrDefault());
			set => SetProperty(ref _orientation, value);
		}
		#endregion

		#region OrientationItems - the actual one
		public BindingList<FileMenuComboBoxItem> _orientationItems;
		/// <summary>
		/// Built once on first access; the item order fixes the indices that PageOrientation relies
		/// on.
		/// </summary>
		public BindingList<FileMenuComboBoxItem> OrientationItems => _orientationItems ?? (_orientationItems = new BindingList<FileMenuComboBoxItem>
            {
				new FileMenuComboBoxItem()
                {
                    Title = LocalizersRegistry.Localize("miLayoutMenuPortrait"),
                    Description = LocalizersRegistry.Localize("EnvelopeFeedMethodControl_PortraitOrientation_Description"),
                    Image = DpiAwareImageTools.LoadImage("EnvelopeFeed/FeedEnvelopePortrait", "png")
                },
                new FileMenuComboBoxItem()
                {
                    Title = LocalizersRegistry.Localize("miLayoutMenuLandscape"),
                    Description = LocalizersRegistry.Localize("EnvelopeFeedMethodControl_LandscapeOrientation_Description"),
                    Image = DpiAwareImageTools.LoadImage("EnvelopeFeed/FeedEnvelopeLandscape", "png")
                },
            });
        #endregion

        IList<PaperSourceViewModel> paperSources;

		public IList<PaperSourceViewModel> PaperSources => paperSources
			?? (paperSources = WordApp.DocProperties.SectionPropertiesViewModel.GeneratePaperSourcesCollection());

		public PaperSourceViewModel SelectedPaperSource
		{
			get
			{
				// Each read creates and disposes a fresh section properties view model, so the
				// result reflects the document at the moment of reading.
				using (var sectionProperties = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView()))
				{
					// Looks for a cached entry whose id matches the section's current first-page
					// source; if none matches, it falls back to the first entry, or to null for an
					// empty list.
					return PaperSources.FirstOrDefault(x => x?.Id == sectionProperties.FirstPagePaperSource.Value)
						?? PaperSources.FirstOrDefault();
				}
			}

			set => ApplyPaperSource(value);
		}

		// Writes only when the id differs. The apply is awaited rather than waited on, because it
		// resumes on the UI thread that a blocking wait would hold; the selection is read again after it.
		private async void ApplyPaperSource(PaperSourceViewModel value)
		{
			using (var sectionProperties = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView()))
			{
				if (value.Id != sectionProperties.FirstPagePaperSource.Value)
				{
					sectionProperties.FirstPagePaperSource.Value = value.Id;
					await sectionProperties.ApplyPropertiesAsync();
					NotifyPropertyChanged(nameof(SelectedPaperSource));
				}
			}
		}

		public bool DocumentHasEnvelope
		{
			get
			{
				try
				{
					return EnvelopesManager.documentHasEnvelope();
				}
				catch (Exception e)
				{
					// The exception goes to telemetry and the property reports false, so the
					// exception does not reach binding code.
					MsTelemetry.Instance.SendException(e);
					return false;
				}
			}
		}

		public void OnPrinterChanged()
		{
			// Clearing the cache makes the next PaperSources read build the list again for the new
			// printer.
			paperSources = null;
			NotifyBindings();
		}

		/// <summary>
		/// Raises change events for the three properties that depend on the printer, so bound
		/// controls reread them.
		/// </summary>
		private void NotifyBindings()
		{
			NotifyPropertyChanged(nameof(SelectedPaperSource));
			NotifyPropertyChanged(nameof(DocumentHasEnvelope));
			NotifyPropertyChanged(nameof(PaperSources));
		}
	}
}
