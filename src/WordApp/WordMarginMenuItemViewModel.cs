/*
 * Keeps one shared model of the page-margin menu, whose entries are an optional current custom
 * margin, an optional last custom margin restored from settings, and then the predefined margins.
 * Setting CurrentPageMargin, or loading the last custom margin, reclassifies the custom margins
 * and rebuilds MenuItems, which also refills the static dictionary each MarginMenuModel reads its
 * values from. Custom entries take the ids just past the predefined ones, so an id at or above
 * PredefinedMarginCount marks a margin as custom. SaveCustomMargin writes the last custom margin
 * back to settings, and a measurement unit change refreshes the shown values.
 */
using MiraLor;
using OfficeSuite.Settings;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using quarefen.wordbe;
using OfficeSuite.Localization;
using WordApp.Settings;

namespace WordApp
{
    internal class WordMarginMenuItemViewModel:ViewModelBase
    {
        private readonly IApplicationSettingsRepository applicationSettingsRepository;
        /// <summary>
        /// Created lazily on first access, with the settings repository resolved from the service
        /// locator; the constructor is private, so every caller shares this instance.
        /// </summary>
        public static WordMarginMenuItemViewModel TheOneInstance
        {
            get
            {
                return _instance.Value;
            }
        }

        private static System.Lazy<WordMarginMenuItemViewModel> _instance = new Lazy<WordMarginMenuItemViewModel>(() =>
        {
            return new WordMarginMenuItemViewModel(CommonServiceLocator.ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>
                ());
        });

        public ObservableCollection<MarginMenuModel> MenuItems { get; set; }

        public FileMenuPrintMarginItem LastCustomMargin { get; set; }

        public FileMenuPrintMarginItem CustomMargin { get; set; }

        private FileMenuPrintMarginItem _currentPageMargin;
        public FileMenuPrintMarginItem CurrentPageMargin
        {
            get
            {
                return _currentPageMargin;
            }
            set
            {
                // A value within 1e-05 of the current margin counts as unchanged and skips the
                // rebuild. Null is applied only while no margin is set yet, as in the constructor.
                if (CurrentPageMargin == null || (value != null && !value.Equals(CurrentPageMargin, 1e-05)))
                {
                    // A custom margin that differs from the last custom one becomes the
                    // current-custom entry. The incoming object itself is retitled and given id
                    // PredefinedMarginCount. A margin that matches the last custom one needs no
                    // separate entry.
                    if(value != null && value.Id >= PredefinedMarginCount)
                    {
                        if (LastCustomMargin == null || !LastCustomMargin.Equals(value, 1e-05))
                        {
                            CustomMargin = value;
                            CustomMargin.Title = CurrentCustomMarginTitle;
                            CustomMargin.Id = PredefinedMarginCount;
                        }
                        else
                        {
                            CustomMargin = null;
                        }
                    }
                    else if (value != null && value.Id < PredefinedMarginCount)
                    {
                        CustomMargin = null;
                    }

                    // The menu is built from CustomMargin, LastCustomMargin and the predefined
                    // list, not from the new current value, so it can be rebuilt before the field
                    // is stored.
                    InitMenuItems();
                    RefreshMenuItems();

                    _currentPageMargin = value;
                    NotifyPropertyChanged("CurrentPageMargin");
                }
            }
        }

        /// <summary>
        /// Assigning null runs the setter's rebuild, because no margin is set yet. Clearing the
        /// static cache afterwards makes the predefined margins be created again. The last custom
        /// margin is then loaded before the final rebuild, so its entry is included.
        /// </summary>
        private WordMarginMenuItemViewModel(IApplicationSettingsRepository applicationSettingsRepository)
        {
            this.applicationSettingsRepository = applicationSettingsRepository;
            CurrentPageMargin = null;
            _defaultMargins = null;
            InitLastCustomMargin();

            InitMenuItems();
            MeasureUnitsManager.MeasureUnitChanged += MeasureUnitsManager_MeasureUnitChanged;
        }

