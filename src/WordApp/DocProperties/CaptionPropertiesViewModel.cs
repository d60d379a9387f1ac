/*
 * Drives a caption dialog around one CaptionEditor created from the document's editor view. The
 * label, position, number format and exclude-label choices are written straight into the editor,
 * and the preview string is refreshed from it. Labels live in a sorted observable list made of the
 * two built-in labels plus custom labels from configuration, and adding or deleting a custom label
 * also edits the saved list. The number format falls back to the last one saved for the selected
 * label; changing it saves it again and pushes the editor to the presenter. Apply hands the editor
 * to the presenter to insert the caption.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiraLor;
using quarefen.wordbe;
using MiraLor.Settings;
using QuareFen.Configuration;
using QuareFen.Logging;
using static OfficeSuite.Localization.LocalizersRegistry;

namespace WordApp.DocProperties
{
    public class CaptionPropertiesViewModel : ViewModelBase
    {
        private static readonly string TableCaption = Localize("TableCaption");
        private static readonly string FigureCaption = Localize("Figure");
        /// <summary>
        /// The two built-in labels; CanRemoveSelectedLabel returns false for either of them.
        /// </summary>
        private static readonly List<string> DefaultCaptionLabels = new List<string>() { FigureCaption, TableCaption };

        private WordBasePresenterViewModel _vm;
        private CaptionEditor _captionEditor;
        private string _captionPreview;

        public Dictionary<CaptionEditor.Position, string> Positions { get; } = new Dictionary<CaptionEditor.Position, string>()
        {
            { CaptionEditor.Position.Above, Localize("CaptionPositionAbove") },
            { CaptionEditor.Position.Below, Localize("CaptionPositionBelow") }
        };

        private ObservableCollection<string> _captionLabels = new ObservableCollection<string>();

        /// <summary>
        /// Order matters: the built-in labels go in first, the number format is resolved for the
        /// editor's current label before the first preview is read, and saved custom labels are
        /// merged in last.
        /// </summary>
        public CaptionPropertiesViewModel(WordBasePresenterViewModel wordBasePresenterViewModel)
        {
            _captionEditor = wordBasePresenterViewModel.Model.getEditorView().createCaptionEditor();
            _vm = wordBasePresenterViewModel;
            InsertLabel(TableCaption);
            InsertLabel(FigureCaption);
            LoadLastUsedNumberFormatIfNone();
            CaptionPreview = _captionEditor.getDisplayString();
            LoadCustomLabels();
        }

        public void Apply()
        {
            _vm.InsertCaption(_captionEditor);
        }

        public void DeleteCurrentLabel()
        {
            var labelToRemove = SelectedLabel;
            // The selection moves to a built-in label (Table when a table is selected, otherwise
            // Figure) before the old label is removed, so the old label is no longer selected when
            // it leaves the list.
            SelectedLabel = _vm.IsTableSelected() ? TableCaption : FigureCaption;
            CaptionLabels.Remove(labelToRemove);
            // The saved list is changed after the in-memory one; UpdateSavedCaptionLabels ignores
            // failures, so the two lists can differ afterwards.
            UpdateSavedCaptionLabels(savedCaptions => savedCaptions.Remove(labelToRemove));
        }

        public void AddCustomLabel(string newLabel)
        {
            // A label that is already listed is only selected, which keeps InsertLabel from adding
            // it twice and leaves the settings unchanged.
            if (CaptionLabels.Contains(newLabel))
            {
                SelectedLabel = newLabel;
                return;
            }

            InsertLabel(newLabel);
            SelectedLabel = newLabel;
            UpdateSavedCaptionLabels(savedCaptions => savedCaptions.Add(newLabel));
        }

        private void UpdateCaptionPreview()
        {
            CaptionPreview = _captionEditor.getDisplayString();
        }

        private void LoadCustomLabels()
        {
            var customLabels = OfficeSuiteConfiguration.Module.ReadOnly.DocumentsApp.CustomCaptionLabels;
            foreach (var customLabel in customLabels)
            {
                InsertLabel(customLabel);
            }
        }

        private void InsertLabel(string newLabel)
        {
            // BinarySearch runs on a snapshot of the sorted list; a negative result is the bitwise
            // complement of the insertion point, so ~ turns it into the index that keeps the
            // order. Example: for ["Figure", "Table"] and "Note", BinarySearch returns -2, ~(-2)
            // is 1, and "Note" goes between the two.
            int displayOrder = CaptionLabels.ToList().BinarySearch(newLabel);
            if (displayOrder < 0)
            {
                displayOrder = ~displayOrder;
            }

            CaptionLabels.Insert(displayOrder, newLabel);
        }

        private void LoadLastUsedNumberFormatIfNone()
        {
            // A format already set on the editor wins; otherwise the last format saved for the
            // selected label is used, and 0 when none is saved.
            if (_captionEditor.numberFormat.hasValue())
            {
                return;
            }

            var lastUsedFormat = OfficeSuiteConfiguration.Module.ReadOnly.DocumentsApp.LastUsedCaptionNumberFormats
                .FirstOrDefault(x => x.Caption == SelectedLabel);

            if (lastUsedFormat != null)
            {
                _captionEditor.numberFormat.setValue(lastUsedFormat.NumberFormat);
                return;
            }

            _captionEditor.numberFormat.setValue(0);
        }

        private void SaveLastUsedNumberFormat()
        {
            try
            {
                // Through OpenAsync, an existing entry for the selected label gets the editor's
                // format; otherwise a new ICaptionSettings entry is created and added. Exceptions
                // thrown by the call are logged, not rethrown.
                OfficeSuiteConfiguration.Module.OpenAsync((factory, moduleSettings) =>
                {
                    var lastUsedFormat = moduleSettings.DocumentsApp.LastUsedCaptionNumberFormats
                        .FirstOrDefault(x => x.Caption == SelectedLabel);

                    if (lastUsedFormat != null)
                    {
                        lastUsedFormat.NumberFormat = _captionEditor.numberFormat.value();
                    }
                    else
                    {
                        var format = factory.Create<ICaptionSettings>();
                        moduleSettings.DocumentsApp.LastUsedCaptionNumberFormats.Add(format);
                        format.Caption = SelectedLabel;
                        format.NumberFormat = _captionEditor.numberFormat.value();
                    }
                });
            }
            catch (Exception ex)
            {
                Log.WriteRelease("IDocumentsSettings", $"Failed saving to Documents json settings: {ex}");
            }
        }

        private void UpdateSavedCaptionLabels(Action<IItemCollection<string>> labelsModifier)
        {
            try
            {
                // Applies the given change to the saved custom label collection inside Open; any
                // exception is swallowed.
                OfficeSuiteConfiguration.Module.Open((factory, moduleSettings) =>
                {
                    labelsModifier(moduleSettings.DocumentsApp.CustomCaptionLabels);
                });
            }
            catch { }
        }

        public string SelectedLabel
        {
            get => _captionEditor.label.value();
            set
            {
                // A new label re-runs the number-format fallback and the preview, and also
                // notifies CanRemoveSelectedLabel because that value depends on the label.
                _captionEditor.setLabel(value);
                LoadLastUsedNumberFormatIfNone();
                UpdateCaptionPreview();
                NotifyPropertyChanged("SelectedLabel");
                NotifyPropertyChanged(nameof(CanRemoveSelectedLabel));
            }
        }

        public bool CanRemoveSelectedLabel => !DefaultCaptionLabels.Contains(SelectedLabel);

        public CaptionEditor.Position SelectedPosition
        {
            get => (CaptionEditor.Position)_captionEditor.position.value();
            set
            {
                _captionEditor.position.setValue((int)value);
                NotifyPropertyChanged("SelectedPosition");
            }
        }

        public string CaptionPreview
        {
            get => _captionPreview;
            set => SetProperty(ref _captionPreview, value);
        }

        public ObservableCollection<string> CaptionLabels
        {
            get => _captionLabels;
            private set => SetProperty(ref _captionLabels, value);
        }

        public bool ExcludeLabelFromCaption
        {
            get => _captionEditor.excludeLabel.value();
            set
            {
                if (value != _captionEditor.excludeLabel.value())
                {
                    _captionEditor.excludeLabel.setValue(value);

                    if (value)
                    {
                        // The preview is edited in place, not rebuilt: excluding cuts the label
                        // and one following character from the front, and including puts "label "
                        // back. Example: with label "Table" and preview "Table 1", excluding
                        // removes 6 characters and leaves "1".
                        CaptionPreview = CaptionPreview.Remove(0, SelectedLabel.Length + 1);
                    }
                    else
                    {
                        CaptionPreview = CaptionPreview.Insert(0, SelectedLabel + " ");
                    }

                    NotifyPropertyChanged(nameof(ExcludeLabelFromCaption));
                }
            }
        }

        public NumberFormatProperty CurrentNumberFormat
        {
            get => (NumberFormatProperty)_captionEditor.numberFormat.value();
            set
            {
                // Only a real change is saved, previewed and sent to the presenter through
                // UpdateCaptions, in that order.
                if (CurrentNumberFormat != value)
                {
                    _captionEditor.numberFormat.setValue((int)value);
                    SaveLastUsedNumberFormat();
                    UpdateCaptionPreview();
                    _vm.UpdateCaptions(_captionEditor);
                    NotifyPropertyChanged(nameof(CurrentNumberFormat));
                }
            }
        }
    }
}
