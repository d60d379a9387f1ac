/*
 * Runs the Word side of the file-menu print page. It keeps the page size, orientation and margin
 * selectors in step with the active document's section settings, and it pushes user choices back
 * into the document through a short-lived SectionPropertiesViewModel. The constructor follows
 * document switches and activation. Activated hooks the ribbon size and margin singletons and
 * records the track-changes view; Deactivated unhooks them and restores that view. Setting changes
 * only reach the document after EndInitialization subscribes the property handler. PrintCore
 * starts a WordPrintJob for the selected page ranges, and CreatePrintTicketForPage then sets each
 * page's media size, orientation and paper source, centering the first page on non-XPS printers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using QuareFen.Logging;
using MiraLor;
using MiraLor.Controls.FileMenuWindow.ViewModels;
using MiraLor.MeasurementUnits;
using OfficeSuite.Localization;
using WordApp.DocProperties;
using WordApp.Dialogs.Mailings.Envelopes.ViewModels;
using WordApp.PageView;
using WordApp.Utils;
using WordApp.ViewModels;

namespace WordApp
{
    public class WordFileMenuPrintViewModel : FileMenuPrintViewModel
    {
        private bool _printBackgroundGraphics;
        private bool _printMarkups;
        private WordDocumentViewModel _wordDocument;
        /// <summary>
        /// The document's track-changes visualization mode and simple-markup flag, recorded on
        /// Activated. The PrintMarkups setter puts them back when markups are switched off.
        /// </summary>
        private (quarefen.wordbe.TrackingVisualMode, bool) _initialTrackingMode;
        /// <summary>
        /// Backing field for EnvelopeFeedMethodVM. A new instance is made on each activation. It is
        /// cleared on deactivation unless the document holds a print task; otherwise the print
        /// task's continuation clears it.
        /// </summary>
        public EnvelopeFeedMethodViewModel _envelopeFeedMethodVM;

        public WordFileMenuPrintViewModel() : base()
        {
            var doc = App.GetWordDocument();
            // Goes through the WordDocument setter so the document and page handlers are attached
            // from the start.
            WordDocument = doc;
            MSApplication.Current.WindowViewModel.DocumentChanged += WindowViewModel_DocumentChanged;

            Activated += WordFileMenuPrintViewModel_Activated;
            Deactivated += WordFileMenuPrintViewModel_Deactivated;

            // Drops printer paper sizes wider or taller than the section maximum, so the size list
            // offers only sizes the document can take.
            FilterDefaultPageSizes = RemovePagesThatAreTallerOrWiderThanMaximum;
            // Three print-what entries, each mapping the odd/even/all subtitle state to a
            // localization key. Current page uses the same key for every state, since odd/even
            // filtering has no effect on a single page.
            PrintWhatList = new List<PrintWhatItemViewModel>()
            {
                new PrintWhatItemViewModel(MiraLor.PrintWhatEnum.EntireDoc, "miPrinterPrintWhatEntireDocument", new Dictionary<SelectedSubTitleState, string> { { SelectedSubTitleState.Document, "miPrinterPrintWhatAllPages" }, { SelectedSubTitleState.Odd_Pages, "miPrinterPrintOddPages" }, { SelectedSubTitleState.Even_Pages, "miPrinterPrintEvenPages" } }),
                new PrintWhatItemViewModel(MiraLor.PrintWhatEnum.CurrentPage, "miPrinterPrintWhatCurrentPage", new Dictionary<SelectedSubTitleState, string> { { SelectedSubTitleState.Document, "miPrinterPrintWhatThisPageOnly" }, { SelectedSubTitleState.Odd_Pages, "miPrinterPrintWhatThisPageOnly" }, { SelectedSubTitleState.Even_Pages, "miPrinterPrintWhatThisPageOnly" } }),
                new PrintWhatItemViewModel(MiraLor.PrintWhatEnum.CustomPrint, "miPrinterPrintWhatCustomPrint", new Dictionary<SelectedSubTitleState, string> { { SelectedSubTitleState.Document, "miPrinterPrintWhatSpecificPagesOrRanges" }, { SelectedSubTitleState.Odd_Pages, "miPrinterPrintOddPages" }, { SelectedSubTitleState.Even_Pages, "miPrinterPrintEvenPages" } }),
            };
        }

        public WordDocumentViewModel WordDocument
        {
            get
            {
                return _wordDocument;
            }
            set
            {
                // The equality check stops the same document from being subscribed twice, which
                // would run every handler twice.
                if (_wordDocument != value)
                {
                    if (_wordDocument != null)
                    {
                        _wordDocument.PropertyChanged -= WordDocument_PropertyChanged;
                        // MainTextViewModel may still be null when the document is assigned;
                        // WordDocument_PropertyChanged attaches the page handler once it appears.
                        if (_wordDocument.MainTextViewModel != null)
                        {
                            _wordDocument.MainTextViewModel.PropertyChanged -= PagesViewModel_PropertyChanged;
                        }
                    }

                    _wordDocument = value;

                    if (_wordDocument != null)
                    {
                        _wordDocument.PropertyChanged += WordDocument_PropertyChanged;
                        if (_wordDocument.MainTextViewModel != null)
                        {
                            _wordDocument.MainTextViewModel.PropertyChanged += PagesViewModel_PropertyChanged;
                        }
                    }
                }
            }
        }
        
        public override void BeginInitialization()
        {
            // Detaches the settings handler while the base class initializes. Property changes
            // raised during that phase therefore are not written back into the document as section
            // edits.
            PropertyChanged -= WordFileMenuPrintViewModel_PropertyChanged;
            base.BeginInitialization();
        }
        
        public override void EndInitialization()
        {
            base.EndInitialization();
            // Removing before adding leaves exactly one subscription, even if EndInitialization
            // runs more than once.
            PropertyChanged -= WordFileMenuPrintViewModel_PropertyChanged;
            PropertyChanged += WordFileMenuPrintViewModel_PropertyChanged;
            // Sends the current printer's hard margin to the pages view once initialization has
            // settled the printer.
            ApplyPrinterHardMargin();
        }

        private void WordFileMenuPrintViewModel_Activated(object sender, EventArgs e)
        {
            // Makes the on-screen page background match the print-background option while the
            // print page is shown.
            WordDocument?.PagesViewModel?.showPageBackground(PrintBackgroundGraphics, false);
            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                WordSizeMenuItemViewModel.TheOneInstance.PropertyChanged += CurrentPageSizeOrMargins_PropertyChanged;
            }

            if (WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                WordMarginMenuItemViewModel.TheOneInstance.PropertyChanged += CurrentPageSizeOrMargins_PropertyChanged;
            }

            // A fresh feed-method model for each activation, built for the current document and
            // printer.
            EnvelopeFeedMethodVM = new EnvelopeFeedMethodViewModel(WordDocument);
            // Recorded before PrintMarkups can change the view, so switching markups off can
            // return the user's own settings.
            _initialTrackingMode = (WordDocument.TrackChangesVisualizationMode, WordDocument.IsShowingTrackChangesSimpleMarkup);
        }

        private void WordFileMenuPrintViewModel_Deactivated(object sender, EventArgs e)
        {
            // Also drops the settings handler; it comes back only through the next
            // EndInitialization.
            PropertyChanged -= WordFileMenuPrintViewModel_PropertyChanged;
            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                WordSizeMenuItemViewModel.TheOneInstance.PropertyChanged -= CurrentPageSizeOrMargins_PropertyChanged;
            }

            if (WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                WordMarginMenuItemViewModel.TheOneInstance.PropertyChanged -= CurrentPageSizeOrMargins_PropertyChanged;
            }

            // Switching markups off here restores the recorded track-changes view when the user
            // leaves the print page.
            PrintMarkups = false;
            // The envelope model is kept while a print task is held, because
            // CreatePrintTicketForPage reads it for each page during the job.
            if (WordDocument?.CurrentPrintTask == null)
            {
                EnvelopeFeedMethodVM = null;
            }
        }

        private void WordDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the main text model is replaced, the current-page handler is attached to the
            // new one. Removing first avoids a duplicate if it is already attached.
            if (e.PropertyName == "MainTextViewModel")
            {
                if (WordDocument.MainTextViewModel != null)
                {
                    WordDocument.MainTextViewModel.PropertyChanged -= PagesViewModel_PropertyChanged;
                    WordDocument.MainTextViewModel.PropertyChanged += PagesViewModel_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Ribbon size or margin changes made elsewhere rebuild the matching list and selection
        /// here. Other property names are ignored.
        /// </summary>
        private async void CurrentPageSizeOrMargins_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(WordSizeMenuItemViewModel.CurrentPageSize):
                    await UpdatePaperSizes();
                    break;
                case nameof(WordMarginMenuItemViewModel.CurrentPageMargin):
                    UpdatePageMargins();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns each settings change into a document edit or list refresh. As an async void
        /// handler, its exceptions cannot reach a caller, so they are logged with the stack trace
        /// and dropped.
        /// </summary>
        private async void WordFileMenuPrintViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            try
            {
                switch (e.PropertyName)
                {
                    case nameof(PageSize):
                        await ApplyPageSize(PageSize);
                        break;
                    case nameof(Orientation):
                        if (Orientation.HasValue)
                        {
                            await ApplyPageOrientation(Orientation.Value);
                        }

                        break;
                    case nameof(SelectedMargin):
                        if (SelectedMargin != null)
                        {
                            await ApplyPageMargin(SelectedMargin);
                        }

                        break;
                    // A new hard margin from the printer is sent straight to the pages view.
                    case nameof(PrinterPageHardMarginTw):
                        ApplyPrinterHardMargin();
                        break;
                    // A printer change tells the ribbon size menu, rebuilds the paper sizes
                    // offered by the new printer, and lets the envelope feed model re-read its
                    // options.
                    case nameof(Printer):
                        WordSizeMenuItemViewModel.TheOneInstance?.OnPrinterChanged();
                        await UpdatePaperSizes();
                        EnvelopeFeedMethodVM?.OnPrinterChanged();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteRelease("Documents Print", $"Handling property {e.PropertyName} failed: {ex.StackTrace}");
            }
        }

        private void WindowViewModel_DocumentChanged(object sender, EventArgs e)
        {
            // If the sender is not a WordOfficeWindowViewModel, or its document is not a
            // WordDocumentViewModel, WordDocument becomes null and all document handlers are
            // detached.
            WordDocument = (sender as WordOfficeWindowViewModel)?.Document as WordDocumentViewModel;
        }
        
        private void PagesViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Moving to another page re-reads the section settings at the caret, so the selectors
            // show the current page's layout.
            if (e.PropertyName == WordPagesViewModel.CurrentPageProperty)
            {
                if (WordDocument != null)
                {
                    SelectCurrentPage(WordDocument.PagesViewModel.CurrentPage);
                }
            }
        }

        public bool PrintBackgroundGraphics
        {
            get => _printBackgroundGraphics;
            // There is no equality check, so every assignment re-applies the page background and
            // raises a change notification.
            set
            {
                _printBackgroundGraphics = value;
                WordDocument?.PagesViewModel?.showPageBackground(value, false);
                NotifyPropertyChanged();
            }
        }

        public bool PrintMarkups
        {
            get => _printMarkups;
            set
            {
                // Setting the same value again leaves the track-changes view untouched.
                if (_printMarkups == value)
                {
                    return;
                }

                _printMarkups = value;

                (quarefen.wordbe.TrackingVisualMode TrackChangesVisualizationMode, bool IsShowingTrackChangesSimpleMarkup) = _initialTrackingMode;
                // True shows the whole marked-up text. False restores the view recorded on
                // Activated, which is why that snapshot must exist before this setter runs.
                if (value)
                {
                    WordDocument?.PagesViewModel?.DocumentEditorCommands?.SetVisualizationMode(quarefen.wordbe.TrackingVisualMode.entire_text, true);
                }
                else
                {
                    WordDocument?.PagesViewModel?.DocumentEditorCommands?.SetVisualizationMode(TrackChangesVisualizationMode, IsShowingTrackChangesSimpleMarkup);
                }

                // Revision comments are shown in full only while markups are printed.
                WordDocument?.PagesViewModel?.showOnlyRevisionComments(!value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Copies the printer's unprintable margin, in twips, into the pages view. Nothing is
        /// copied when the document has no pages view yet.
        /// </summary>
        private void ApplyPrinterHardMargin()
        {
            if (WordDocument.PagesViewModel != null)
            {
                WordDocument.PagesViewModel.PagePrintMarginTw = PrinterPageHardMarginTw;
            }
        }

        #region  Toolbar
        /// <summary>
        /// Each read of the property builds a new command object.
        /// </summary>
        public ICommand PageSetupCommand => new DelegateCommand((object arg) => OpenPageSetup(arg));
        #endregion

        protected override int CurrentPage
        {
            get
            {
                // Uses App.GetWordDocument instead of the cached WordDocument. With no document it
                // reports page 1.
                var officeWindow = App.GetWordDocument();

                return officeWindow != null ? officeWindow.PagesViewModel.CurrentPage : 1;
            }
        }
        /// <summary>
        /// Falls back to the base count when the document or its pages view is missing.
        /// </summary>
        protected override int GetTotalPagesCount => WordDocument?.PagesViewModel?.NumPages ?? base.GetTotalPagesCount;

        public override Task PrintCore()
        {
            try
            {
                // The selected page numbers are merged into ranges before being handed to the
                // print job.
                var rangesVector = WordBeUtils.ListToRangesVector(GetPrintWhatPages());
                WordPrintJob wordPrintJob = new WordPrintJob();

                wordPrintJob.WordDocument = WordDocument;
                wordPrintJob.WordFileMenuPrintVM = this;
                wordPrintJob.RangePages = rangesVector;
                wordPrintJob.PrintMarkups = PrintMarkups;
                // The task is stored on the document so Deactivated can tell a print is under way
                // and keep the envelope model alive.
                WordDocument.CurrentPrintTask = wordPrintJob.PrintTheDocument();
                // The envelope model is cleared when the job finishes, however it finishes.
                WordDocument.CurrentPrintTask.ContinueWith(printTask =>
                {
                    EnvelopeFeedMethodVM = null;
                });
                return WordDocument.CurrentPrintTask;
            }
            catch (ArgumentException)
            {
            }

            // Reached only when building the job threw an ArgumentException. The caller gets an
            // already completed task, and nothing is printed.
            var res = new TaskCompletionSource<bool>(true);
            res.SetResult(true);
            return res.Task;
        }

        protected override PageOrientation GetPageOrientation(int pageIdx)
        {
            var pageOrientation = WordDocument.PagesViewModel.GetPageOrientation(pageIdx);
            // Every section orientation other than PORTRAIT is printed as Landscape.
            return pageOrientation != quarefen.wordbe.PageOrientationProperty.PORTRAIT ? PageOrientation.Landscape : PageOrientation.Portrait;
        }

        private async void OpenPageSetup(object arg)
        {
            if (WordDocument != null)
            {
                await WordDocument.ActiveViewModel.OpenPageSetupPropertiesDialog(arg);

                // After the page setup dialog closes, the section's orientation, size and margin
                // are read again and pushed into the selectors. A missing orientation is passed as
                // 0.
                var orientation = this.GetDefaultDocumentOrientation;
                var pageSize = this.GetDefaultDocumentPageSize;
                var margin = this.GetDefaultDocumentMargin;
                PageSetup(orientation ?? 0, pageSize, margin);
            }
        }

        /// <summary>
        /// Each apply works on its own SectionPropertiesViewModel over the main text and disposes
        /// it afterwards. The other Apply methods and the getters follow the same pattern.
        /// </summary>
        private async Task ApplyPageMargin(FileMenuPrintMarginItem selectedMargin)
        {
            if (selectedMargin is object)
            {
                using (var spvm = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
                {
                    // A margin with an Id from 0 to 3 is applied when its Id differs from the
                    // current selection's Id. Otherwise it is applied only if the section's margin
                    // differs from it by more than the 1e-05 tolerance, so picking the margin
                    // already in use does not trigger another apply.
                    if (selectedMargin.Id >= 0 && selectedMargin.Id <= 3 && selectedMargin.Id != SelectedMargin.Id)
                    {
                        spvm.SelectedMargin = selectedMargin;
                        await TryApplyingSectionProperties(spvm);
                    }
                    else if (!(spvm.SelectedMargin.Equals(selectedMargin, 1e-05)))
                    {
                        spvm.SelectedMargin = selectedMargin;
                        await TryApplyingSectionProperties(spvm);
                    }
                }
            }
        }

        private async Task ApplyPageOrientation(int orientation)
        {
            if (WordDocument is object)
            {
                using (var spvm = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
                {
                    // Nothing is applied when the section already has the requested orientation.
                    if (spvm.PageOrientation.Value != orientation)
                    {
                        spvm.ChangeOrientation(orientation);
                        await TryApplyingSectionProperties(spvm);
                        // The selector is reset to the value read back from spvm. Setting it
                        // raises another Orientation change, but that call finds the orientation
                        // equal and stops.
                        Orientation = spvm.PageOrientation.Value;
                    }
                }
            }
        }

        private async Task ApplyPageSize(PrinterPageSizes selectedPage)
        {
            if (selectedPage is object && WordDocument is object)
            {
                using (var spvm = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
                {
                    // The size is left alone when the section reports no height or width.
                    if (spvm.PageHeight.Value.HasValue && spvm.PageWidth.Value.HasValue)
                    {
                        var currentHeight = (quarefen.MeasureTypes.Inches)spvm.PageHeightTw;
                        var currentWidth = (quarefen.MeasureTypes.Inches)spvm.PageWidthTw;

                        // Compares in inches both ways, so a rotated copy counts as the same
                        // paper. For example, 8.5×11 against a section of 11×8.5 matches, and no
                        // edit is made.
                        if (!selectedPage.Equals(currentWidth, currentHeight) && !selectedPage.Equals(currentHeight, currentWidth))
                        {
                            spvm.SelectedPaperSize = selectedPage;
                            // The chosen orientation is applied together with the new paper size.
                            if (Orientation.HasValue) spvm.ChangeOrientation(Orientation.Value);
                            await TryApplyingSectionProperties(spvm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Five preset margins in a fixed order. Mirror uses the FileMenuPrintMirrorMarginItem
        /// subtype.
        /// </summary>
        public override BindingList<FileMenuPrintMarginItem> GetDefaultPageMargins()
        {
            var printMarginItems = new BindingList<FileMenuPrintMarginItem>();

            //Normal
            var flMenuItemNew = NewFileMenuPrintMarginItem("LayoutMenuNormal", quarefen.wordbe.SectionPropertiesMargin.Normal);
            printMarginItems.Add(flMenuItemNew);

            //Narrow
            flMenuItemNew = NewFileMenuPrintMarginItem("LayoutMenuNarrow", quarefen.wordbe.SectionPropertiesMargin.Narrow);
            printMarginItems.Add(flMenuItemNew);

            //Moderate
            flMenuItemNew = NewFileMenuPrintMarginItem("LayoutMenuModerate", quarefen.wordbe.SectionPropertiesMargin.Moderate);
            printMarginItems.Add(flMenuItemNew);

            //Wide
            flMenuItemNew = NewFileMenuPrintMarginItem("LayoutMenuWide", quarefen.wordbe.SectionPropertiesMargin.Wide);
            printMarginItems.Add(flMenuItemNew);

            //Mirror
            flMenuItemNew = NewFileMenuPrintMirrorMarginItem("LayoutMenuMirror", quarefen.wordbe.SectionPropertiesMargin.Mirror);
            printMarginItems.Add(flMenuItemNew);

            return printMarginItems;
        }

        protected override FileMenuPrintMarginItem GetDefaultDocumentMargin
        {
            get
            {
                if (WordDocument is object)
                {
                    // Unlike the other getters, this one passes true to the
                    // SectionPropertiesViewModel constructor. It returns the section's margin as a
                    // custom item, or null when there is no document.
                    using (var spvm = new DocProperties.SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), true))
                    {
                        return spvm.GetCustomMargin();
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Null when there is no document or the section reports no orientation.
        /// </summary>
        protected override int? GetDefaultDocumentOrientation
        {
            get
            {
                if (WordDocument is object)
                {
                    using (var spvm = new DocProperties.SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
                    {
                        return spvm.PageOrientation.Value.HasValue ? spvm.PageOrientation.Value : null;
                    }
                }

                return default;
            }
        }

        protected override PrinterPageSizes GetDefaultDocumentPageSize
        {
            get
            {
                using (var spvm = new DocProperties.SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
                {
                    // Width and height are turned from twips into inches. The result is default
                    // when either dimension is missing.
                    if (spvm.PageHeight.Value.HasValue && spvm.PageWidth.Value.HasValue)
                    {
                        return new PrinterPageSizes
                        {
                            Width = (quarefen.MeasureTypes.Inches)spvm.PageWidthTw,
                            Height = (quarefen.MeasureTypes.Inches)spvm.PageHeightTw,
                        };
                    }
                }

                return default;
            }
        }

        /// <summary>
        /// Re-reads the section's orientation, paper size and margin and passes them to PageSetup,
        /// using 0 when the orientation is unknown.
        /// </summary>
        public void SelectCurrentPage(int page)
        {
            var orientation = this.GetDefaultDocumentOrientation;
            var pageSize = this.GetDefaultDocumentPageSize;
            var margin = this.GetDefaultDocumentMargin;
            PageSetup(orientation ?? 0, pageSize, margin);
        }

        /// <summary>
        /// First rebuilds the size list from the printer, then selects the entry that matches the
        /// ribbon's current page size.
        /// </summary>
        public async Task UpdatePaperSizes()
        {
            InitPrintPageSizes(await GetDefaultPrinterPageSizes());
            InitPrintPageSize();
        }

        /// <summary>
        /// Rebuilds the margin items first, so InitMargins can find the ribbon's current margin
        /// among them.
        /// </summary>
        public void UpdatePageMargins()
        {
            this.InitMarginItems();
            InitMargins();
        }

        /// <summary>
        /// Applies spvm only after three checks: input validation, which shows an error box on
        /// failure; AreSectionPropertiesValid, which fails silently; and whether the command may
        /// run in print preview.
        /// </summary>
        public async Task TryApplyingSectionProperties(DocProperties.SectionPropertiesViewModel spvm)
        {
            bool obtainedValidSectionProperties = true;
            var validation = spvm.Validate();
            string validationResult = spvm.ValidateInput(validation);

            if (!string.IsNullOrEmpty(validationResult))
            {
                string errorsTitle = LocalizersRegistry.Localize("PageSetupDialog_Title");
                MSMessageBox.Show(validationResult, errorsTitle, MSMessageBoxButton.OK, MSMessageBoxImage.ERROR);
                obtainedValidSectionProperties = false;
            }
            if (obtainedValidSectionProperties && !spvm.AreSectionPropertiesValid())
            {
                obtainedValidSectionProperties = false;
            }
            if (obtainedValidSectionProperties && spvm.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.CanExecuteInPrintPreview))
            {
                await spvm.ApplyPropertiesAsync();
            }
            else
            {
                // When nothing is applied, the size and margin selections are reset from the
                // ribbon singletons, so the selectors show the document's real layout rather than
                // the rejected choice.
                InitPrintPageSize();
                InitMargins();
            }
        }

        /// <summary>
        /// InTwips holds left, right, top, bottom, in that order. The title key is "mi" plus the
        /// name; for example "LayoutMenuNormal" gives "miLayoutMenuNormal". The image is the PNG
        /// with the same name.
        /// </summary>
        public static FileMenuPrintMarginItem NewFileMenuPrintMarginItem(string name, quarefen.wordbe.SectionPropertiesMargin id)
        {
            return new FileMenuPrintMarginItem
            {
                InTwips = (quarefen.wordbe.SectionPropertiesEditor.getPageMarginLeft(id),
                          quarefen.wordbe.SectionPropertiesEditor.getPageMarginRight(id),
                          quarefen.wordbe.SectionPropertiesEditor.getPageMarginTop(id),
                          quarefen.wordbe.SectionPropertiesEditor.getPageMarginBottom(id)),
                Title = LocalizersRegistry.Localize("mi" + name),
                Id = (int)id,
                Image = DpiAwareImageTools.LoadImage(name, "png")
            };
        }

        /// <summary>
        /// Same fields as NewFileMenuPrintMarginItem, but built as the mirror subtype, which the
        /// object initializer there cannot create.
        /// </summary>
        public static FileMenuPrintMarginItem NewFileMenuPrintMirrorMarginItem(string name, quarefen.wordbe.SectionPropertiesMargin id)
        {
            var flMenuItemNew = new FileMenuPrintMirrorMarginItem();
            flMenuItemNew.InTwips = (quarefen.wordbe.SectionPropertiesEditor.getPageMarginLeft(id),
                      quarefen.wordbe.SectionPropertiesEditor.getPageMarginRight(id),
                      quarefen.wordbe.SectionPropertiesEditor.getPageMarginTop(id),
                      quarefen.wordbe.SectionPropertiesEditor.getPageMarginBottom(id));
            flMenuItemNew.Title = LocalizersRegistry.Localize("mi" + name);
            flMenuItemNew.Id = (int)id;
            flMenuItemNew.Image = DpiAwareImageTools.LoadImage(name, "png");
            return flMenuItemNew;
        }

        /// <summary>
        /// Selects the list item matching the ribbon's current margin. Without the ribbon singleton
        /// the selection stays as it is.
        /// </summary>
        protected override void InitMargins()
        {
            if (WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                SelectedMargin = FindMargin(WordMarginMenuItemViewModel.TheOneInstance.CurrentPageMargin);
            }
        }

        /// <summary>
        /// Selects the size matching the ribbon's current page size. Without the ribbon singleton
        /// the selection stays as it is.
        /// </summary>
        protected override void InitPrintPageSize()
        {
            if (WordSizeMenuItemViewModel.TheOneInstance != null)
            {
                PageSize = FindPageSizes(WordSizeMenuItemViewModel.TheOneInstance.CurrentPageSize);
            }
        }

        protected override void InitOrientation()
        {
            Orientation = this.GetDefaultDocumentOrientation;
        }

        /// <summary>
        /// Keeps at most two custom margins at the top of the list: the current custom margin, then
        /// the last one, then the presets. For example, [oldCustom, oldLast, Normal…] becomes
        /// [Normal…], then [last, Normal…], then [current, last, Normal…].
        /// </summary>
        protected override System.ComponentModel.BindingList<FileMenuPrintMarginItem> AddCustomPageMargin(System.ComponentModel.BindingList<FileMenuPrintMarginItem> margins, FileMenuPrintMarginItem a)
        {
            if (WordMarginMenuItemViewModel.TheOneInstance != null)
            {
                // Lists with fewer than two items are returned unchanged.
                if (margins.Count >= 2)
                {
                    var margin0 = margins[0];
                    var margin1 = margins[1];

                    // Both items were taken before any removal, so the second check still sees the
                    // original second entry.
                    if (margin0.IsCustom) margins.Remove(margin0);
                    if (margin1.IsCustom) margins.Remove(margin1);
                    // Clones are inserted so the list does not share items with the ribbon menu.
                    if (WordMarginMenuItemViewModel.TheOneInstance.LastCustomMargin != null) margins.Insert(0, WordMarginMenuItemViewModel.TheOneInstance.LastCustomMargin.Clone());
                    if (WordMarginMenuItemViewModel.TheOneInstance.CustomMargin != null) margins.Insert(0, WordMarginMenuItemViewModel.TheOneInstance.CustomMargin.Clone());
                }
            }

            return margins;
        }
        /// <summary>
        /// Works like AddCustomPageMargin, but custom sizes are recognised by paper name. The first
        /// entry is dropped if it is the current or last custom size; the second only if it is the
        /// last custom size.
        /// </summary>
        protected override System.ComponentModel.BindingList<PrinterPageSizes> AddCustomPageSize(System.ComponentModel.BindingList<PrinterPageSizes> sizes, PrinterPageSizes a)
        {
            if (WordSizeMenuItemViewModel.TheOneInstance != null && sizes?.Count >= 2)
            {
                var size0 = sizes[0];
                var size1 = sizes[1];

                if (size0.PaperName == WordSizeMenuItemViewModel.CurrentCustomPageSizePaperName || size0.PaperName == WordSizeMenuItemViewModel.LastCustomPageSizePaperName) sizes.Remove(size0);
                if (size1.PaperName == WordSizeMenuItemViewModel.LastCustomPageSizePaperName) sizes.Remove(size1);
                // Last custom is inserted first and current custom after it, so the current custom
                // size ends up on top.
                if (WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize != null) sizes.Insert(0, WordSizeMenuItemViewModel.TheOneInstance.LastCustomPageSize.PageSize.Clone());
                if (WordSizeMenuItemViewModel.TheOneInstance.CustomPageSize != null) sizes.Insert(0, WordSizeMenuItemViewModel.TheOneInstance.CustomPageSize.PageSize.Clone());
            }

            return sizes;
        }
        /// <summary>
        /// Finds the paper source the section assigns to the page.
        /// </summary>
        protected override PaperSourceViewModel GetPaperSource(int pageIdx)
        {
            IList<PaperSourceViewModel> paperSourceViewModels;
            using (var spvm = new SectionPropertiesViewModel(WordDocument.MainTextViewModel, WordDocument.MainTextViewModel.Model.getEditorView(), false))
            {
                paperSourceViewModels = spvm.PaperSources;
            }

            // -1 is used when there is no pages view, which normally matches no source id.
            int paperSource = WordDocument.PagesViewModel?.GetPaperSourceForPage(pageIdx) ?? -1;
            // With no matching id the first available source is used. An empty list gives null.
            return paperSourceViewModels.FirstOrDefault(x => x.Id == paperSource) ?? paperSourceViewModels.FirstOrDefault();
        }

        /// <summary>
        /// Used as the page-size filter: a size is kept only when its width and height in twips are
        /// within the section's maxima.
        /// </summary>
        public static bool RemovePagesThatAreTallerOrWiderThanMaximum(PrinterPageSizes pageSize) => (quarefen.MeasureTypes.Twips)pageSize.Width <= DocProperties.SectionPropertiesViewModel.MaxPageWidth
                                 && (quarefen.MeasureTypes.Twips)pageSize.Height <= DocProperties.SectionPropertiesViewModel.MaxPageHeight;

        /// <summary>
        /// SetProperty raises a change notification when the value changes, so bound envelope
        /// controls update or clear.
        /// </summary>
        public EnvelopeFeedMethodViewModel EnvelopeFeedMethodVM
        {
            get => _envelopeFeedMethodVM;
            set
            {
                SetProperty(ref _envelopeFeedMethodVM, value);
            }
        }

        public override PrintTicket CreatePrintTicketForPage(FixedPage fixedPage, int pageIdx)
        {
            bool firstPage = pageIdx == 0;

            var res = new PrintTicket();
            // The page size is turned into inches for the media lookup, and then back into
            // device-independent pixels for the ticket.
            quarefen.MeasureTypes.Inches inchWidth = (quarefen.MeasureTypes.Inches)new DeviceIndependentPixels(fixedPage.Width);
            quarefen.MeasureTypes.Inches inchHeight = (quarefen.MeasureTypes.Inches)new DeviceIndependentPixels(fixedPage.Height);

            double pageWidthPx = (double)new DeviceIndependentPixels(inchWidth);
            double pageHeightPx = (double)new DeviceIndependentPixels(inchHeight);

            // The media size is always given short side first; orientation is set separately on
            // the ticket.
            var minSide = Math.Min(pageWidthPx, pageHeightPx);
            var maxSide = Math.Max(pageWidthPx, pageHeightPx);

            var orientation = GetPrintingOrientation(fixedPage.Width, fixedPage.Height, pageIdx);
            // A landscape-fed envelope on the first page is printed as portrait with the sides
            // swapped, so the media width becomes the long side.
            if (ShouldPrintEnvelopeInLandscape && firstPage)
            {
                orientation = PageOrientation.Portrait;
                (maxSide, minSide) = (minSide, maxSide);
            }

            // The envelope's media name is used only for the first page. Every other page, or a
            // missing envelope name, is matched from the page size in inches.
            var pageSize = EnvelopeFeedMethodVM?.EnvelopeViewModel?.PageMediaSizeName;

            if (!firstPage || !pageSize.HasValue)
            {
                pageSize = GetPageMediaSize(inchWidth, inchHeight).PageMediaSizeName;
            }

            // Without a named media size, the ticket carries just the dimensions.
            if (pageSize.HasValue)
            {
                res.PageMediaSize = new PageMediaSize(pageSize.Value, minSide, maxSide);
            }
            else
            {
                res.PageMediaSize = new PageMediaSize(minSide, maxSide);
            }

            res.PageOrientation = orientation;

            ApplyPaperSource(ref res, pageIdx);

            // Runs last, because it reads the finished media size and orientation from the ticket.
            CenterContentForNonXpsPrinter(PrinterQueue, fixedPage, res, firstPage);

            return res;
        }

        #region Center content for Non Xps Printers
        // Specific for Word: center all content (including envelope preview) in paper to avoid having content at the edge of the paper
        private void CenterContentForNonXpsPrinter(PrintQueue q, FixedPage content, PrintTicket ticket, bool firstPage)
        {
            // Half of the leftover length. For example, an 816-unit page side with 624 units of
            // content gives (816 − 624) / 2 = 96.
            double getOffset(double pageLength, double contentLength)
            {
                return (pageLength - contentLength) / 2.0;
            }

            // The printer's capabilities supply the printable media size used to compute the
            // offsets.
            var caps = q.GetPrintCapabilities();

            if (ShouldCenterContent(caps, ticket.PageMediaSize, firstPage))
            {
                var ticketOrientation = ticket.PageOrientation;

                // The short side of the printer's oriented media serves as the page length for
                // both offsets.
                double pageHeight = Math.Min((double)caps.OrientedPageMediaWidth, (double)caps.OrientedPageMediaHeight);
                double contentHeight = Math.Min(content.Width, content.Height);
                double contentWidth = Math.Max(content.Width, content.Height);
                bool firstPageLandscape = ShouldPrintEnvelopeInLandscape && firstPage;
                double horizontalOffset = 0;
                double verticalOffset = 0;

                // Landscape shifts the content vertically, using the content's short side.
                if (ticketOrientation == PageOrientation.Landscape || ticketOrientation == PageOrientation.ReverseLandscape)
                {
                    verticalOffset = getOffset(pageHeight, contentHeight);
                }

                if (ticketOrientation == PageOrientation.Portrait || ticketOrientation == PageOrientation.ReversePortrait)
                {
                    // Portrait shifts the content horizontally. A landscape-fed envelope on the
                    // first page uses the content's long side, since its sides were swapped for
                    // the ticket.
                    horizontalOffset = getOffset(pageHeight, firstPageLandscape ? contentWidth : contentHeight);
                }

                // The shift is set as the page's render transform, replacing any earlier transform
                // on it.
                content.RenderTransform = new TranslateTransform(horizontalOffset, verticalOffset);
            }
        }

        /// <summary>
        /// Centering happens only on the first page of a non-XPS printer, and only when the printer
        /// lists no media with the ticket's name and a width and height within 1 unit of the
        /// ticket's. Missing printer dimensions count as 0.
        /// </summary>
        private bool ShouldCenterContent(PrintCapabilities caps, PageMediaSize ticketSize, bool firstPage)
        {
            return !PrinterQueue.IsXpsDevice
                & firstPage
                && !caps.PageMediaSizeCapability.Any(size => size.PageMediaSizeName == ticketSize.PageMediaSizeName
                    && Math.Abs(size.Width.GetValueOrDefault() - ticketSize.Width.GetValueOrDefault()) < 1.0
                    && Math.Abs(size.Height.GetValueOrDefault() - ticketSize.Height.GetValueOrDefault()) < 1.0);
        }

        /// <summary>
        /// True only when an envelope model exists, the document has an envelope, and the envelope
        /// is fed in landscape.
        /// </summary>
        private bool ShouldPrintEnvelopeInLandscape
        {
            get
            {
                return EnvelopeFeedMethodVM?.DocumentHasEnvelope == true
                    && EnvelopeFeedMethodVM?.PageOrientation == PageOrientation.Landscape;
            }
        }
        #endregion
    }
}
