using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using MiraLor.Controls.FileMenuWindow.ViewModels;
using quarefen.MeasureTypes;

namespace MiraLor
{
    /// <summary>
    /// The print panel of the file menu (and, through a subclass, the export to PDF panel): the
    /// printer, the pages to print, copies, paper size, orientation, margins and paper source.
    /// An application fills in what only it knows about its document.
    /// </summary>
    public abstract class FileMenuPrintViewModel : FileMenuPrintViewModelBase
    {
        private const double TwipsPerDip = 15.0;

        private List<PrintWhatItemViewModel> _printWhatList = new List<PrintWhatItemViewModel>();
        private PrintWhatItemViewModel _selectedPrintWhat;
        private SelectedSubTitleState _selectedSubTitleState = SelectedSubTitleState.Document;
        private string _customPages = string.Empty;
        private int _copies = 1;
        private List<string> _printers = new List<string>();
        private string _printer;
        private PrintQueue _printerQueue;
        private PrintTicket _updatedPrintTicket;
        private BindingList<PrinterPageSizes> _pageSizes = new BindingList<PrinterPageSizes>();
        private PrinterPageSizes _pageSize;
        private int? _orientation;
        private BindingList<FileMenuPrintMarginItem> _marginItems = new BindingList<FileMenuPrintMarginItem>();
        private FileMenuPrintMarginItem _selectedMargin;
        private Thickness _printerPageHardMarginTw;
        private bool _isPrinting;

        protected FileMenuPrintViewModel()
        {
            PrintCommand = new DelegateCommand(async arg => await Print(), arg => !IsPrinting);
        }

        /// <summary>
        /// Raised when the panel is shown, before its values are read from the document.
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        /// Raised when the panel is left.
        /// </summary>
        public event EventHandler Deactivated;

        /// <summary>
        /// Decides which of the printer's paper sizes the panel offers; null offers all of them.
        /// </summary>
        public Func<PrinterPageSizes, bool> FilterDefaultPageSizes { get; set; }

        public ICommand PrintCommand { get; }

