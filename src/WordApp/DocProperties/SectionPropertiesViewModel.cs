/*
 * Backs a page-setup panel for the section at the caret: it edits page size, orientation, margins,
 * gutter, paper sources, columns and mirror margins through a SectionPropertiesEditor taken from
 * the EditorView. Each field is exposed as a lazily built property view model over one editor
 * property, and change handlers keep them consistent: width and height drive orientation, and
 * linked margins copy one value to all four. The paper size list and margin list are static, so
 * all instances share them and the custom entries put into them. ApplyPropertiesAsync first saves
 * custom size and margin choices to the shared menu models, then applies the editor to the
 * document, then pushes the result back to those menus. Dispose must be called to drop the
 * settings subscription and the printer-name handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CommonServiceLocator;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using MiraLor;
using OfficeSuite.Localization;
using WordApp.Settings;
using WordApp.ViewModels.Mouse;

namespace WordApp.DocProperties
{
    [SuppressMessage("Style", "IDE0001:Simplifique o nome", Justification = "<Pendente>")]
    public class SectionPropertiesViewModel : BasePropertiesViewModel, IPropertyUpdateCollection, IDisposable
    {
        /// <summary>
        /// Builds the editor from the given view, subscribes to settings changes on the caller's
        /// SynchronizationContext and hooks printer-name changes on the size menu when it exists.
        /// It ends by starting the paper size fill, which is not awaited. The
        /// readOnlyStartPosProperties flag is passed straight to createSectionPropertiesEditor.
        /// </summary>
        public SectionPropertiesViewModel(WordBasePresenterViewModel mainTextModel, EditorView editor, bool readOnlyStartPosProperties = true) : base(mainTextModel.DocumentViewModel)
        {
            _mainTextModel = mainTextModel;
            _editor = editor;
            _sectionPropertiesEditor = _editor.createSectionPropertiesEditor(readOnlyStartPosProperties);

            applicationSettingsRepository = ServiceLocator.Current.GetInstance<OfficeSuite.Settings.IApplicationSettingsRepository>();
            applicationSettingsChangedSubscription = applicationSettingsRepository.SubscribeForNotifications<Settings.IApplicationSettings>(ApplicationSettings_PropertiesChanged, SynchronizationContext.Current);

            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                WordSizeMenuItemViewModel.TheOneInstance.PropertyChanged += PrinterName_PropertyChanged;
            }

            GeneratePaperSizesAsync();
        }

        /// <summary>
        /// Async void, so it runs fire-and-forget from the constructor. When the shared list is
        /// already filled it finishes synchronously inside the constructor; otherwise the list is
        /// built on a worker thread and the rest runs after the await. Stale custom entries are
        /// cleared first so RefreshCustomPreviewSize can insert a single fresh one for the current
        /// page when no listed size matches.
        /// </summary>
        private async void GeneratePaperSizesAsync()
        {
            // Generate line style list item source if it has not been already generated
            if (PaperSizes.Count == 0)
            {
                PaperSizes = await Task.Run(() => GeneratePaperSizesCollection());
            }

            RemoveCustomSizes();
            RefreshCustomPreviewSize();
        }

        /// <summary>
        /// Owner of the document view model; after an apply, its floating models are refreshed.
        /// </summary>
        private readonly WordBasePresenterViewModel _mainTextModel;

        private readonly OfficeSuite.Settings.IApplicationSettingsRepository applicationSettingsRepository;
        private EditorView _editor;
        /// <summary>
        /// All property view models read and write through this editor; ReleaseParagraphProperties
        /// disposes it and sets it to null.
        /// </summary>
        private SectionPropertiesEditor _sectionPropertiesEditor;

        /// <summary>
        /// Handle from SubscribeForNotifications; disposing it ends
        /// ApplicationSettings_PropertiesChanged callbacks.
        /// </summary>
        private IDisposable applicationSettingsChangedSubscription;

        private PageOrientationPropertyViewModel _pageOrientation;
        private IntPropertyViewModel _pageHeight;
        private IntPropertyViewModel _pageWidth;
        private IntPropertyViewModel _topMargin;
        private IntPropertyViewModel _bottomMargin;
        private IntPropertyViewModel _leftMargin;
        private IntPropertyViewModel _rightMargin;
        private IntPropertyViewModel _gutterSize;
        private PageColumnsViewModel _pageColumnsVM;
        public ICommand _applySectionPropertiesCommand;

        /// <summary>
        /// Raised after the apply command has finished ApplyPropertiesAsync, so it is not raised
        /// when that task throws.
        /// </summary>
        public event Action SectionPropertiesApplied;

        private IntPropertyViewModel _firstPagePaperSource;
        private IntPropertyViewModel _otherPagesPaperSource;

        private IList<PaperSourceViewModel> paperSources;
        /// <summary>
        /// Static, so one margin list is shared by every instance until RefreshMarginItems replaces
        /// it.
        /// </summary>
        private static BindingList<FileMenuPrintMarginItem> margins;
        /// <summary>
        /// Mirrors LinkValues; listen follows it but is also turned off briefly while linked
        /// margins are being copied.
        /// </summary>
        private bool _linkValues;
        /// <summary>
        /// When true, a change to any margin is copied to the other three; Margin_PropertyChanged
        /// clears it while copying so the copies do not start the process again.
        /// </summary>
        private bool listen;
        /// <summary>
        /// One reusable entry for a page size that matches no listed paper; it is inserted at index
        /// 0 of the shared list and removed again by RemoveCustomSizes.
        /// </summary>
        private PrinterPageSizes customPreviewSize;

        /// <summary>
        /// Static and shared across instances; filled once by GeneratePaperSizesAsync and replaced
        /// when the printer name changes.
        /// </summary>
        private static List<PrinterPageSizes> paperSizes = new List<PrinterPageSizes>();
        private static string LinkValuesProperty = "LinkValues";

        /// <summary>
        /// The two enum values, listed for the normal/mirror margin selector.
        /// </summary>
        public IEnumerable<EMultiplePagesSettings> MultiplePageSettingsItemsSource { get; } = Enum.GetValues(typeof(EMultiplePagesSettings)) as IEnumerable<EMultiplePagesSettings>;

        public PageOrientationPropertyViewModel PageOrientation
        {
            get
            {
                // Created on first read. Orientation changes go through ChangeOrientation, so
                // width and height are swapped to match the new orientation.
                return _pageOrientation ?? (_pageOrientation =
                        new PageOrientationPropertyViewModel("PageOrientation", this,
                                                             ChangeOrientation,
                                                             _sectionPropertiesEditor.pageOrientation,
                                                             CanApplyPropertyFromPageAndPrintView));
            }
        }

        public IntPropertyViewModel PageHeight
        {
            get
            {
                // A width or height change can flip the orientation and refresh the custom size
                // entry through PageHeightOrWidth_PropertyChanged.
                if (_pageHeight == null)
                {
                    _pageHeight = new IntPropertyViewModel("PageHeight", this, null,
                                            _sectionPropertiesEditor.pageHeight,
                                            CanApplyPropertyFromPageAndPrintView);
                    _pageHeight.PropertyChanged += PageHeightOrWidth_PropertyChanged;
                }

                return _pageHeight;
            }
        }

        public IntPropertyViewModel PageWidth
        {
            get
            {
                if (_pageWidth == null)
                {
                    _pageWidth = new IntPropertyViewModel("PageWidth", this, null,
                                        _sectionPropertiesEditor.pageWidth,
                                        CanApplyPropertyFromPageAndPrintView);
                    _pageWidth.PropertyChanged += PageHeightOrWidth_PropertyChanged;
                }

                return _pageWidth;
            }
        }

        public IntPropertyViewModel TopMargin
        {
            get
            {
                // Each margin view model is hooked to Margin_PropertyChanged on creation, which
                // gives the linked-values behaviour and keeps SelectedMargin up to date.
                if (_topMargin == null)
                {
                    _topMargin = new IntPropertyViewModel("TopMargin", this, null,
                                            _sectionPropertiesEditor.topMargin,
                                            CanApplyPropertyFromPageAndPrintView);
                    _topMargin.PropertyChanged += new PropertyChangedEventHandler(Margin_PropertyChanged);
                }

                return _topMargin;
            }
        }

        /// <summary>
        /// Read straight from the editor each time; no change notification is raised for it here.
        /// </summary>
        public int? TopGutter => _sectionPropertiesEditor.getTopGutterSize();

        public IntPropertyViewModel BottomMargin
        {
            get
            {
                if (_bottomMargin == null)
                {
                    _bottomMargin = new IntPropertyViewModel("BottomMargin", this, null,
                                            _sectionPropertiesEditor.bottomMargin,
                                            CanApplyPropertyFromPageAndPrintView);
                    _bottomMargin.PropertyChanged += new PropertyChangedEventHandler(Margin_PropertyChanged);
                }

                return _bottomMargin;
            }
        }

        public IntPropertyViewModel LeftMargin
        {
            get
            {
                if (_leftMargin == null)
                {
                    // Left and right bind to the editor's current-page margins, not to fixed
                    // left/right values.
                    _leftMargin = new IntPropertyViewModel("LeftMargin", this, null,
                                            _sectionPropertiesEditor.currentPageLeftMargin,
                                            CanApplyPropertyFromPageAndPrintView);
                    _leftMargin.PropertyChanged += new PropertyChangedEventHandler(Margin_PropertyChanged);
                }

                return _leftMargin;
            }
        }

        public int? LeftGutter => _sectionPropertiesEditor.getLeftGutterSize();
        public int? RightGutter => _sectionPropertiesEditor.getRightGutterSize();

        public IntPropertyViewModel RightMargin
        {
            get
            {
                if (_rightMargin == null)
                {
                    _rightMargin = new IntPropertyViewModel("RightMargin", this, null,
                                            _sectionPropertiesEditor.currentPageRightMargin,
                                            CanApplyPropertyFromPageAndPrintView);
                    _rightMargin.PropertyChanged += new PropertyChangedEventHandler(Margin_PropertyChanged);
                }

                return _rightMargin;
            }
        }

        public IntPropertyViewModel GutterSize
        {
            get
            {
                // Unlike the margins, the gutter has no change handler, so editing it does not
                // touch SelectedMargin.
                return _gutterSize ?? (_gutterSize =
                                        new IntPropertyViewModel("gutterSize", this, null,
                                            _sectionPropertiesEditor.gutterSize,
                                            CanApplyPropertyFromPageAndPrintView));
            }
        }

        public PageColumnsViewModel PageColumnsVM
        {
            get
            {
                return _pageColumnsVM;
            }
            set
            {
                _pageColumnsVM = value;
                NotifyPropertyChanged(nameof(PageColumnsVM));
            }
        }

        public ICommand ApplySectionPropertiesCommand
        {
            get
            {
                // Built once. The command applies the properties, waits for that to finish, and
                // only then raises SectionPropertiesApplied.
                return _applySectionPropertiesCommand ??
                       (_applySectionPropertiesCommand = new MouseCommandCancelingDelegateCommand(async (arg) =>
                       {
                           await ApplyPropertiesAsync();
                           SectionPropertiesApplied?.Invoke();
                       }));
            }
        }

        public IntPropertyViewModel FirstPagePaperSource
        {
            get
            {
                if (_firstPagePaperSource == null)
                {
                    // Paper sources use CanApplyProperty rather than the page-and-print-view check
                    // that the size and margin fields use.
                    _firstPagePaperSource = new IntPropertyViewModel("FirstPagePaperSource", this, null,
                                                                    _sectionPropertiesEditor.firstPagePaperSource,
                                                                    CanApplyProperty);
                }

                return _firstPagePaperSource;
            }
        }

        public IntPropertyViewModel OtherPagesPaperSource
        {
            get
            {
                if (_otherPagesPaperSource == null)
                {
                    _otherPagesPaperSource = new IntPropertyViewModel("OtherPagesPaperSource", this, null,
                                                                    _sectionPropertiesEditor.otherPagesPaperSource,
                                                                    CanApplyProperty);
                }

                return _otherPagesPaperSource;
            }
        }

        public List<PrinterPageSizes> PaperSizes
        {
            get
            {
                return paperSizes;
            }
            private set
            {
                // UpdatePaperSize is handed to SetProperty as the callback that goes with a new
                // list. The list itself is the static field, so every instance sees the
                // replacement.
                _ = SetProperty(ref paperSizes, value, UpdatePaperSize);
            }
        }

        public int SelectedPaperSizeIndex
        {
            get
            {
                // FindPaperSize returns -1 when nothing matches, and the clamp turns that into 0.
                // For example, a page matching no entry reports index 0, which after
                // RefreshCustomPreviewSize is the inserted custom entry.
                var existingIndex = FindPaperSize();
                existingIndex = Math.Max(0, existingIndex);

                return existingIndex;
            }
            set
            {
                // Indexes outside the current list range are ignored, with no change and no
                // notification.
                if(value.IsBetween(0, PaperSizes.Count - 1))
                {
                    SelectPaperSize(PaperSizes[value]);

                    NotifyPropertyChanged(nameof(SelectedPaperSizeIndex));
                }
            }
        }

        public PrinterPageSizes SelectedPaperSize
        {
            get
            {
                // Unlike the index getter there is no clamp here, so a page that matches no entry
                // yields null. Callers use that null to decide on a custom page.
                var existingIndex = FindPaperSize();

                if(existingIndex.IsBetween(0, PaperSizes.Count - 1))
                {
                    return PaperSizes[existingIndex];
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    SelectPaperSize(value);

                    // Only SelectedPaperSizeIndex is notified, and that happens for every non-null
                    // value, even when SelectPaperSize changed nothing.
                    NotifyPropertyChanged(nameof(SelectedPaperSizeIndex));
                }
            }
        }

        public static readonly Twips MaxPageWidth = new Twips(31680);
        public static readonly Twips MaxPageHeight = new Twips(31680);

        /// <summary>
        /// Both require the nullable Value to be set and throw otherwise; callers check
        /// PageHeight.Value and PageWidth.Value first.
        /// </summary>
        public Twips PageHeightTw => new Twips(PageHeight.Value.Value);
        public Twips PageWidthTw => new Twips(PageWidth.Value.Value);

        private void SelectPaperSize(PrinterPageSizes size)
        {
            // The paper dimensions are converted to whole twips before use. A size with a zero or
            // negative side is ignored.
            int sizeWidth = ((Twips)size.Width).Value;
            int sizeHeight = ((Twips)size.Height).Value;

            if (sizeWidth > 0 && sizeHeight > 0)
            {
                // Nothing is written when the page already has this size in either orientation.
                // When width or height is unset, the size is always written.
                if (PageWidth.Value == null || PageHeight.Value == null || !size.EqualsOrientationIrrelevant(PageWidthTw, PageHeightTw))
                {
                    // The current orientation is read before the new dimensions are written, then
                    // applied again. For example, with a landscape page and a chosen 12240 x 15840
                    // size, the size is written as given and ChangeOrientation(1) swaps it to
                    // 15840 x 12240.
                    var orientation = PageOrientation.Value.GetValueOrDefault();
                    setPageWidthAndHeight(sizeWidth, sizeHeight);
                    ChangeOrientation(orientation);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first non-null entry equal to the current page size in either
        /// orientation. It returns -1 when width or height is unset or no entry matches.
        /// </summary>
        public int FindPaperSize()
        {
            var currentIndex = -1;

            if (PageWidth.Value != null && PageHeight.Value != null)
            {
                // The twip values are converted to Inches for EqualsOrientationIrrelevant.
                Inches curWidth = PageWidthTw;
                Inches curHeight = PageHeightTw;

                int i = 0;
                foreach (var ps in PaperSizes)
                {
                    if (ps != null && ps.EqualsOrientationIrrelevant(curWidth, curHeight))
                    {
                        currentIndex = i;
                        break;
                    }
                    ++i;
                }
            }

            return currentIndex;
        }

        private List<PrinterPageSizes> GeneratePaperSizesCollection()
        {
            return WordSizeMenuItemViewModel.GetPaperSizeList();
        }


        public IList<PaperSourceViewModel> PaperSources
        {
            get
            {
                if (paperSources == null)
                {
                    paperSources = GeneratePaperSourcesCollection();
                }

                return paperSources;
            }
            private set
            {
                paperSources = value;

                NotifyPropertyChanged(nameof(PaperSources));
            }
        }

        /// <summary>
        /// Static, so it reads the printer's bins without instance state; the default source is
        /// always first.
        /// </summary>
        public static IList<PaperSourceViewModel> GeneratePaperSourcesCollection()
        {
            var paperSourcesIList = new List<PaperSourceViewModel>()
                                    {
                                        PaperSourceViewModel.Default
                                    };

            int counter = 0;

            // GetPaperSources is called with null, and each bin's XML name is looked up under the
            // last-used printer name.
            var laps = PrinterPropertiesDialog.GetPaperSources(null);
            foreach (var inputBin in laps)
            {
                // A bin whose RawKind equals the default's id would repeat the first entry, so it
                // is skipped.
                if (inputBin.RawKind == PaperSourceViewModel.Default.Id)
                {
                    // Omittin second default, since it was added as first id.
                    continue;
                }

                // Associate input bin with the xml for it
                 var newSource = new PaperSourceViewModel(inputBin.RawKind,
                                                          inputBin.SourceName,
                                                          XpsPrinterUtils.GetInputBinXmlName(FileMenuPrintViewModelBase.GetLastUsedPrinterName(),
                                                                                             counter++));

                paperSourcesIList.Add(newSource);
            }

            return paperSourcesIList;
        }

        public PaperSourceViewModel SelectedFirstPagePaperSourceItem
        {
            get
            {
                // When the stored id matches no source, including when the value is null, the
                // first source is shown, which is the default.
                var selectedItem = PaperSources
                                        .FirstOrDefault(x => x.Id == FirstPagePaperSource.Value);

                return selectedItem ?? PaperSources.FirstOrDefault();
            }

            set
            {
                var selectedValue = FirstPagePaperSource.Value;

                // Writes only when the id differs, so picking the already stored source raises
                // nothing.
                if (value.Id != selectedValue)
                {
                    FirstPagePaperSource.Value = value.Id;
                    NotifyPropertyChanged(nameof(SelectedFirstPagePaperSourceItem));
                }
            }
        }

        public PaperSourceViewModel SelectedOtherPagesPaperSourceItem
        {
            get
            {
                // Same lookup and default fallback as the first-page source, applied to the other
                // pages.
                var selectedItem = PaperSources
                                        .FirstOrDefault(x => x.Id == OtherPagesPaperSource.Value);

                return selectedItem ?? PaperSources.FirstOrDefault();
            }

            set
            {
                var selectedValue = OtherPagesPaperSource.Value;

                if (value.Id != selectedValue)
                {
                    OtherPagesPaperSource.Value = value.Id;
                    NotifyPropertyChanged(nameof(SelectedOtherPagesPaperSourceItem));
                }
            }
        }

        public ICommand SelectMargin
        {
            get
            {
                // A new command is made on every read. A null argument becomes a null id, which
                // the SelectedMarginId setter ignores.
                return new DelegateCommand(arg => SelectedMarginId = (SectionPropertiesMargin?)arg);
            }
        }

        public BindingList<FileMenuPrintMarginItem> MarginItems
        {
            get
            {
                // Built on first use from the margin menu's list and kept in the static field.
                if (margins == null)
                {
                    margins = GenerateMarginList();
                }

                return margins;
            }
            private set
            {
                margins = value;
            }
        }

        /// <summary>
        /// Copies the margin menu's items into a new BindingList each time; it expects
        /// WordMarginMenuItemViewModel.TheOneInstance to be set.
        /// </summary>
        private BindingList<FileMenuPrintMarginItem> GenerateMarginList()
        {
            var margins = new BindingList<FileMenuPrintMarginItem>();

            foreach (var margin in WordMarginMenuItemViewModel.TheOneInstance.GetMarginList())
            {
                margins.Add(margin);
            }

            return margins;
        }

        /// <summary>
        /// Static record of the printer name the shared paper size list was last rebuilt for; it
        /// starts as null.
        /// </summary>
        private static string PrinterName { get; set; }

        public bool LinkValues
        {
            get => _linkValues;
            set
            {
                // Turning linking on also turns on copying in Margin_PropertyChanged. Values
                // already set are not evened out until one margin changes next.
                _linkValues = value;
                listen = _linkValues;

                NotifyPropertyChanged(LinkValuesProperty);
            }
        }

        private void Margin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes of an IntPropertyViewModel count; other property notifications
            // from the margins are ignored.
            if (e.PropertyName == AnyPropertyViewModel<IntOptionalProperty, int?, SetIntValueDelegate>.ValueProperty
                && sender is IntPropertyViewModel vm)
            {
                if (listen)
                {
                    int? newValue = vm.Value;

                    // Each assignment below raises this handler again. With listen off, those
                    // nested calls skip the copying and only notify SelectedMargin. For example,
                    // when linked and top is set to 1440, all four margins become 1440.
                    listen = false;

                    TopMargin.Value = newValue;
                    BottomMargin.Value = newValue;
                    LeftMargin.Value = newValue;
                    RightMargin.Value = newValue;

                    listen = true;
                }

                // Raised on every margin value change, linked or not, so bound margin pickers
                // re-run FindMargin.
                NotifyPropertyChanged(nameof(SelectedMargin));
            }
        }

        public FileMenuPrintMarginItem SelectedMargin // set and get
        {
            get
            {
                return FindMargin();
            }

            set
            {
                if (value != null)
                {
                    // SelectMarginImpl writes the four margins and the mirror setting. Both the
                    // item and its id are then notified, because the id getter depends on the
                    // item.
                    SelectMarginImpl(value);

                    NotifyPropertyChanged(nameof(SelectedMargin));
                    NotifyPropertyChanged(nameof(SelectedMarginId));
                }
            }
        }

        public SectionPropertiesMargin? SelectedMarginId
        {
            get
            {
                // Custom margins have ids at or beyond PredefinedMarginCount (GetCustomMargin uses
                // PredefinedMarginCount + 1), so they report null here. Predefined ones map
                // straight onto the enum.
                var margin = SelectedMargin;
                if (margin == null || margin.Id >= WordMarginMenuItemViewModel.PredefinedMarginCount)
                {
                    return null;
                }

                return (SectionPropertiesMargin)margin.Id;
            }
            set
            {
                if (value != null)
                {
                    // Goes through MarginItems and sets SelectedMargin on the first item with a
                    // matching id; an id not in the list does nothing.
                    SelectMarginById((SectionPropertiesMargin)value);
                }
            }
        }

        public SectionPropertiesEditor SectionPropertiesEditor
        {
            set
            {
                // Replaces the editor used by calls made after this; nothing is notified.
                _sectionPropertiesEditor = value;
            }
            get
            {
                return _sectionPropertiesEditor;
            }
        }

        private void SelectMarginById(SectionPropertiesMargin id)
        {
            foreach (var margin in MarginItems)
            {
                if (margin.Id == (int)id)
                {
                    SelectedMargin = margin;
                    return;
                }
            }
        }

        private void SelectMarginImpl(FileMenuPrintMarginItem newMargin)
        {
            (int left, int right, int top, int bottom) tuple = newMargin.InTwips;
            var left = tuple.left;
            var right = tuple.right;
            var top = tuple.top;
            var bottom = tuple.bottom;

            // Unequal margins turn linking off before any write. Otherwise the first write would
            // copy one value over all four.
            if (top != bottom || top != left || top != right)
            {
                LinkValues = false;
            }

            // These writes go through Margin_PropertyChanged, which notifies SelectedMargin after
            // each one.
            BottomMargin.Value = bottom;
            TopMargin.Value = top;
            LeftMargin.Value = left;
            RightMargin.Value = right;
            // Id 4 or a mirror item type turns mirror margins on; any other item turns them off.
            MultiplePageSettingsSelectedItem = newMargin.Id == 4 ||
                newMargin is FileMenuPrintMirrorMarginItem
                    ? EMultiplePagesSettings.MirrorMargins
                    : EMultiplePagesSettings.NormalMargins;
        }

        public enum EMultiplePagesSettings
        {
            NormalMargins,
            MirrorMargins
        }

        /// <summary>
        /// Turns the current four margins into a custom item and returns the first list item equal
        /// to it within 10 twips, converted to the user unit. When nothing matches, a new custom
        /// item is returned. It returns null only when the top margin value is unset.
        /// </summary>
        public FileMenuPrintMarginItem FindMargin()
        {
            FileMenuPrintMarginItem currentMargin = null;

            if (TopMargin != null)
            {
                if (TopMargin.Value != null)
                {
                    var customItem = GetCustomMargin();

                    foreach (var item in MarginItems)
                    {
                        // The tolerance is the same on every pass and could sit outside the loop;
                        // the result is unchanged either way.
                        float delta = MeasureUnitsManager.ConvertToPredefinedUserUnit(UnitType.Twip, 10f);
                        if (customItem.Equals(item, delta))
                        {
                            currentMargin = item;
                            break;
                        }
                    }

                    if (currentMargin == null)
                    {
                        // A second, new custom item is made here instead of reusing customItem;
                        // both have the same values.
                        currentMargin = GetCustomMargin();
                    }
                }
            }

            return currentMargin;
        }

        /// <summary>
        /// Both handlers are removed while writing. Otherwise setting width before height would
        /// check orientation against a half-updated size and could flip it early.
        /// </summary>
        private void setPageWidthAndHeight(int width, int height)
        {
            disablePageWidthAndHeightPropertyChanged();

            PageWidth.Value = width;
            PageHeight.Value = height;

            enablePageWidthOrHeightPropertyChanged();
        }

        private void disablePageWidthAndHeightPropertyChanged()
        {
            PageWidth.PropertyChanged -= PageHeightOrWidth_PropertyChanged;
            PageHeight.PropertyChanged -= PageHeightOrWidth_PropertyChanged;
        }

        /// <summary>
        /// After the handlers are hooked again, both view models are updated, so the final size is
        /// published once.
        /// </summary>
        private void enablePageWidthOrHeightPropertyChanged()
        {
            PageWidth.PropertyChanged += PageHeightOrWidth_PropertyChanged;
            PageHeight.PropertyChanged += PageHeightOrWidth_PropertyChanged;
            PageWidth.Update();
            PageHeight.Update();
        }

        private void PageHeightOrWidth_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The literal "Value" is the property name checked here, while Margin_PropertyChanged
            // uses the ValueProperty constant.
            if (e.PropertyName == "Value")
            {
                if (PageWidth.Value != null && PageHeight.Value != null)
                {
                    var width = PageWidth.Value.Value;
                    var height = PageHeight.Value.Value;
                    var orientation = PageOrientation.Value;
                    // Orientation follows the shape: portrait with width > height becomes
                    // landscape, and landscape with height > width becomes portrait. A square page
                    // keeps its orientation.
                    if (orientation == 0 && width > height)
                    {
                        PageOrientation.Value = 1;
                        PageOrientation.Update();
                    }
                    else if (orientation == 1 && height > width)
                    {
                        PageOrientation.Value = 0;
                        PageOrientation.Update();
                    }
                    // Runs after any width or height change once both are set, so a size matching
                    // no paper gets the custom entry.
                    RefreshCustomPreviewSize();
                }
            }
        }

        /// <summary>
        /// Stores the editor's current values as the document defaults through the given document
        /// view model.
        /// </summary>
        public void SaveAsDefaults(WordDocumentViewModel documentViewModel)
        {
            documentViewModel.SaveDefaultProperties(_sectionPropertiesEditor);
        }

        public void ChangeOrientation(int newOrientation)
        {
            // The int is cast to the enum; the 0 compared below is portrait, as the inline comment
            // says.
            PageOrientationProperty orientation = (PageOrientationProperty)newOrientation;
            if (PageWidth.Value != null && PageHeight.Value != null)
            {
                int width = PageWidth.Value.Value;
                int height = PageHeight.Value.Value;

                if (orientation == 0) //portrait
                {
                    if (width > height)
                    {
                        // Both branches pass (height, width), which swaps the sides. No swap
                        // happens when the shape already fits the orientation.
                        setPageWidthAndHeight(height, width);
                    }
                }
                else if (orientation == PageOrientationProperty.LANDSCAPE)
                {
                    if (height > width)
                    {
                        setPageWidthAndHeight(height, width);
                    }
                }

                // Orientation is written only when both sides are set, so a change made while a
                // size is unknown is not stored.
                PageOrientation.Value = newOrientation;
            }
        }



        public InputValidation Validate()
        {

            // Returns the editor's verdict, which ValidateInput turns into a message.
            return _sectionPropertiesEditor.validate();
        }

        /// <summary>
        /// Runs after the document has been changed: floating models are refreshed first, then the
        /// current size and margin are pushed to the shared menus.
        /// </summary>
        void UpdateSectionProperties()
        {
            _mainTextModel.UpdateFloatingModels();
            UpdatePaperSize();
            UpdateMargins();
        }

        private void UpdateSharedSettings()
        {
            UpdateSharedPaperSize();
            UpdateSharedMargins();
        }

        private void UpdateSharedPaperSize()
        {
            // CanValidateMultipleSections has no setter and the constructor does not set it, so
            // this returns whenever width or height is unset.
            if (!CanValidateMultipleSections && IsValidatingMultiplePageSizeSections)
            {
                return;
            }

            // With no matching listed paper, the current size is wrapped as a custom page.
            PrinterPageSizes size = SelectedPaperSize ?? GetCustomPage();

            // Only a custom size different from the menu's current size is named and saved as the
            // last custom size, so reapplying the same size saves nothing.
            if (size.Kind == PaperKind.Custom && !WordSizeMenuItemViewModel.TheOneInstance.CurrentPageSize.Equals(size))
            {
                size.PaperName = WordSizeMenuItemViewModel.LastCustomPageSizePaperName;
                WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize = WordSizeMenuItemViewModel.TheOneInstance.createCustomSizeMenuModel(size);
                WordSizeMenuItemViewModel.TheOneInstance.SaveLastCustomPageSize();
            }
        }

        private void UpdateSharedMargins()
        {
            // Returns early when any of the four margins is unset.
            if (!CanValidateMultipleSections && IsValidatingMultipleMarginsSections)
            {
                return;
            }

            var margin = SelectedMargin;
            // A predefined margin, or a custom one equal to the menu's current margin within
            // 1e-05, is not saved. Otherwise it is titled by its type and stored as the last
            // custom margin.
            if (margin.Id >= WordMarginMenuItemViewModel.PredefinedMarginCount &&
                        !WordMarginMenuItemViewModel.TheOneInstance.CurrentPageMargin.Equals(margin, 1e-05))
            {
                margin.Title = margin is FileMenuPrintMirrorMarginItem
                    ? WordMarginMenuItemViewModel.LastCustomMarginMirroredTitle
                    : WordMarginMenuItemViewModel.LastCustomMarginTitle;
                WordMarginMenuItemViewModel.TheOneInstance.LastCustomMargin = margin;
                WordMarginMenuItemViewModel.TheOneInstance.SaveCustomMargin();
            }
        }


        public async Task ApplyPropertiesAsync()
        {
            // Shared custom size and margin are saved before applying, while the selections still
            // reflect the user's input.
            UpdateSharedSettings();

            // The editor is applied inside a document task marked as a change command; the menu
            // refresh waits until it has finished.
            await _documentViewModel.callAsyncTask(() =>
            {
                _editor.applySectionProperties(_sectionPropertiesEditor);
            }, CommandTypeFlags.ChangeCommand, "ApplySectionPropertiesAsync");

            UpdateSectionProperties();
        }

        /// <summary>
        /// After this the editor is null, so calls that reach it need a new editor set through
        /// SectionPropertiesEditor.
        /// </summary>
        public void ReleaseParagraphProperties()
        {
            _sectionPropertiesEditor.Dispose();
            _sectionPropertiesEditor = null;
        }

        public void Update()
        {
            // Reloads the editor from the document first, so UpdateProperties and the columns read
            // fresh values.
            _editor.refreshSectionPropertiesEditor(_sectionPropertiesEditor);
            UpdateProperties();

            ReloadPageColumns();
        }

        private void ReloadPageColumns()
        {
            // The columns view model is made on the first reload and bound to the editor and view
            // in use at that moment; later calls only reload it.
            if (_pageColumnsVM == null)
            {
                _pageColumnsVM = new PageColumnsViewModel();
                _pageColumnsVM.Editor = _sectionPropertiesEditor;
                _pageColumnsVM.EditorView = _editor;
            }

            _pageColumnsVM.LoadSectionProperties();
        }


        public string ValidateInput(InputValidation validation)
        {
            // Valid gives an empty string. Each of the six listed failures gives its localized
            // text, and any other value also gives an empty string.
            if (InputValidation.Valid == validation)
            {
                return string.Empty;
            }
            else
            {
                string resultString = "";
                switch (validation)
                {
                    case InputValidation.HorizontalNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_SectionHorizontalNotInRange");
                        break;
                    case InputValidation.VerticalNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_VerticalNotInRange");
                        break;
                    case InputValidation.TopMarginNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_TopMarginNotFit");
                        break;
                    case InputValidation.BottomMarginNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_BottomMarginNotFit");
                        break;
                    case InputValidation.LeftMarginNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_LeftMarginNotFit");
                        break;
                    case InputValidation.RightMarginNotFit:
                        resultString = LocalizersRegistry.Localize("PageSetupDialog_RightMarginNotFit");
                        break;
                }

                return resultString;
            }
        }

        public PrinterPageSizes GetCustomPage()
        {
            // A new Custom-kind page built from the current twip sizes; width and height must be
            // set.
            return new PrinterPageSizes
            {
                Width = PageWidthTw,
                Height = PageHeightTw,
                PaperName = WordSizeMenuItemViewModel.LastCustomPageSizePaperName,
                Kind = PaperKind.Custom
            };
        }

        public void RefreshCustomPreviewSize()
        {
            // Does nothing until the shared list has entries and both sides are set, which is why
            // GeneratePaperSizesAsync calls it again after filling the list.
            if (PageHeight != null && PageWidth != null && PageHeight.Value != null && PageWidth.Value != null && PaperSizes.Count > 0)
            {
                var sizeFound = SelectedPaperSize;

                if (sizeFound == null)
                {
                    // The custom entry object is made once and reused. When it already exists,
                    // RemoveCustomSizes takes it and the other custom sizes out of the list before
                    // it is updated and inserted again.
                    if (customPreviewSize == null)
                    {
                        customPreviewSize = GetCustomPage();
                    }
                    else
                    {
                        RemoveCustomSizes();
                    }

                    customPreviewSize.PaperName = LocalizersRegistry.Localize("miLayoutMenuPageCustom");
                    customPreviewSize.Width = PageWidthTw;
                    customPreviewSize.Height = PageHeightTw;
                    // Inserted at the front of the shared list, so the index getter's clamp to 0
                    // also lands on it.
                    PaperSizes.Insert(0, customPreviewSize);
                    sizeFound = PaperSizes[0];

                    NotifyPropertyChanged(nameof(PaperSizes));
                }

                // The dimensions already match, so SelectPaperSize changes nothing; only the index
                // notification is raised.
                SelectedPaperSize = sizeFound;
            }
        }

        public void RemoveCustomSizes()
        {
            if (PaperSizes != null)
            {
                // remove custom size preview
                if (customPreviewSize != null)
                {
                    // Each match is found with Equals. When nothing matches, null is passed to
                    // Remove and its result is discarded.
                    var customPreviewObject = PaperSizes.FirstOrDefault(size => size.Equals(customPreviewSize));
                    _ = PaperSizes.Remove(customPreviewObject);
                }
                // remove static, custom folder page size
                if (WordSizeMenuItemViewModel.TheOneInstance?.CustomPageSize != null)
                {
                    var customObject = PaperSizes.FirstOrDefault(size => size.Equals(WordSizeMenuItemViewModel.TheOneInstance.CustomPageSize.PageSize));
                    _ = PaperSizes.Remove(customObject);
                }
                // remove dynamic, user set custom page size
                if (WordSizeMenuItemViewModel.TheOneInstance?.LastCustomPageSize != null)
                {
                    var lastCustomPageSizeObject = PaperSizes.FirstOrDefault(size => size.Equals(WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize.PageSize));
                    _ = PaperSizes.Remove(lastCustomPageSizeObject);
                }

                NotifyPropertyChanged(nameof(PaperSizes));
            }
        }

        public FileMenuPrintMarginItem GetCustomMargin()
        {
            // Chooses the item type, image and title by the mirror setting. The two branches
            // otherwise build the same values.
            if (MultiplePageSettingsSelectedItem == EMultiplePagesSettings.MirrorMargins)
            {
                var newMargin = new FileMenuPrintMirrorMarginItem();
                // An unset margin falls back to that field's MinValue, or 0 when that is also
                // unset; the tuple order is left, right, top, bottom.
                newMargin.InTwips = (LeftMargin.Value ?? LeftMargin.MinValue.GetValueOrDefault(),
                                    RightMargin.Value ?? RightMargin.MinValue.GetValueOrDefault(),
                                    TopMargin.Value ?? TopMargin.MinValue.GetValueOrDefault(),
                                    BottomMargin.Value ?? BottomMargin.MinValue.GetValueOrDefault());
                // PredefinedMarginCount + 1 places the item outside the predefined range, so
                // SelectedMarginId reports null for it and UpdateSharedMargins treats it as
                // custom.
                newMargin.Id = WordMarginMenuItemViewModel.PredefinedMarginCount + 1;
                newMargin.Image = DpiAwareImageTools.LoadImage("LayoutMenuCustomMirrored", "png");
                newMargin.Title = WordMarginMenuItemViewModel.LastCustomMarginMirroredTitle;
                newMargin.IsCustom = true;
                return newMargin;
            }
            else
            {
                var newMargin = new FileMenuPrintMarginItem();
                newMargin.InTwips = (LeftMargin.Value ?? LeftMargin.MinValue.GetValueOrDefault(),
                                    RightMargin.Value ?? RightMargin.MinValue.GetValueOrDefault(),
                                    TopMargin.Value ?? TopMargin.MinValue.GetValueOrDefault(),
                                    BottomMargin.Value ?? BottomMargin.MinValue.GetValueOrDefault());
                newMargin.Id = WordMarginMenuItemViewModel.PredefinedMarginCount + 1;
                newMargin.Image = DpiAwareImageTools.LoadImage("LayoutMenuCustom", "png");
                newMargin.Title = WordMarginMenuItemViewModel.LastCustomMarginTitle;
                newMargin.IsCustom = true;
                return newMargin;
            }
        }

        private void PrinterName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The list is rebuilt only when the menu's printer differs from the last one recorded.
            // Since the name is static, one change event rebuilds the shared list once even with
            // several instances.
            if (e.PropertyName == nameof(WordSizeMenuItemViewModel.PrinterName) &&
                PrinterName != WordSizeMenuItemViewModel.TheOneInstance.PrinterName)
            {
                // The rebuild runs on the thread raising the event, not on a worker thread as at
                // construction.
                PaperSizes = GeneratePaperSizesCollection();
                PrinterName = WordSizeMenuItemViewModel.TheOneInstance.PrinterName;
            }
        }

        private void ApplicationSettings_PropertiesChanged(IEnumerable<string> propertiesChanged)
        {
            if (WordSizeMenuItemViewModel.TheOneInstance != null &&
                   WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                // The menu model reloads the setting first; custom sizes are only removed when
                // InitLastCustomPageSize returns true.
                if (propertiesChanged.Any(p => p == nameof(Settings.IApplicationSettings.LastCustomPageSize)) &&
                        WordSizeMenuItemViewModel.TheOneInstance.InitLastCustomPageSize())
                {
                    RemoveCustomSizes();
                }

                // Likewise, the shared margin list is rebuilt only when InitLastCustomMargin
                // returns true.
                if (propertiesChanged.Any(p => p == nameof(Settings.IApplicationSettings.LastCustomMarginInvariant)) &&
                        WordMarginMenuItemViewModel.TheOneInstance.InitLastCustomMargin())
                {
                    RefreshMarginItems();
                }
            }
        }

        public void UpdatePaperSize()
        {
            if (!CanValidateMultipleSections && IsValidatingMultiplePageSizeSections)
            {
                return;
            }

            // Falls back to a custom page built from the current sizes when no listed paper
            // matches; the menu is updated only when it exists.
            var size = SelectedPaperSize;

            if (size == null)
            {
                size = GetCustomPage();
            }

            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                WordSizeMenuItemViewModel.TheOneInstance.CurrentPageSize = size;
            }
        }

        public void UpdateMargins()
        {
            if (!CanValidateMultipleSections && IsValidatingMultipleMarginsSections)
            {
                return;
            }

            if (WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                // Pushes the margin item, possibly a new custom one, to the menu before rebuilding
                // the list so the list reflects the menu's current state.
                WordMarginMenuItemViewModel.TheOneInstance.CurrentPageMargin = SelectedMargin;
            }

            RefreshMarginItems();
        }

        public void RefreshMarginItems()
        {
            // Replaces the static list without notifying, so bindings made earlier keep the old
            // list until they read MarginItems again.
            MarginItems = GenerateMarginList();
        }

        public bool AreSectionPropertiesValid()
        {
            // Returns true without checking when width, height or any margin is unset.
            if(!CanValidateMultipleSections && IsValidatingMultipleSections)
            {
                return true;
            }

            PrinterPageSizes size = SelectedPaperSize ?? GetCustomPage();

            // A print ticket holding the current size and orientation (1 is landscape) is used to
            // ask for the printer's hard margins.
            var ticket = new System.Printing.PrintTicket
            {
                PageMediaSize = size.ToPageMediaSize(),
                PageOrientation = PageOrientation.Value == 1 ? System.Printing.PageOrientation.Landscape : System.Printing.PageOrientation.Portrait,
            };

            var printerHardMargin = FileMenuPrintViewModel.GetPrinterHardMarginFromTicket(ticket);

            // Comparisons with an unset margin are false, so only set margins below the printer's
            // limit trigger the dialog.
            if (RightMargin.Value < printerHardMargin.Right || BottomMargin.Value < printerHardMargin.Bottom ||
                LeftMargin.Value < printerHardMargin.Left || TopMargin.Value < printerHardMargin.Top)
            {
                var result = PageValidationDialog.Show(LocalizersRegistry.Localize("PageValidationDialogMessage"), LocalizersRegistry.Localize("Label_Warning"));
                // YesToAll fixes the values, Cancel returns false, and any other answer returns
                // true with the margins left as they are.
                if (result == MSMessageBoxResult.YesToAll)
                {
                    LinkValues = false;
                    if (RightMargin.Value < printerHardMargin.Right || LeftMargin.Value < printerHardMargin.Left)
                    {
                        // Both horizontal margins are raised to the rounded-up hard margins, even
                        // when only one was too small. The width then leaves at least half an
                        // inch, which is 720 twips. For example, hard margins of 360.2 each become
                        // 361 and 361, so the width is at least 1442.
                        var minDistance = Convert.ToInt32(MeasureUnitsManager.Convert(UnitType.Inch, UnitType.Twip, 1.0f / 2));

                        RightMargin.Value = (int)Math.Ceiling(printerHardMargin.Right);
                        LeftMargin.Value = (int)Math.Ceiling(printerHardMargin.Left);
                        PageWidth.Value = Math.Max(RightMargin.Value.Value + LeftMargin.Value.Value + minDistance, PageWidth.Value.Value);
                    }

                    if (BottomMargin.Value < printerHardMargin.Bottom || TopMargin.Value < printerHardMargin.Top)
                    {
                        // Same for the vertical pair, with a tenth of an inch (144 twips) left
                        // between top and bottom.
                        var minDistance = Convert.ToInt32(MeasureUnitsManager.Convert(UnitType.Inch, UnitType.Twip, 1.0f / 10));
                        BottomMargin.Value = (int)Math.Ceiling(printerHardMargin.Bottom);
                        TopMargin.Value = (int)Math.Ceiling(printerHardMargin.Top);
                        PageHeight.Value = Math.Max(BottomMargin.Value.Value + TopMargin.Value.Value + minDistance, PageHeight.Value.Value);
                    }
                }
                else if (result == MSMessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsValidatingMultipleSections => IsValidatingMultiplePageSizeSections || IsValidatingMultipleMarginsSections;

        /// <summary>
        /// An unset width or height is treated as the multi-section case by the early returns
        /// above.
        /// </summary>
        private bool IsValidatingMultiplePageSizeSections => PageWidth.Value == null
                                                                    ||
                                                                PageHeight.Value == null;

        /// <summary>
        /// True when any one of the four margins is unset.
        /// </summary>
        private bool IsValidatingMultipleMarginsSections => !(LeftMargin.Value.HasValue &&
                                                                RightMargin.Value.HasValue &&
                                                                    TopMargin.Value.HasValue &&
                                                                BottomMargin.Value.HasValue);

        private bool CanValidateMultipleSections { get; }

        public EMultiplePagesSettings MultiplePageSettingsSelectedItem
        {
            // Read and written straight on the editor's mirrorMargins, with false when it is
            // unset; FindMargin and GetCustomMargin depend on it.
            get => _sectionPropertiesEditor.mirrorMargins.value(false)
                ? EMultiplePagesSettings.MirrorMargins
                : EMultiplePagesSettings.NormalMargins;
            set
            {
                _sectionPropertiesEditor.mirrorMargins.setValue(value == EMultiplePagesSettings.MirrorMargins);
                NotifyPropertyChanged(nameof(MultiplePageSettingsSelectedItem));
            }
        }

        private bool disposedValue;

        /// <summary>
        /// Only the disposing path unhooks the subscription and the printer handler; the finalizer
        /// path only marks the object as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Ends the settings callbacks subscribed in the constructor.
                    applicationSettingsChangedSubscription?.Dispose();

                    if (WordSizeMenuItemViewModel.TheOneInstance != null)
                    {
                        WordSizeMenuItemViewModel.TheOneInstance.PropertyChanged -= PrinterName_PropertyChanged;
                    }
                }

                disposedValue = true;
            }
        }

        ~SectionPropertiesViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool CanExecute()
        {
            return true;
        }
    }
}