        /// <summary>
        /// Writes the invariant form only when it differs from the stored string. Any failure of
        /// the settings write is caught and ignored, so it does not reach the caller.
        /// </summary>
        public void SaveCustomMargin()
        {
            if (LastCustomMargin != null)
            {
                try
                {
                    applicationSettingsRepository.ReadWriteAtomic(settings =>
                    {
                        if (settings.LastCustomMarginInvariant != LastCustomMargin.UniqueIdentifier)
                            settings.LastCustomMarginInvariant = LastCustomMargin.UniqueIdentifier;
                    });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns true only when a stored margin parses and differs by more than 1e-05 from the
        /// one already held. In every other case nothing changes and the method returns false.
        /// </summary>
        public bool InitLastCustomMargin()
        {
            if (TryLoadLastCustomMarginFromSettings(out string lastCustomMarginString)
                && FileMenuPrintMarginItem.TryCreateFromUniqueIdentifier(lastCustomMarginString, out FileMenuPrintMarginItem marginItem))
            {
                if (LastCustomMargin == null || !LastCustomMargin.Equals(marginItem, 1e-05))
                {

                    // If the page currently uses the old last custom margin, that margin moves
                    // into the current-custom slot so it stays listed. This reads
                    // CurrentPageMargin, so a current margin must be set whenever a last custom
                    // margin already exists.
                    if (LastCustomMargin != null && CurrentPageMargin.Equals(LastCustomMargin, 1e-05))
                    {
                        // Reclassify LastCustomMargin (old) as CustomMargin
                        CustomMargin = LastCustomMargin;
                        CustomMargin.Id = PredefinedMarginCount;
                        CustomMargin.Title = CurrentCustomMarginTitle;
                    }

                    // Mirrored margins get their own title and icon. The entry takes id
                    // PredefinedMarginCount + 1, one past the current-custom entry.
                    bool isMirrored = (marginItem is FileMenuPrintMirrorMarginItem);

                    // Reclassify marginItem (new) as LastCustomMargin
                    LastCustomMargin = marginItem;
                    LastCustomMargin.Title = isMirrored ? LastCustomMarginMirroredTitle : LastCustomMarginTitle;
                    LastCustomMargin.Id = PredefinedMarginCount + 1;
                    LastCustomMargin.Image = isMirrored
                        ? DpiAwareImageTools.LoadImage("LayoutMenuCustomMirrored", "png")
                        : DpiAwareImageTools.LoadImage("LayoutMenuCustom", "png");
                    LastCustomMargin.IsCustom = true;

                    // If the loaded margin equals the current-custom entry, the two would
                    // duplicate each other. The current-custom entry is dropped and the page
                    // margin points at the last custom entry instead, which runs the setter's
                    // rebuild as well.
                    if (CustomMargin != null && CustomMargin.Equals(marginItem, 1e-05))
                    {
                        CustomMargin = null;
                        CurrentPageMargin = LastCustomMargin;
                    }

                    InitMenuItems();
                    RefreshMenuItems();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prefers the invariant setting and falls back to the older localized one only when the
        /// invariant is null or empty. It returns false when both are.
        /// </summary>
        private bool TryLoadLastCustomMarginFromSettings(out string marginString)
        {
            var settings = applicationSettingsRepository.Read<IApplicationSettings>();

            // Invariant + old localized
            marginString = settings.LastCustomMarginInvariant;
            if (string.IsNullOrEmpty(marginString))
            {
                marginString = settings.LastCustomMargin;
            }

            return !string.IsNullOrEmpty(marginString);
        }

        /// <summary>
        /// Replaces MenuItems with a new collection, so views pick it up through the notification
        /// raised at the end. Entries are built only on an STA thread, because each one creates a
        /// WPF Image; on any other thread the menu and the shared dictionary are left empty.
        /// </summary>
        private void InitMenuItems()
        {
            MenuItems = new ObservableCollection<MarginMenuModel>();

            MarginMenuModel.pageMargins.Clear();

            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                foreach (var marginModel in GetMarginList())
                {
                    // Dictionary.Add throws on a repeated key, so every title in the margin list
                    // must be distinct. Each entry's ControlId is that same title, which is how
                    // MarginMenuModel finds its values.
                    MarginMenuModel.pageMargins.Add(marginModel.Title, marginModel);

                    var image = new System.Windows.Controls.Image()
                    {
                        Source = marginModel.Image
                    };

                    MenuItems.Add(new MarginMenuModel()
                    {
                        ControlId = marginModel.Title,
                        Command = SetMarginsCommand,
                        CommandParameter = marginModel,
                        Image = image,
                        LeftMarginTitle = marginModel.LeftMarginTitle,
                        RightMarginTitle = marginModel.RightMarginTitle,
                        TopMarginTitle = marginModel.TopMarginTitle,
                        BottomMarginTitle = marginModel.BottomMarginTitle


                    });
                }
            }
            NotifyPropertyChanged("MenuItems");
        }
        /// <summary>
        /// The list order is the menu order: current custom, then last custom, then the predefined
        /// margins. With neither custom margin set, only the five predefined ones are returned.
        /// </summary>
        public BindingList<FileMenuPrintMarginItem> GetMarginList()
        {
            BindingList<FileMenuPrintMarginItem> marginList = new BindingList<FileMenuPrintMarginItem>();

            if (CustomMargin != null)
                marginList.Add(CustomMargin);

            if (LastCustomMargin != null)
                marginList.Add(LastCustomMargin);

            foreach (var mi in DefaultMargins())
                marginList.Add(mi);

            return marginList;
        }
        /// <summary>
        /// Built once and cached in a static field, so later calls return the same list and item
        /// objects until the constructor clears the cache.
        /// </summary>
        public static BindingList<FileMenuPrintMarginItem> DefaultMargins()
        {
            if (_defaultMargins == null)
            {
                _defaultMargins = new BindingList<FileMenuPrintMarginItem>();

                FileMenuPrintMarginItem fmpmi = WordFileMenuPrintViewModel.NewFileMenuPrintMarginItem(
                    "LayoutMenuNormal", SectionPropertiesMargin.Normal);
                _defaultMargins.Add(fmpmi);
                fmpmi = WordFileMenuPrintViewModel.NewFileMenuPrintMarginItem(
                    "LayoutMenuNarrow", SectionPropertiesMargin.Narrow);
                _defaultMargins.Add(fmpmi);
                fmpmi = WordFileMenuPrintViewModel.NewFileMenuPrintMarginItem(
                    "LayoutMenuModerate", SectionPropertiesMargin.Moderate);
                _defaultMargins.Add(fmpmi);
                fmpmi = WordFileMenuPrintViewModel.NewFileMenuPrintMarginItem(
                    "LayoutMenuWide", SectionPropertiesMargin.Wide);
                _defaultMargins.Add(fmpmi);
                fmpmi = WordFileMenuPrintViewModel.NewFileMenuPrintMirrorMarginItem(
                    "LayoutMenuMirror", SectionPropertiesMargin.Mirror);
                _defaultMargins.Add(fmpmi);
            }
            return _defaultMargins;
        }

        /// <summary>
        /// Equals the number of SectionPropertiesMargin values, so custom ids start right after the
        /// predefined ones. For example, five values give the current custom margin id 5 and the
        /// last custom margin id 6.
        /// </summary>
        public static int PredefinedMarginCount = Enum.GetValues(typeof(SectionPropertiesMargin)).Length;
        public static string CurrentCustomMarginTitle = LocalizersRegistry.Localize("miLayoutPageMarginsCurrentCustom");
        public static string LastCustomMarginTitle = LocalizersRegistry.Localize("miLayoutPageMarginsLastCustom");
        public static string LastCustomMarginMirroredTitle = LocalizersRegistry.Localize("miLayoutPageMarginsLastCustomMirrored");

        private static BindingList<FileMenuPrintMarginItem> _defaultMargins;

        private void MeasureUnitsManager_MeasureUnitChanged(object sender, EventArgs e)
        {
            RefreshMenuItems();
        }

        /// <summary>
        /// Only re-raises the four margin notifications on each entry; the entries themselves are
        /// not rebuilt.
        /// </summary>
        private void RefreshMenuItems()
        {
            foreach (var item in MenuItems)
            {
                if (item.CommandParameter != null)
                    item.NotifyMarginChanged();
            }
        }
        public System.Windows.Input.ICommand SetMarginsCommand
        {
            get
            {
                return WordCommands.LayoutMenuCustomMargin;
            }
        }
    }
    
}
