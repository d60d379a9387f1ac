/*
 * Keeps one shared model of the paper-size menu. Its entries are the current printer's paper
 * sizes, preceded by an optional current custom size at index 0 and an optional last custom size
 * restored from settings. The CustomPageSize and LastCustomPageSize setters keep those two entries
 * in place in MenuItems, and the CurrentPageSize setter decides which slot a custom size goes
 * into. The printer's sizes load asynchronously at construction and reload synchronously when the
 * printer changes.
 */
using MiraLor;
using quarefen;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WordApp.Settings;

namespace WordApp
{
    internal class WordSizeMenuItemViewModel:ViewModelBase
    {
        private string _printerName;
        private SizeMenuModel _customSize;
        private SizeMenuModel _lastCustomSize;
        private PrinterPageSizes _currentPageSize;
        private readonly IApplicationSettingsRepository applicationSettingsRepository;

        /// <summary>
        /// Created lazily with the settings repository from the service locator; the constructor is
        /// private, so this is the only instance.
        /// </summary>
        public static WordSizeMenuItemViewModel TheOneInstance
        {
            get
            {
                return _theOneInstance.Value;
            }
        }

        // Just to reelevate property shadowing from base class
        public new string PrinterName
        {
            get
            {
                return _printerName;
            }
            set
            {
                if (_printerName != value)
                {
                    _printerName = value;
                    NotifyPropertyChanged("PrinterName");
                }
            }
        }

        public SizeMenuModel CustomPageSize
        {
            get { return _customSize; }
            set
            {
                // The old entry is found by PageSize equality, not by reference, and removed
                // before the new one goes in at index 0. When no entry matches, Remove(null) just
                // returns false.
                if (_customSize != null)
                {
                    SizeMenuModel item = MenuItems.FirstOrDefault(page => page.PageSize.Equals(_customSize.PageSize));
                    MenuItems.Remove(item);
                }

                _customSize = value;
                if (_customSize != null)
                {
                    MenuItems.Insert(0, _customSize);
                }
            }
        }

        public SizeMenuModel LastCustomPageSize
        {
            get { return _lastCustomSize; }
            set
            {
                // The old entry is found by PageSize equality and removed before the new one is
                // placed, so replacing the value does not leave the old entry in the menu.
                if (_lastCustomSize != null)
                {
                    SizeMenuModel item = MenuItems.FirstOrDefault(page => page.PageSize.Equals(_lastCustomSize.PageSize));
                    MenuItems.Remove(item);
                }

                _lastCustomSize = value;

                if (_lastCustomSize != null)
                {
                    int index = CustomPageSize != null ? 1 : 0; // put it after CustomPageSize (if any) but before everything else
                    MenuItems.Insert(index, _lastCustomSize);
                }
            }
        }

        public PrinterPageSizes CurrentPageSize
        {
            get { return _currentPageSize; }
            set
            {
                // A size equal to the current one changes nothing. Null is applied only while no
                // size is set yet, as the constructor does.
                if (CurrentPageSize == null ||
                    (value != null && !CurrentPageSize.Equals(value)))
                {
                    // The incoming object's PaperName is overwritten in both branches. A custom
                    // size that differs from the last custom one gets a current-custom entry,
                    // while a match just takes the last-custom name. A non-custom size removes the
                    // current-custom entry.
                    if (value != null && value.Kind == PaperKind.Custom)
                    {
                        if (LastCustomPageSize == null || !LastCustomPageSize.PageSize.Equals(value))
                        {
                            value.PaperName = CurrentCustomPageSizePaperName;
                            CustomPageSize = createCustomSizeMenuModel(value);
                        }
                        else
                        {
                            CustomPageSize = null;
                            value.PaperName = LastCustomPageSizePaperName;
                        }
                    }
                    else if (value != null && value.Kind != PaperKind.Custom)
                    {
                        CustomPageSize = null;
                    }

                    RefreshMenuItems();

                    _currentPageSize = value;
                    NotifyPropertyChanged("CurrentPageSize");
                }
            }
        }

        public ICommand SetPaperSizeCommand
        {
            get
            {
                return WordCommands.LayoutMenuPageSize;
            }
        }

        public static string CurrentCustomPageSizePaperName = LocalizersRegistry.Localize("miLayoutPageCurrentCustomPaperSize");
        public static string LastCustomPageSizePaperName = LocalizersRegistry.Localize("miLayoutPageLastCustomPaperSize");


        private static System.Lazy<WordSizeMenuItemViewModel> _theOneInstance = new Lazy<WordSizeMenuItemViewModel>(() =>
        {
            return new WordSizeMenuItemViewModel(CommonServiceLocator.ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>
                ());
        });

        public ObservableCollection<SizeMenuModel> MenuItems { get; set; } = new ObservableCollection<SizeMenuModel>();

