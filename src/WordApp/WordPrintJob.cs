/*
 * Prints a document by exporting the chosen pages to a temporary XPS file and handing that file to
 * the print view model. PrintTheDocument needs WordDocument, WordFileMenuPrintVM and RangePages
 * set first. It picks the print ticket, computes margins from the printer's capabilities, exports,
 * registers the print as an async task with the document, and deletes the temporary file once
 * printing finishes.
 */
using MiraLor;
using OfficeSuite.Localization;
using quarefen.wordbe;
using File = System.IO.File;
using Path = System.IO.Path;
using String = System.String;
using System;
using System.Printing;
using System.Threading.Tasks;
using WordApp.ViewModels;
using System.IO;
using System.Drawing.Printing;
using WordApp.utils;
using System.Drawing;
using MiraLor.Printing;

namespace WordApp
{
    public class WordPrintJob
    {
        /// <summary>
        /// Shared between PrintTheDocument and the continuation that deletes the file; it is reset
        /// to empty after deletion.
        /// </summary>
        private string _tempPrintFileName;
        private WordDocumentViewModel _wordDocument;
        private RangesVector _rangePages;
        private WordFileMenuPrintViewModel _wordFileMenuPrintViewModel;

        internal WordDocumentViewModel WordDocument
        {
            get
            {
                return _wordDocument;
            }
            set
            {
                _wordDocument = value;
            }
        }

        internal WordFileMenuPrintViewModel WordFileMenuPrintVM
        {
            get 
            {
                return _wordFileMenuPrintViewModel;
            }
            set
            {
                _wordFileMenuPrintViewModel = value;
            }
        }

        public quarefen.wordbe.RangesVector RangePages 
        {
            get
            {
                return _rangePages;
            }
            set
            {
                _rangePages = value; 
            }
        }

        public bool? PrintMarkups { get; set; }

        #region Print methods
        public async Task PrintTheDocument()
        {
            _tempPrintFileName = CreateTempPrintFileName();

            string watermarkTxt = String.Empty;

            // In non-premium mode a localized watermark text is added; otherwise the empty string
            // is passed.
            if (!MiraLor.MSConnect.MSConnect.Instance.ApplicationMode.IsPremium)
            {
                watermarkTxt = LocalizersRegistry.Localize("PrintWatermark");
            }


            // An updated ticket takes precedence over the current one.
            System.Printing.PrintTicket ticket = WordFileMenuPrintVM.UpdatedPrintTicket ?? WordFileMenuPrintVM.CurrentPrintTicket;

            System.Nullable<bool> printBackgroundGraphics = WordFileMenuPrintVM.PrintBackgroundGraphics;

            System.Drawing.Rectangle? rect = null;
            // Margins are computed only when the ticket is not set to borderless; for borderless
            // printing the rectangle stays null.
            if (ticket.PageBorderless == null || ticket.PageBorderless != PageBorderless.Borderless)
            {
                PrintCapabilities printCapabilities = WordFileMenuPrintVM.PrinterQueue.GetPrintCapabilities(ticket);

                // Left and top come from the imageable origin. Right and bottom are the media size
                // minus the imageable extent and origin. All four are scaled by the same factor
                // and truncated to int, so the width and height slots carry the right and bottom
                // margins.
                int x = (int)(printCapabilities.PageImageableArea.OriginWidth * 14.4);
                int y = (int)(printCapabilities.PageImageableArea.OriginHeight * 14.4);
                int width = (int)((printCapabilities.OrientedPageMediaWidth - printCapabilities.PageImageableArea.ExtentWidth - printCapabilities.PageImageableArea.OriginWidth) * 14.4);
                int height = (int)((printCapabilities.OrientedPageMediaHeight - printCapabilities.PageImageableArea.ExtentHeight - printCapabilities.PageImageableArea.OriginHeight) * 14.4);

                rect = new System.Drawing.Rectangle
                    (
                        x,
                        y,
                        width,
                        height
                    );
            }

            // The export is awaited before printing starts, so the XPS file is complete when the
            // print view model opens it.
            await WordDocument.Export(_tempPrintFileName, WBEFileType.Xps, LocalizersRegistry.Localize("ExportFileStatusText"), watermarkTxt, RangePages, true, printBackgroundGraphics == true, rect, PrintMarkups);

            DotNetAsyncTaskWrapper printXPSFile = new DotNetAsyncTaskWrapper(LocalizersRegistry.Localize("PrintFileStatusText"), WordDocument.CurrentFile.FileName, true);

            Task printXPSFileTask = PrintTempXPSFile(printXPSFile);

            // The wrapper serves as the print's progress sink and is registered with the document
            // as a read-command task before the print task is attached to it.
            WordDocument.AddAsyncTask(printXPSFile, CommandTypeFlags.ReadCommand);
            printXPSFile.WrapTask(printXPSFileTask);


            await printXPSFileTask;
        }

        private string CreateTempPrintFileName()
        {
            // GetTempFileName creates an empty file with a unique name, which is then renamed with
            // an .xps extension. If the move fails, the .xps name is still returned.
            string tempFolder = Path.GetTempFileName();

            try
            {
                File.Move(tempFolder, tempFolder + ".xps");
            }
            catch
            {
                //only rename
            }

            tempFolder += ".xps";

            return tempFolder;
        }

        private Task PrintTempXPSFile(IProgress<float> progress)
        {
            Task t = WordFileMenuPrintVM.PrintXPS(WordDocument.CurrentFile.FileName, _tempPrintFileName, progress);
            // When the view model returns no task, a completed task is returned instead, so
            // callers can always await the result.
            if (t != null)
            {
                return t.ContinueWith(task =>
                {
                    //after print done remove same print temp file
                    try
                    {
                        // Failures to delete the file are swallowed, and the name is cleared
                        // either way.
                        File.Delete(_tempPrintFileName); // remove same temp file if opened or edited
                    }
                    catch
                    {
                    }
                    _tempPrintFileName = String.Empty;

                }, TaskScheduler.Default);
            }
            return Task.FromResult(false);
        }

        #endregion
    }
}