        public bool IsPrinting
        {
            get { return _isPrinting; }
            private set
            {
                if (SetProperty(ref _isPrinting, value))
                {
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        #region What to print

        /// <summary>
        /// The choices of what to print (the whole document, the current page, chosen pages).
        /// Setting the list selects its first choice.
        /// </summary>
        public List<PrintWhatItemViewModel> PrintWhatList
        {
            get { return _printWhatList; }
            set
            {
                _printWhatList = value ?? new List<PrintWhatItemViewModel>();
                NotifyPropertyChanged();
                SelectedPrintWhat = _printWhatList.FirstOrDefault();
            }
        }

        public PrintWhatItemViewModel SelectedPrintWhat
        {
            get { return _selectedPrintWhat; }
            set
            {
                if (SetProperty(ref _selectedPrintWhat, value))
                {
                    NotifyPropertyChanged(nameof(IsCustomPrint));
                }
            }
        }

        /// <summary>
        /// Whether the user types the pages to print.
        /// </summary>
        public bool IsCustomPrint => SelectedPrintWhat?.PrintWhat == PrintWhatEnum.CustomPrint;

        /// <summary>
        /// All pages of the chosen range, or only the odd or the even ones.
        /// </summary>
        public SelectedSubTitleState SelectedSubTitleState
        {
            get { return _selectedSubTitleState; }
            set
            {
                if (SetProperty(ref _selectedSubTitleState, value))
                {
                    foreach (var item in PrintWhatList)
                    {
                        item.SubTitleState = value;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="SelectedSubTitleState"/> as the index of a list: all, odd, even pages.
        /// </summary>
        public int SelectedSubTitleIndex
        {
            get { return (int)SelectedSubTitleState; }
            set
            {
                if (value >= 0)
                {
                    SelectedSubTitleState = (SelectedSubTitleState)value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The pages typed by the user, one-based: "1-3, 5, 8-" (8- runs to the end).
        /// </summary>
        public string CustomPages
        {
            get { return _customPages; }
            set { SetProperty(ref _customPages, value ?? string.Empty); }
        }

        public int Copies
        {
            get { return _copies; }
            set { SetProperty(ref _copies, Math.Max(1, value)); }
        }

        /// <summary>
        /// The one-based page the user is on.
        /// </summary>
        protected virtual int CurrentPage => 1;

        /// <summary>
        /// How many pages the document has.
        /// </summary>
        protected virtual int GetTotalPagesCount => 1;

        /// <summary>
        /// The pages to print as one-based ranges; int.MaxValue as the end of a range means "to the
        /// last page". Throws ArgumentException when the typed pages cannot be read.
        /// </summary>
        public List<PageRange> GetPrintWhatPages()
        {
            List<PageRange> ranges;
            switch (SelectedPrintWhat?.PrintWhat ?? PrintWhatEnum.EntireDoc)
            {
                case PrintWhatEnum.CurrentPage:
                    return new List<PageRange> { new PageRange(CurrentPage, CurrentPage) };
                case PrintWhatEnum.CustomPrint:
                    ranges = ParsePageRanges(CustomPages);
                    break;
                default:
                    ranges = new List<PageRange> { new PageRange(1, int.MaxValue) };
                    break;
            }

            if (SelectedSubTitleState == SelectedSubTitleState.Document)
            {
                return ranges;
            }

            // Odd or even pages: each chosen page that fits becomes a range of its own.
            int total = GetTotalPagesCount;
            int remainder = SelectedSubTitleState == SelectedSubTitleState.Odd_Pages ? 1 : 0;
            var pages = new List<PageRange>();
            foreach (var range in ranges)
            {
                int last = Math.Min(range.PageTo, total);
                for (int page = range.PageFrom; page <= last; page++)
                {
                    if (page % 2 == remainder)
                    {
                        pages.Add(new PageRange(page, page));
                    }
                }
            }

            return pages;
        }

        /// <summary>
        /// Reads "1-3, 5, 8-" (commas or semicolons between the parts) into one-based ranges.
        /// </summary>
        public static List<PageRange> ParsePageRanges(string text)
        {
            var ranges = new List<PageRange>();
            foreach (string rawPart in (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string part = rawPart.Trim();
                if (part.Length == 0)
                {
                    continue;
                }

                string[] bounds = part.Split('-');
                if (bounds.Length > 2)
                {
                    throw new ArgumentException("Not a page range: " + part);
                }

                int from = ParsePage(bounds[0], part);
                int to = bounds.Length == 1 ? from
                    : bounds[1].Trim().Length == 0 ? int.MaxValue
                    : ParsePage(bounds[1], part);

                if (to < from)
                {
                    throw new ArgumentException("Not a page range: " + part);
                }

                ranges.Add(new PageRange(from, to));
            }

            if (ranges.Count == 0)
            {
                throw new ArgumentException("No pages given");
            }

            return ranges;
        }

        private static int ParsePage(string text, string part)
        {
            if (!int.TryParse(text.Trim(), NumberStyles.None, CultureInfo.CurrentCulture, out int page) || page < 1)
            {
                throw new ArgumentException("Not a page range: " + part);
            }

            return page;
        }

        #endregion

        #region Printer

        /// <summary>
        /// The names of the installed printers.
        /// </summary>
        public List<string> Printers
        {
            get { return _printers; }
            private set { SetProperty(ref _printers, value); }
        }

        /// <summary>
        /// The chosen printer's name. Choosing another printer drops the ticket edited for the
        /// previous one and reads the new printer's hard margins.
        /// </summary>
        public string Printer
        {
            get { return _printer; }
            set
            {
                if (_printer == value)
                {
                    return;
                }

                _printer = value;
                SetLastUsedPrinterName(value);
                _printerQueue = null;
                UpdatedPrintTicket = null;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PrinterQueue));
                NotifyPropertyChanged(nameof(CurrentPrintTicket));
                PrinterPageHardMarginTw = GetPrinterHardMarginFromTicket(CurrentPrintTicket);
            }
        }

        /// <summary>
        /// The print queue of the chosen printer; null when there is none.
        /// </summary>
        public PrintQueue PrinterQueue
        {
            get
            {
                if (_printerQueue == null && !string.IsNullOrEmpty(Printer))
                {
                    _printerQueue = OpenPrintQueue(Printer);
                }

                return _printerQueue;
            }
        }

        /// <summary>
        /// The printer's own ticket: the user's settings for it, or its defaults.
        /// </summary>
        public PrintTicket CurrentPrintTicket
        {
            get
            {
                try
                {
                    return PrinterQueue?.UserPrintTicket ?? PrinterQueue?.DefaultPrintTicket ?? new PrintTicket();
                }
                catch (Exception)
                {
                    return new PrintTicket();
                }
            }
        }

        /// <summary>
        /// A ticket the user edited for this print; it takes priority over the printer's own.
        /// </summary>
        public PrintTicket UpdatedPrintTicket
        {
            get { return _updatedPrintTicket; }
            set { SetProperty(ref _updatedPrintTicket, value); }
        }

        /// <summary>
        /// The margins, in twips, on which the printer cannot print.
        /// </summary>
        public Thickness PrinterPageHardMarginTw
        {
            get { return _printerPageHardMarginTw; }
            private set { SetProperty(ref _printerPageHardMarginTw, value); }
        }

        /// <summary>
        /// The margins, in twips, that the last used printer cannot print on for a page of the
        /// ticket's size and orientation: the media less its imageable area. Zero when no printer
        /// can be asked.
        /// </summary>
        public static Thickness GetPrinterHardMarginFromTicket(PrintTicket ticket)
        {
            string printerName = GetLastUsedPrinterName();
            if (string.IsNullOrEmpty(printerName))
            {
                return new Thickness(0);
            }

            try
            {
                using (PrintQueue queue = OpenPrintQueue(printerName))
                {
                    PrintCapabilities capabilities = queue?.GetPrintCapabilities(ticket);
                    PageImageableArea area = capabilities?.PageImageableArea;
                    if (area == null || !capabilities.OrientedPageMediaWidth.HasValue || !capabilities.OrientedPageMediaHeight.HasValue)
                    {
                        return new Thickness(0);
                    }

                    double left = area.OriginWidth;
                    double top = area.OriginHeight;
                    double right = capabilities.OrientedPageMediaWidth.Value - area.ExtentWidth - area.OriginWidth;
                    double bottom = capabilities.OrientedPageMediaHeight.Value - area.ExtentHeight - area.OriginHeight;
                    return new Thickness(
                        Math.Max(0, left) * TwipsPerDip,
                        Math.Max(0, top) * TwipsPerDip,
                        Math.Max(0, right) * TwipsPerDip,
                        Math.Max(0, bottom) * TwipsPerDip);
                }
            }
            catch (Exception)
            {
                return new Thickness(0);
            }
        }

        private static PrintQueue OpenPrintQueue(string printerName)
        {
            try
            {
                var server = new LocalPrintServer();
                return server.GetPrintQueue(printerName);
            }
            catch (Exception)
            {
                // Connected printers are not listed by name on the local server.
                try
                {
                    return new PrintQueue(new PrintServer(), printerName);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        #endregion

        #region Page setup

        public BindingList<PrinterPageSizes> PageSizes
        {
            get { return _pageSizes; }
            private set { SetProperty(ref _pageSizes, value); }
        }

        public PrinterPageSizes PageSize
        {
            get { return _pageSize; }
            set { SetProperty(ref _pageSize, value); }
        }

        /// <summary>
        /// 0 for portrait, 1 for landscape; null when the pages differ.
        /// </summary>
        public int? Orientation
        {
            get { return _orientation; }
            set
            {
                if (SetProperty(ref _orientation, value))
                {
                    NotifyPropertyChanged(nameof(OrientationIndex));
                }
            }
        }

        /// <summary>
        /// <see cref="Orientation"/> as the index of a list: portrait, landscape; -1 when the
        /// pages differ.
        /// </summary>
        public int OrientationIndex
        {
            get { return Orientation ?? -1; }
            set
            {
                if (value >= 0)
                {
                    Orientation = value;
                }
            }
        }

        public BindingList<FileMenuPrintMarginItem> MarginItems
        {
            get { return _marginItems; }
            private set { SetProperty(ref _marginItems, value); }
        }

        public FileMenuPrintMarginItem SelectedMargin
        {
            get { return _selectedMargin; }
            set { SetProperty(ref _selectedMargin, value); }
        }

        /// <summary>
        /// The document's orientation (0 portrait, 1 landscape); null when it has none.
        /// </summary>
        protected abstract int? GetDefaultDocumentOrientation { get; }

        protected abstract PrinterPageSizes GetDefaultDocumentPageSize { get; }

        protected abstract FileMenuPrintMarginItem GetDefaultDocumentMargin { get; }

        /// <summary>
        /// The preset margins the panel offers.
        /// </summary>
        public abstract BindingList<FileMenuPrintMarginItem> GetDefaultPageMargins();

        /// <summary>
        /// Lets an application put its custom margins into the list; the list is returned as is
        /// by default.
        /// </summary>
        protected virtual BindingList<FileMenuPrintMarginItem> AddCustomPageMargin(BindingList<FileMenuPrintMarginItem> margins, FileMenuPrintMarginItem customMargin)
        {
            return margins;
        }

        /// <summary>
        /// Lets an application put its custom paper sizes into the list; the list is returned as
        /// is by default.
        /// </summary>
        protected virtual BindingList<PrinterPageSizes> AddCustomPageSize(BindingList<PrinterPageSizes> sizes, PrinterPageSizes customSize)
        {
            return sizes;
        }

        /// <summary>
        /// Starts filling in the panel's values; changes made until EndInitialization come from
        /// the document, not from the user.
        /// </summary>
        public virtual void BeginInitialization()
        {
        }

        public virtual void EndInitialization()
        {
        }

        /// <summary>
        /// Shows the document's orientation, paper size and margin.
        /// </summary>
        public void PageSetup(int orientation, PrinterPageSizes pageSize, FileMenuPrintMarginItem margin)
        {
            BeginInitialization();
            try
            {
                Orientation = orientation;
                PageSize = FindPageSizes(pageSize);
                SelectedMargin = FindMargin(margin);
            }
            finally
            {
                EndInitialization();
            }
        }

        /// <summary>
        /// The chosen printer's paper sizes.
        /// </summary>
        protected async Task<List<PrinterPageSizes>> GetDefaultPrinterPageSizes()
        {
            var sizes = await PrinterPropertiesDialog.GetPaperSizesAsync(Printer);
            return sizes == null
                ? new List<PrinterPageSizes>()
                : sizes.OfType<System.Drawing.Printing.PaperSize>().Select(size => new PrinterPageSizes(size)).ToList();
        }

        /// <summary>
        /// Offers the given paper sizes (those the filter lets through) and the application's
        /// custom ones.
        /// </summary>
        protected void InitPrintPageSizes(IEnumerable<PrinterPageSizes> sizes)
        {
            var offered = new BindingList<PrinterPageSizes>();
            foreach (var size in sizes ?? Enumerable.Empty<PrinterPageSizes>())
            {
                if (size != null && (FilterDefaultPageSizes == null || FilterDefaultPageSizes(size)))
                {
                    offered.Add(size);
                }
            }

            PageSizes = AddCustomPageSize(offered, PageSize);
        }

        /// <summary>
        /// Offers the preset margins and the application's custom ones.
        /// </summary>
        protected void InitMarginItems()
        {
            MarginItems = AddCustomPageMargin(GetDefaultPageMargins() ?? new BindingList<FileMenuPrintMarginItem>(), SelectedMargin);
        }

        protected virtual void InitPrintPageSize()
        {
            PageSize = FindPageSizes(GetDefaultDocumentPageSize);
        }

        protected virtual void InitMargins()
        {
            SelectedMargin = FindMargin(GetDefaultDocumentMargin);
        }

        protected virtual void InitOrientation()
        {
            Orientation = GetDefaultDocumentOrientation;
        }

        /// <summary>
        /// The offered paper size with the sides of the given one, in either orientation; null
        /// when none has them.
        /// </summary>
        protected PrinterPageSizes FindPageSizes(PrinterPageSizes size)
        {
            if (size == null)
            {
                return null;
            }

            return PageSizes.FirstOrDefault(s => s.EqualsOrientationIrrelevant(size.Width, size.Height));
        }

        /// <summary>
        /// The offered margin with the margins of the given one; null when none has them.
        /// </summary>
        protected FileMenuPrintMarginItem FindMargin(FileMenuPrintMarginItem margin)
        {
            if (margin == null)
            {
                return null;
            }

            return MarginItems.FirstOrDefault(m => m.Equals(margin, 1e-05));
        }

        #endregion

        #region Showing the panel

        /// <summary>
        /// Called when the panel is shown: lists the printers and reads the document's values.
        /// </summary>
        public async Task ActivateAsync()
        {
            Activated?.Invoke(this, EventArgs.Empty);

            BeginInitialization();
            try
            {
                Printers = GetInstalledPrinterNames();
                string printer = GetLastUsedPrinterName();
                Printer = Printers.Contains(printer) ? printer : Printers.FirstOrDefault() ?? printer;
                InitPrintPageSizes(await GetDefaultPrinterPageSizes());
                InitPrintPageSize();
                InitMarginItems();
                InitMargins();
                InitOrientation();
            }
            finally
            {
                EndInitialization();
            }
        }

        /// <summary>
        /// Called when the panel is left.
        /// </summary>
        public void Deactivate()
        {
            Deactivated?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Printing

        /// <summary>
        /// Prints what the panel says; does nothing while a print runs.
        /// </summary>
        public async Task Print()
        {
            if (IsPrinting)
            {
                return;
            }

            IsPrinting = true;
            try
            {
                await PrintCore();
            }
            finally
            {
                IsPrinting = false;
            }
        }

        /// <summary>
        /// Does the printing: an application writes its document as XPS and hands it to PrintXPS.
        /// </summary>
        public abstract Task PrintCore();

        /// <summary>
        /// What the export to PDF needs to know of the panel (pages, options); the pages by
        /// default.
        /// </summary>
        public virtual object CreateExportToPdfParameter()
        {
            return GetPrintWhatPages();
        }

        /// <summary>
        /// The orientation in which the page of the given zero-based index is laid out.
        /// </summary>
        protected abstract PageOrientation GetPageOrientation(int pageIdx);

        /// <summary>
        /// The paper source the page of the given zero-based index asks for; null for the
        /// printer's default.
        /// </summary>
        protected virtual PaperSourceViewModel GetPaperSource(int pageIdx)
        {
            return null;
        }

        /// <summary>
        /// The ticket for one page of the job: its media size, its orientation and its paper
        /// source.
        /// </summary>
        public virtual PrintTicket CreatePrintTicketForPage(FixedPage fixedPage, int pageIdx)
        {
            var ticket = new PrintTicket();
            var width = new Inches(fixedPage.Width / 96.0);
            var height = new Inches(fixedPage.Height / 96.0);
            ticket.PageMediaSize = GetPageMediaSize(width, height);
            ticket.PageOrientation = GetPrintingOrientation(fixedPage.Width, fixedPage.Height, pageIdx);
            ApplyPaperSource(ref ticket, pageIdx);
            return ticket;
        }

        /// <summary>
        /// The media size of a page of these sides: the standard paper's name when it is one, and
        /// the sides in 1/96 inch, short side first.
        /// </summary>
        protected PageMediaSize GetPageMediaSize(Inches width, Inches height)
        {
            double widthInches = width?.Value ?? 0.0;
            double heightInches = height?.Value ?? 0.0;
            double shortSide = Math.Min(widthInches, heightInches) * 96.0;
            double longSide = Math.Max(widthInches, heightInches) * 96.0;

            PageMediaSizeName? name = PaperSizeNames.FindMediaSizeName(widthInches, heightInches);
            return name.HasValue
                ? new PageMediaSize(name.Value, shortSide, longSide)
                : new PageMediaSize(shortSide, longSide);
        }

        /// <summary>
        /// A page wider than high prints landscape; a square page follows the document's
        /// orientation for it.
        /// </summary>
        protected PageOrientation GetPrintingOrientation(double width, double height, int pageIdx)
        {
            if (Math.Abs(width - height) < 0.5)
            {
                return GetPageOrientation(GetDocumentPageIndex(pageIdx));
            }

            return width > height ? PageOrientation.Landscape : PageOrientation.Portrait;
        }

        /// <summary>
        /// The document's zero-based page index of the job's page of the given zero-based index:
        /// the job holds the chosen pages in document order.
        /// </summary>
        protected int GetDocumentPageIndex(int pageIdx)
        {
            List<PageRange> ranges = GetPrintWhatPages();
            List<int> pages = Enumerable.Range(0, GetTotalPagesCount)
                .Where(page => ranges.Any(range => page + 1 >= range.PageFrom && page + 1 <= range.PageTo))
                .ToList();
            return pageIdx < pages.Count ? pages[pageIdx] : pageIdx;
        }

        /// <summary>
        /// Makes the ticket take the page's paper from the tray the document asks for.
        /// </summary>
        protected void ApplyPaperSource(ref PrintTicket ticket, int pageIdx)
        {
            PaperSourceViewModel source = GetPaperSource(GetDocumentPageIndex(pageIdx));
            if (source != null && !string.IsNullOrEmpty(source.InputBinXmlName))
            {
                ticket = XpsPrinterUtils.SetInputBin(ticket, source.InputBinXmlName);
            }
        }

        /// <summary>
        /// Sends the XPS file to the chosen printer, page by page with each page's own ticket,
        /// reporting progress from 0 to 1. Returns null when there is no printer.
        /// </summary>
        public Task PrintXPS(string documentName, string xpsFilePath, IProgress<float> progress)
        {
            PrintQueue queue = PrinterQueue;
            if (queue == null)
            {
                return null;
            }

            PrintTicket jobTicket = (UpdatedPrintTicket ?? CurrentPrintTicket).Clone();
            jobTicket.CopyCount = Copies;
            string description = Path.GetFileName(documentName ?? xpsFilePath);

            // The queue belongs to the thread that opened it, the UI thread that calls this, so the
            // pages are loaded and written here rather than on a thread of their own; the task
            // answered is done, and holds the error when printing failed.
            try
            {
                using (var xps = new XpsDocument(xpsFilePath, FileAccess.Read))
                {
                    List<FixedPage> pages = xps.GetFixedDocumentSequence().References
                        .SelectMany(reference => reference.GetDocument(false).Pages)
                        .Select(content => content.GetPageRoot(false))
                        .ToList();

                    queue.CurrentJobSettings.Description = description;
                    XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(queue);
                    SerializerWriterCollator collator = writer.CreateVisualsCollator(jobTicket, jobTicket);
                    collator.BeginBatchWrite();
                    for (int i = 0; i < pages.Count; i++)
                    {
                        collator.Write(pages[i], CreatePrintTicketForPage(pages[i], i));
                        progress?.Report((float)(i + 1) / pages.Count);
                    }

                    collator.EndBatchWrite();
                }

                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        #endregion
    }
}
