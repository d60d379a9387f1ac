/*
 * Backs the labels dialog: it loads label definitions from an XML file beside the executable,
 * sorts each product's labels by name and splits them by printer type, then lets the user pick
 * printer type, product and label before creating a template document. Selection changes cascade
 * through the setters: PrinterType rebuilds Products, which selects the first product, which
 * rebuilds ProductNumbers, which selects index 0 and rebuilds the preview. Create picks one of
 * three layouts, may show a modal content dialog whose callback builds the template through the
 * label manager, opens the template on success and raises Created with the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using System.Linq;
using System.Windows.Input;
using quarefen;
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using OfficeSuite.Localization;
using WordApp.Utils;

namespace WordApp.Dialogs.Mailings.Labels.ViewModels
{
    public class LabelsViewModel : ViewModelBase
    {
        /// <summary>
        /// Create raises this with true only when the template was built and passed to
        /// OpenTemplateFile; a cancelled content dialog also reports false.
        /// </summary>
        public delegate void CreatedDelegate(bool createSuccessfully);
        public event CreatedDelegate Created;

        /// <summary>
        /// Resolved once per process from the executable's directory, so the labels XML must sit
        /// under Resources\Labels beside the program.
        /// </summary>
        private static string PathToLabelsFile { get; } = Path.Combine(Path.GetDirectoryName(ApplicationUtils.GetExePath()), "Resources\\Labels\\officesuiteLabels.xml");
        private WBELabelManager LabelManager { get; } = new WBELabelManager(System.Globalization.CultureInfo.CurrentUICulture.Name);

        /// <summary>
        /// Maps printer type to product name to that product's labels in name order; Init fills
        /// both printer types and drops a product from any type it has no labels for.
        /// </summary>
        private Dictionary<EPrinterType, Dictionary<string, LabelsVector>> Labels { get; set; } = new Dictionary<EPrinterType, Dictionary<string, LabelsVector>>();

        private EPrinterType _printerType = EPrinterType.PagePrinter;
        private string _selectedProduct = null;

        private List<string> _products = new List<string>();

        private List<PrintLabel> _productNumbers = new List<PrintLabel>();
        private int _selectedProductNumberIndex = 0;
        /// <summary>
        /// Needs the selected product to exist under the current printer type and the index to be
        /// within its list, because the three lookups do no checks of their own.
        /// </summary>
        public PrintLabel CurrentLabel
        {
            get
            {
                return Labels[PrinterType][SelectedProduct][SelectedProductNumberIndex];
            }
        }

        public EPrinterType PrinterType
        {
            get { return _printerType; }
            // UpdateProducts runs on every set, even with an unchanged value, so any assignment
            // resets product and label selection to the first entries.
            set
            {
                SetProperty(ref _printerType, value, nameof(PrinterType));
                UpdateProducts();
            }
        }

        public string SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                // The product must be a key of the current printer type's dictionary, since
                // UpdateProductNumbers indexes it directly.
                SetProperty(ref _selectedProduct, value, nameof(SelectedProduct));
                UpdateProductNumbers();
            }
        }

        public List<string> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                NotifyPropertyChanged(nameof(Products));
                // Selecting the first entry drives the rest of the cascade, so the list must not
                // be empty.
                SelectedProduct = Products[0];
            }
        }

        public int SelectedProductNumberIndex
        {
            get { return _selectedProductNumberIndex; }
            set
            {
                // Out-of-range values are dropped silently, leaving the index, preview and
                // notifications as they were.
                if (value.IsBetween(0, Labels[PrinterType][SelectedProduct].Count - 1))
                {
                    // The field is written before UpdatePreview because the preview reads
                    // CurrentLabel through this index.
                    _selectedProductNumberIndex = value;
                    UpdatePreview();
                    NotifyPropertyChanged(nameof(SelectedProductNumberIndex));
                }
            }
        }

        public List<PrintLabel> ProductNumbers
        {
            get { return _productNumbers; }
            set
            {
                _productNumbers = value;
                NotifyPropertyChanged(nameof(ProductNumbers));
                // The index setter does no equality check, so assigning 0 refreshes the preview
                // for the new list's first label even when the index was already 0.
                SelectedProductNumberIndex = 0;
            }
        }

        public LabelPreviewViewModel _labelVM;

        public LabelPreviewViewModel LabelVM
        {
            get { return _labelVM; }
            set
            {
                SetProperty(ref _labelVM, value, nameof(LabelVM));
            }
        }

        private ELabelDocumentType _labelDocumentType = ELabelDocumentType.FullPageSameDesign;
        public ELabelDocumentType LabelDocumentType
        {
            get { return _labelDocumentType; }
            set
            {
                SetProperty(ref _labelDocumentType, value, nameof(LabelDocumentType));
            }
        }

        /// <summary>
        /// When true, the full-page and single-label layouts take their content from
        /// ReturnAddressViewModel.ReturnAddressFilePath instead of the path the content dialog
        /// submits.
        /// </summary>
        private bool _useReturnAddress = false;

        public bool UseReturnAddress
        {
            get { return _useReturnAddress; }
            set
            {
                SetProperty(ref _useReturnAddress, value, nameof(UseReturnAddress));
            }
        }

        /// <summary>
        /// Row and Column are 1-based; CreateSingleLabel subtracts 1 from each, so Row 1, Column 1
        /// becomes position (0, 0), and neither value is range-checked here.
        /// </summary>
        private int _row = 1;

        public int Row
        {
            get { return _row; }
            set
            {
                SetProperty(ref _row, value, nameof(Row));
            }
        }

        private int _column = 1;

        public int Column
        {
            get { return _column; }
            set
            {
                SetProperty(ref _column, value, nameof(Column));
            }
        }

        public LabelsViewModel()
        {
            // Reads and indexes the labels file synchronously, so constructing the view model
            // touches the disk.
            Init();
        }

        void Init()
        {
            var labelsMap = LabelManager.load(PathToLabelsFile);
            foreach (var kvp in labelsMap)
            {
                var labels = kvp.Value.ToList();
                // Each product's list is copied, sorted by name with the culture-sensitive
                // string.CompareTo and written back as a new LabelsVector before the split below.
                labels.Sort((lhs, rhs) => lhs.name.CompareTo(rhs.name));
                labelsMap[kvp.Key] = new LabelsVector(labels);
            }

            // Both printer-type dictionaries must exist first because the loop indexes into each
            // of them for every product.
            Labels[EPrinterType.ContinuousFeedPrinter] = new Dictionary<string, LabelsVector>();
            Labels[EPrinterType.PagePrinter] = new Dictionary<string, LabelsVector>();

            foreach (var kvp in labelsMap)
            {
                // Every product starts with an empty list under both types; the flags then decide
                // which entries are removed, so a product stays only under types it has labels
                // for.
                Labels[EPrinterType.ContinuousFeedPrinter][kvp.Key] = new LabelsVector();
                Labels[EPrinterType.PagePrinter][kvp.Key] = new LabelsVector();

                bool hasPageLabel = false;
                bool hasContinuousLabel = false;
                foreach (var label in kvp.Value)
                {
                    // A dot-matrix label goes to ContinuousFeedPrinter and any other to
                    // PagePrinter; the values were replaced with sorted copies above, so each list
                    // keeps name order.
                    EPrinterType labelPrinterType = label.dotMatrixLabel ? EPrinterType.ContinuousFeedPrinter : EPrinterType.PagePrinter;
                    hasContinuousLabel |= labelPrinterType == EPrinterType.ContinuousFeedPrinter;
                    hasPageLabel |= labelPrinterType == EPrinterType.PagePrinter;

                    Labels[labelPrinterType][kvp.Key].Add(label);
                }

                if (!hasContinuousLabel)
                    Labels[EPrinterType.ContinuousFeedPrinter].Remove(kvp.Key);
                if (!hasPageLabel)
                    Labels[EPrinterType.PagePrinter].Remove(kvp.Key);
            }

            UpdateProducts();
            // UpdateProducts already reaches UpdateProductNumbers through Products and
            // SelectedProduct; this call rebuilds the same list and resets the index to 0 once
            // more.
            UpdateProductNumbers();
        }

        void UpdateProducts()
        {
            Products = Labels[PrinterType].Keys.ToList();
        }

        void UpdateProductNumbers()
        {
            ProductNumbers = Labels[PrinterType][SelectedProduct].ToList();
        }

        void UpdatePreview()
        {
            PrintLabel printLabel = CurrentLabel;

            // Each dimension is cast to MeasureTypes.Inches and its Value taken, so the preview
            // gets sizes in inches.
            LabelVM = new LabelPreviewViewModel
            {
                Type = printLabel.name,
                LabelSizeIn = new System.Windows.Size(((quarefen.MeasureTypes.Inches)(printLabel.labelWidth)).Value, ((quarefen.MeasureTypes.Inches)(printLabel.labelHeight)).Value),
                PageSizeIn = new System.Windows.Size(((quarefen.MeasureTypes.Inches)(printLabel.pageWidth)).Value, ((quarefen.MeasureTypes.Inches)(printLabel.pageHeight)).Value)
            };
            // CurrentLabel has no setter, so its change is announced here whenever the index
            // moves.
            NotifyPropertyChanged(nameof(CurrentLabel));
        }

        public void Create()
        {
            bool createSuccessfully = false;

            var templateFilePath = PathUtils.CreateTempFileWithExtension(".dotx");
            switch (LabelDocumentType)
            {
                case ELabelDocumentType.FullPageSameDesign:
                    createSuccessfully = CreateFullPageSameDesign(templateFilePath);
                    break;

                case ELabelDocumentType.FullPageDifferentDesign:
                    // This layout builds the template straight from the label, with no content
                    // dialog and no content document.
                    createSuccessfully = LabelManager.createDocumentAndExportIt(CurrentLabel, templateFilePath);
                    break;

                case ELabelDocumentType.SingleLabel:
                    createSuccessfully = CreateSingleLabel(templateFilePath);
                    break;
            }

            // An unmatched document type leaves the result false; Created fires either way so
            // listeners see failures as false.
            if (createSuccessfully)
            {
                InstanceRunner.Runner.OpenTemplateFile(templateFilePath, true);
            }

            Created?.Invoke(createSuccessfully);
        }

        /// <summary>
        /// The template is built inside the content dialog's Submitted callback, so CurrentLabel is
        /// read when the user submits, and the result is false if the dialog closes without a
        /// submission.
        /// </summary>
        private bool CreateFullPageSameDesign(string templateFilePath)
        {
            bool createSuccessfully = false;
            if (UseReturnAddress)
            {
                // With a return address the submitted path is ignored and the content comes from
                // the fixed return-address file.
                createSuccessfully = Views.LabelContentDialog.Show(
                    createVM: () => new ReturnAddressViewModel(),
                    createDocument: pathToSavedLabelContentDocument =>
                    {
                        return LabelManager.createDocumentAndExportIt(
                            CurrentLabel,
                            templateFilePath,
                            ReturnAddressViewModel.ReturnAddressFilePath);
                    });
            }
            else
            {
                createSuccessfully = Views.LabelContentDialog.Show(
                    createVM: () => new TempLabelContentViewModel(),
                    createDocument: pathToSavedLabelContentDocument =>
                    {
                        return LabelManager.createDocumentAndExportIt(
                            CurrentLabel,
                            templateFilePath,
                            pathToSavedLabelContentDocument);
                    });
            }

            return createSuccessfully;
        }

        /// <summary>
        /// Same flow as the full-page layout, but the 0-based row and column of the one label to
        /// fill are passed as well.
        /// </summary>
        private bool CreateSingleLabel(string templateFilePath)
        {
            if (UseReturnAddress)
            {
                return Views.LabelContentDialog.Show(
                    createVM: () => new ReturnAddressViewModel(),
                    createDocument: pathToSavedLabelContentDocument =>
                    {
                        return LabelManager.createDocumentAndExportIt(
                            CurrentLabel,
                            templateFilePath,
                            ReturnAddressViewModel.ReturnAddressFilePath,
                            Row - 1, Column - 1);
                    });
            }

            return Views.LabelContentDialog.Show(
                    createVM: () => new TempLabelContentViewModel(),
                    createDocument: pathToSavedLabelContentDocument =>
                    {
                        return LabelManager.createDocumentAndExportIt(
                            CurrentLabel,
                            templateFilePath,
                            pathToSavedLabelContentDocument,
                            Row - 1, Column - 1);
                    });
        }

        private ICommand _changePrinterTypeCommand;
        public ICommand ChangePrinterTypeCommand
        {
            get
            {
                // Each command is created on first access and cached; the parameter must be an
                // EPrinterType value, since the unboxing cast rejects other types such as strings.
                if (_changePrinterTypeCommand == null)
                    _changePrinterTypeCommand = new DelegateCommand(printerType =>
                    {
                        PrinterType = (EPrinterType)printerType;
                    });
                return _changePrinterTypeCommand;
            }
        }

        private ICommand _changeLabelDocumentTypeCommand;
        public ICommand ChangeLabelDocumentTypeCommand
        {
            get
            {
                // As with the printer-type command, the parameter must be an ELabelDocumentType
                // value, and only the property changes.
                if (_changeLabelDocumentTypeCommand == null)
                    _changeLabelDocumentTypeCommand = new DelegateCommand(labelDocumentType =>
                    {
                        LabelDocumentType = (ELabelDocumentType)labelDocumentType;
                    });
                return _changeLabelDocumentTypeCommand;
            }
        }

        private ICommand _createCommand;
        public ICommand CreateCommand
        {
            get
            {
                if (_createCommand == null)
                    _createCommand = new DelegateCommand(_ =>
                    {
                        Create();
                    });
                return _createCommand;
            }
        }
    }
}