        /// <summary>
        /// Both sizes start null; with nothing set, assigning null to CustomPageSize only stores
        /// the null. InitMenuItemsAsync clears MenuItems before its first await, and the menu is
        /// then refilled from the loaded list, which puts the shared instance's custom sizes ahead
        /// of the printer's sizes.
        /// </summary>
        private WordSizeMenuItemViewModel(IApplicationSettingsRepository applicationSettingsRepository)
        {
            this.applicationSettingsRepository = applicationSettingsRepository;
            CurrentPageSize = null;
            CustomPageSize = null;
            InitLastCustomPageSize();

            // I need to do this async
            // as (Microsoft) OpenXML SDK's conversion of the print ticket to a .NET system print
            // needs an STA thread.
            InitMenuItemsAsync();
            MeasureUnitsManager.MeasureUnitChanged += MeasureUnitsManager_MeasureUnitChanged;
        }

        /// <summary>
        /// Returns true only when the stored string is non-empty and gives a size different from
        /// the one already held; otherwise nothing changes.
        /// </summary>
        public bool InitLastCustomPageSize()
        {
            string lastCustomPageSize = applicationSettingsRepository.Read<IApplicationSettings>().LastCustomPageSize;

            PrinterPageSizes pageSize = new PrinterPageSizes();
            if (!String.IsNullOrEmpty(lastCustomPageSize))
            {
                pageSize.InitFromString(lastCustomPageSize);

                if (LastCustomPageSize == null || !pageSize.Equals(LastCustomPageSize.PageSize))
                {
                    // A different custom size that the page currently uses gets a current-custom
                    // entry, so it stays listed after the last custom entry is replaced.
                    if (CurrentPageSize != null && !CurrentPageSize.Equals(pageSize) && CurrentPageSize.Kind == PaperKind.Custom)
                    {
                        CurrentPageSize.PaperName = CurrentCustomPageSizePaperName;
                        CustomPageSize = createCustomSizeMenuModel(CurrentPageSize);
                    }

                    pageSize.PaperName = LastCustomPageSizePaperName;
                    LastCustomPageSize = createCustomSizeMenuModel(pageSize);

                    // If the current-custom entry equals the loaded size, the two would duplicate
                    // each other. The current-custom entry is dropped, and the current size
                    // becomes the last custom entry's page, which runs the CurrentPageSize setter
                    // and renames that page.
                    if (CustomPageSize != null && CustomPageSize.PageSize.Equals(pageSize))
                    {
                        CustomPageSize = null;
                        CurrentPageSize = LastCustomPageSize.PageSize;
                    }

                    RefreshMenuItems();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the identifier only when it differs from the stored one. Any failure of the
        /// settings write is caught and ignored.
        /// </summary>
        public void SaveLastCustomPageSize()
        {
            if (LastCustomPageSize != null)
            {
                try
                {
                    applicationSettingsRepository.ReadWriteAtomic(settings =>
                    {
                        if (settings.LastCustomPageSize != LastCustomPageSize.PageSize.UniqueIdentifier)
                            settings.LastCustomPageSize = LastCustomPageSize.PageSize.UniqueIdentifier;
                    });
                }
                catch
                {
                }
            }
        }

        // static because it's used from Print and Print Preview
        public static List<PrinterPageSizes> ConvertSizeCollectionToListOfPrinterPageSize(
            PrinterSettings.PaperSizeCollection sizeCollection)
        {
            // The current custom size comes first, then the last custom size, then the printer's
            // sizes that pass the maximum-size filter. A null collection yields only the custom
            // sizes. Reading TheOneInstance creates the shared instance if it does not exist yet.
            List<PrinterPageSizes> PaperSizes = new List<PrinterPageSizes>();
            
            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                // insert these first
                if (WordSizeMenuItemViewModel.TheOneInstance.CustomPageSize != null)
                    PaperSizes.Add(WordSizeMenuItemViewModel.TheOneInstance.CustomPageSize.PageSize);
                if (WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize != null)
                    PaperSizes.Add(WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize.PageSize);
            }

            // Inserting at Count appends, so the custom sizes stay at the front.
            PaperSizes.InsertRange(PaperSizes.Count, sizeCollection != null
                ? sizeCollection.OfType<PaperSize>()
                                .Select(ps => new PrinterPageSizes(ps))
                                .Where(WordFileMenuPrintViewModel.RemovePagesThatAreTallerOrWiderThanMaximum)
                                .ToList()
                : new List<PrinterPageSizes>()
            );

            return PaperSizes;
        }

        // Forcing computation synchronously -  (from UI thread)  has notable visible startup time
        public static List<PrinterPageSizes> GetPaperSizeList()
        {
            string printerName = FileMenuPrintViewModelBase.GetLastUsedPrinterName();
            
            return ConvertSizeCollectionToListOfPrinterPageSize(PrinterPropertiesDialog.GetPaperSizes(printerName));
        }

        public static async Task<List<PrinterPageSizes>> GetPaperSizeListAsync()
        {
            string printerName = await FileMenuPrintViewModelBase.GetLastUsedPrinterNameAsync();

            return ConvertSizeCollectionToListOfPrinterPageSize(
                await PrinterPropertiesDialog.GetPaperSizesAsync(printerName));
        }

        /// <summary>
        /// Rebuilds only when no printer is recorded or the last used printer differs. It clears
        /// the current-custom entry, reloads the sizes synchronously and re-checks the current size
        /// against them, and only then records the new name. The unit refresh runs in both cases.
        /// </summary>
        public void OnPrinterChanged()
        {
            string printerName = FileMenuPrintViewModelBase.GetLastUsedPrinterName();
            if (String.IsNullOrEmpty(PrinterName) || PrinterName != printerName)
            {
                CustomPageSize = null;
                InitMenuItems();
                // Dereferences CurrentPageSize, so a current size must be set before the printer
                // changes.
                InitCurrentSizeAfterPrinterChanged();

                PrinterName = FileMenuPrintViewModelBase.GetLastUsedPrinterName();
            }

            RefreshMenuItems();
        }

        /// <summary>
        /// PageSize is the passed object itself, so this also marks that page as custom. Width and
        /// height reach SizeTwips through the Twips and int conversions.
        /// </summary>
        public SizeMenuModel createCustomSizeMenuModel(PrinterPageSizes page)
        {
            var itemModel = new SizeMenuModel()
            {
                Command = SetPaperSizeCommand,
                CommandParameter = page,
                ControlId = page.PaperName,
            };

            itemModel.SetAutomationId(page);

            quarefen.MeasureTypes.Twips w = (quarefen.MeasureTypes.Twips)page.Width, h = (quarefen.MeasureTypes.Twips)page.Height;
            itemModel.SizeTwips = new System.Windows.Size((int)w, (int)h);
            itemModel.PageSize = page;

            itemModel.PageSize.PaperName = page.PaperName;
            itemModel.PageSize.Kind = PaperKind.Custom;

            return itemModel;
        }

        /// <summary>
        /// If the current size matches none of the new printer's entries, it becomes a
        /// current-custom entry so it is still listed.
        /// </summary>
        private void InitCurrentSizeAfterPrinterChanged()
        {
            foreach (var item in MenuItems)
            {
                if (CurrentPageSize.Equals(item.PageSize))
                {
                    return;
                }
            }

            CurrentPageSize.PaperName = CurrentCustomPageSizePaperName;
            CustomPageSize = createCustomSizeMenuModel(CurrentPageSize);
        }

        /// <summary>
        /// Unlike createCustomSizeMenuModel, this leaves the paper kind and name as they came in.
        /// SizeTwips and PageSize are set after the item is already in MenuItems.
        /// </summary>
        private void AddMenuItem(PrinterPageSizes paperSize)
        {
            SizeMenuModel itemModel = new SizeMenuModel();
            itemModel.Command = this.SetPaperSizeCommand;
            itemModel.CommandParameter = paperSize;
            itemModel.ControlId = paperSize.PaperName;
            itemModel.SetAutomationId(paperSize);
            MenuItems.Add(itemModel);

            quarefen.MeasureTypes.Twips w = (quarefen.MeasureTypes.Twips)paperSize.Width, h = (quarefen.MeasureTypes.Twips)paperSize.Height;
            itemModel.SizeTwips = new System.Windows.Size((int)w, (int)h);
            itemModel.PageSize = paperSize;
        }

        /// <summary>
        /// Clears MenuItems and refills it synchronously, adding one entry per size in list order.
        /// </summary>
        private void InitMenuItems()
        {
            MenuItems.Clear();

            foreach (var paperSize in GetPaperSizeList())
            {
                AddMenuItem(paperSize);
            }
        }
        
        /// <summary>
        /// Because the method is async void, the clear runs at once, the entries arrive once the
        /// sizes load, and the caller cannot await it or observe its exceptions.
        /// </summary>
        private async void InitMenuItemsAsync()
        {
            MenuItems.Clear();

            foreach (var paperSize in await GetPaperSizeListAsync())
            {
                AddMenuItem(paperSize);
            }
        }

        private void MeasureUnitsManager_MeasureUnitChanged(object sender, EventArgs e)
        {
            RefreshMenuItems();
        }

        /// <summary>
        /// Only re-raises Dimension, so each size is formatted again in the current unit; the
        /// entries are not rebuilt.
        /// </summary>
        private void RefreshMenuItems()
        {
            foreach (var item in MenuItems)
            {
                if (item.CommandParameter != null)
                    item.NotifyPageSizeChanged();
            }
        }
    }
}
