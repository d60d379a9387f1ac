/*
 * Bridges the editor's clipboard interface to the WPF clipboard and to raw Win32 clipboard calls,
 * in both directions. Reads are funneled through ExecuteClipboardRequest onto the UI dispatcher;
 * their results become temporary files that the instance deletes on Dispose, or strings. Writes
 * need startNewClipboardItem, then the updateItem methods, then finishItem, which publishes the
 * built DataObject. Static lazies cache per clipboard change: an HTML-to-RTF conversion, started
 * only when HTML is present without real RTF, and the metadata string. OnClipboardChange resets
 * both caches. Pictures are found through a priority-ordered table of readers, with EMF either
 * copied as is or rendered to PNG.
 */
using System;
using quarefen.wordbe;
using File = quarefen.wordbe.File;
using Path = System.IO.Path;
using ClipboardWord = System.Windows.Clipboard;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using Application = System.Windows.Application;
using Image = System.Drawing.Image;
using System.Windows.Media.Imaging;
using MiraLor.Utils;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QuareFen.Logging;
using QuareFen.Telemetry;
using SeverityLevel = QuareFen.Telemetry.SeverityLevel;

namespace WordApp.CopyPaste
{
    /// <summary>
    /// Keeps per-instance state only for the item being written and for the files handed out;
    /// clipboard-content caches are static and shared by all instances.
    /// </summary>
    class WindowsClipboard : quarefen.wordbe.ISystemClipboard
    {
        /// <summary>
        /// Local aliases of the interface's type identifiers, so the comparisons below read against
        /// one name per type.
        /// </summary>
        private static readonly string RtfMimeType = ISystemClipboard.RtfClipboardType;
        private static readonly string HtmlMimeType = ISystemClipboard.HtmlClipboardType;
        private static readonly string DocxMimeType = ISystemClipboard.DocxClipboardType;

        private static readonly string PlainTextMimeType = ISystemClipboard.PlainTextClipboardType;

        private static readonly string PngMimeType = ISystemClipboard.PngClipboardType;
        private static readonly string JpegMimeType = ISystemClipboard.JpegClipboardType;
        private static readonly string BmpMimeType = ISystemClipboard.BmpClipboardType;
        private static readonly string GifMimeType = ISystemClipboard.GifClipboardType;
        private static readonly string TiffMimeType = ISystemClipboard.TiffClipboardType;
        private static readonly string EmfMimeType = ISystemClipboard.EmfClipboardType;

        private static readonly string WordDocoumentIdDeprecated = ISystemClipboard.WordDocoumentIdTypeDeprecated;
        private static readonly string WordDocumentOnlyNonTextCharactersFlagIdDeprecated = ISystemClipboard.WordDocumentOnlyNonTextCharactersFlagDeprecated;
        private static readonly string DocumentsClipboardMetadataMimeType = ISystemClipboard.DocumentsClipboardMetadataType;

        /// <summary>
        /// Windows clipboard format names under which PNG, JPEG and GIF bytes are stored as raw
        /// streams; MimeTypeToClipboardKey maps the picture types to these.
        /// </summary>
        private static readonly string ClipboardKeyPng = "PNG";
        private static readonly string ClipboardKeyJpeg = "JFIF";
        private static readonly string ClipboardKeyGif = "GIF";

        /// <summary>
        /// The item being built between startNewClipboardItem and finishItem; it is null before the
        /// first start and after each finish.
        /// </summary>
        private DataObject _clipData;
        /// <summary>
        /// Set through itemWillContainGraphics and itemWillContainLists; both flags persist until
        /// set again and suppress the RTF-to-HTML copy in UpdateHtmlWithRtfFile.
        /// </summary>
        private bool _containsGraphics;
        private bool _containsLists;
        /// <summary>
        /// Every file returned by getFileForType is kept here, so Dispose can delete it and
        /// unregister it from error reporting.
        /// </summary>
        private readonly List<File> _returnedFiles = new List<File>();
        /// <summary>
        /// Array order is the reading priority used by GetPictureFromClipboardByPriority: PNG,
        /// JPEG, GIF, BMP, then EMF. TIFF has no entry here.
        /// </summary>
        private readonly GetPicturePathAction[] GetPicturePathActions;

        //events
        public static void OnClipboardChange()
        {
            // Queued with BeginInvoke so the caches are rebuilt on the UI thread, where every
            // other clipboard access runs. The callback does not wait for the reset.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ResetUpdateHtml();
                ResetUpdateClipboardMetadata();
            }));
        }

        /// <summary>
        /// Cancels any running HTML-to-RTF conversion. The metadata cache is left as it is.
        /// </summary>
        public static void Stop()
        {
            ResetUpdateHtml();
        }

        /// <summary>
        /// Maps each picture type to the Windows format name that ContainsMimeTypeInClipboard and
        /// GetPictureFromClipboardStream look up. The indexer throws for any type not listed, so
        /// only these six types may reach those methods.
        /// </summary>
        static readonly Dictionary<string, string> MimeTypeToClipboardKey = new Dictionary<string, string>
        {
            { PngMimeType, ClipboardKeyPng },
            { EmfMimeType, DataFormats.EnhancedMetafile },
            { BmpMimeType, DataFormats.Dib },
            { JpegMimeType, ClipboardKeyJpeg },
            { GifMimeType, ClipboardKeyGif },
            { TiffMimeType, DataFormats.Tiff }
        };

        /// <summary>
        /// Gate used by typeAvailable and getFileForType before any picture lookup, which keeps the
        /// dictionary indexer above from throwing.
        /// </summary>
        static readonly List<string> PictureMimeTypes = new List<string>
        {
            PngMimeType, EmfMimeType, BmpMimeType, JpegMimeType, GifMimeType, TiffMimeType
        };

        /// <summary>
        /// Creates both lazies before first use, so callers can read their Value without a null
        /// check.
        /// </summary>
        static WindowsClipboard()
        {
            ResetUpdateHtml();
            ResetUpdateClipboardMetadata();
        }

        //HTML
        static Lazy<Task<string>> HtmlToRtfConvertTask;
        /// <summary>
        /// Source of the token for the conversion most recently started; ResetUpdateHtml cancels it
        /// when the clipboard changes.
        /// </summary>
        static CancellationTokenSource LastTaskCancellationToken;

        /// <summary>
        /// Raised by the converter when its HTML repair step runs out of time; only a warning
        /// telemetry event is sent, and the conversion itself goes on.
        /// </summary>
        static void OnHtmlTidyTimeout(object sender, EventArgs args)
        {
            MsTelemetry.SendEvent("MarkupConverter.HtmlTidyTimeout", null, null, SeverityLevel.Warning);
        }

        /// <summary>
        /// The conversion runs on a scheduler from MiraLor named for STA. Any exception is logged
        /// and becomes a null result, so callers treat null or empty as "no RTF".
        /// </summary>
        static Task<string> ConvertHtmlToRtf(string htmlText, CancellationToken cancellationToken)
        {
            // The token is passed both to StartNew and to the converter. A conversion not yet
            // started is skipped, and one already running can stop early.
            return Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        var converter = new MarkupConverter.HtmlToRtfConverter();
                        converter.HtmlRepairTimeout += OnHtmlTidyTimeout;
                        return converter.ConvertHtmlToRtf(htmlText, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteRelease("ConvertHtmlToRtf", "Error = {0}", ex);
                        return null;
                    }
                },
                cancellationToken, TaskCreationOptions.None, MiraLor.StaTaskScheduler.Instance);
        }

        /// <summary>
        /// RTF may be offered as a data format or as text; either one counts as original RTF, and
        /// then the HTML conversion is not used.
        /// </summary>
        static bool HasRealRtfInClipboard()
        {
            return ClipboardWord.ContainsData(DataFormats.Rtf) || ClipboardWord.ContainsText(TextDataFormat.Rtf);
        }

        /// <summary>
        /// Cancels the previous conversion before replacing the lazy. The new lazy does no work
        /// until typeAvailable or getFileForType reads its Value.
        /// </summary>
        static void ResetUpdateHtml()
        {
            LastTaskCancellationToken?.Cancel();
            LastTaskCancellationToken = null;

            // The Value is null when there is no HTML, when real RTF is present, or when no
            // "<html" tag is found; callers check for null before waiting on the task.
            HtmlToRtfConvertTask = new Lazy<Task<string>>(
                () =>
                {
                    // HTML is used only as a fallback: with real RTF on the clipboard, no
                    // conversion is started.
                    if (ClipboardWord.ContainsText(TextDataFormat.Html) &&
                        !HasRealRtfInClipboard())
                    {
                        string htmlText = ClipboardWord.GetText(TextDataFormat.Html);

                        // Clipboard HTML begins with a text header of offsets. Cutting at the
                        // first "<html", matched without regard to case, leaves only the markup
                        // for the converter.
                        int htmlStart = htmlText.IndexOf("<html", StringComparison.InvariantCultureIgnoreCase);
                        if (htmlStart >= 0)
                        {
                            htmlText = htmlText.Substring(htmlStart);

                            // Stored in the static field so that the next ResetUpdateHtml can
                            // cancel this conversion.
                            LastTaskCancellationToken = new CancellationTokenSource();
                            return ConvertHtmlToRtf(htmlText, LastTaskCancellationToken.Token);
                        }
                    }

                    return null;
                }, false);
        }

        //Clipboard metadata
        static Lazy<string> ClipboardMetadata;

        /// <summary>
        /// Producers in this class write strings as UTF-8 MemoryStreams (setItemAsString), so
        /// streams are decoded as UTF-8. Plain strings are returned as they are, and any other kind
        /// of data gives null.
        /// </summary>
        static string GetItemAsString(string type)
        {
            object data = ClipboardWord.GetData(type);
            if (data is System.IO.MemoryStream)
            {
                System.IO.MemoryStream ms = data as System.IO.MemoryStream;
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
            else if (data is string)
            {
                return (data as string);
            }

            return null;
        }

        /// <summary>
        /// Counterpart of GetItemAsString: the value is stored as a UTF-8 byte stream under the
        /// given format name.
        /// </summary>
        static void setItemAsString(DataObject obj, string type, string value)
        {
            obj.SetData(type, new System.IO.MemoryStream(Encoding.UTF8.GetBytes(value)));
        }

        static void ResetUpdateClipboardMetadata()
        {
            // The metadata is read at most once per clipboard change. An exception while reading
            // caches null, which typeAvailable reports as not available.
            ClipboardMetadata = new Lazy<string>(
                () =>
                {
                    try
                    {
                        if (ClipboardWord.ContainsData(DocumentsClipboardMetadataMimeType))
                        {
                            return GetItemAsString(DocumentsClipboardMetadataMimeType);
                        }
                    }
                    catch
                    {
                        return null;
                    }
                    return null;
                }, false);
        }

        /// <summary>
        /// Each entry pairs a type with a reader that writes the picture to a temp file and returns
        /// its path. The argument passed to a reader is the requested target type; only the EMF
        /// entry uses it.
        /// </summary>
        public WindowsClipboard()
        {
            // Only the EMF reader branches on the target type: a request for EMF gets the raw
            // metafile bytes, and any other request gets a PNG rendering.
            GetPicturePathActions = new[]
            {
                new GetPicturePathAction
                {
                    MimeType = PngMimeType,
                    GetPicturePathFunction = _ => GetPictureFromClipboardStream(PngMimeType)
                },
                new GetPicturePathAction
                {
                    MimeType = JpegMimeType,
                    GetPicturePathFunction = _ => GetPictureFromClipboardStream(JpegMimeType)
                },
                new GetPicturePathAction
                {
                    MimeType = GifMimeType,
                    GetPicturePathFunction = _ => GetPictureFromClipboardStream(GifMimeType)
                },
                new GetPicturePathAction
                {
                    MimeType = BmpMimeType,
                    GetPicturePathFunction = _ => GetPictureFromBitmap()
                },
                new GetPicturePathAction
                {
                    MimeType = EmfMimeType,
                    GetPicturePathFunction = convertToType => convertToType == EmfMimeType ? GetPictureAsEmfFromClipboard() : GetPictureAsPngFromEmfClipboard()
                }
            };
        }

        /// <summary>
        /// The parameter is the type the caller wants the file to contain, not the type being read.
        /// </summary>
        private delegate string GetFilePathFunction(string mimeType);

        private class GetPicturePathAction
        {
            public string MimeType;
            public GetFilePathFunction GetPicturePathFunction;
        }

        /// <summary>
        /// Raw user32 clipboard calls, used by SaveEmfToFile to take the enhanced metafile handle
        /// directly.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool CloseClipboard();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetClipboardData(uint format);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool IsClipboardFormatAvailable(uint format);

        /// <summary>
        /// Called twice by WriteEmfToFile: once with a null buffer to get the size, then with a
        /// buffer of that size.
        /// </summary>
        [DllImport("gdi32")]
        public static extern int GetEnhMetaFileBits(int hemf, int cbBuffer,
                                    byte[] lpbBuffer);

        /// <summary>
        /// Standard Windows clipboard format identifier for an enhanced metafile.
        /// </summary>
        private const uint CF_ENHMETAFILE = 14;

        /// <summary>
        /// Deletes all temp files handed out by getFileForType over this instance's life, so
        /// returned File objects must not be used after Dispose.
        /// </summary>
        public override void Dispose()
        {
            foreach (File f in _returnedFiles)
            {
                // Unregistering uses the path taken after deletion; the path string is still valid
                // even though the file is gone.
                f.deleteFile();

                ErrorReporting.UnregisterFile(f.getPath());
            }

            base.Dispose();
        }

        /// <summary>
        /// Any failure is swallowed by ExecuteClipboardRequest, which then returns false.
        /// </summary>
        public override bool hasPlainText()
        {
            bool has = ExecuteClipboardRequest(() =>
            {
                return ClipboardWord.ContainsText();
            });

            return has;
        }

        /// <summary>
        /// Answers from cached or cheap checks wherever possible; only the RTF branch can trigger
        /// the HTML conversion, by forcing the lazy.
        /// </summary>
        public override ISystemClipboard.AvailableType typeAvailable(string mimeType)
        {
            ISystemClipboard.AvailableType available = ExecuteClipboardRequest(() =>
            {
                var result = ISystemClipboard.AvailableType.NotAvailable;
                // RTF is reported three ways. Real RTF gives original. With no HTML source the
                // lazy is null and gives not available. A finished conversion with an empty result
                // also gives not available. A conversion still running is reported as converted
                // without waiting, so a later getFileForType may still get no file.
                if (mimeType == RtfMimeType)
                {
                    // we do not optimize html conversion result - so we don't know if real rtf is the best source for rtf
                    // should that change we need to resort sources for each type like we have in GetPictureFromClipboardByPriority
                    if (HasRealRtfInClipboard())
                        result = ISystemClipboard.AvailableType.AvaialbleOriginal;
                    else
                        result = HtmlToRtfConvertTask.Value == null ? ISystemClipboard.AvailableType.NotAvailable :
                            HtmlToRtfConvertTask.Value.IsCompleted && string.IsNullOrEmpty(HtmlToRtfConvertTask.Value.Result) ? ISystemClipboard.AvailableType.NotAvailable :
                            ISystemClipboard.AvailableType.AvailableConverted;
                }
                else if (mimeType == DocxMimeType)
                    result = ClipboardWord.ContainsData(DocxMimeType) ? ISystemClipboard.AvailableType.AvaialbleOriginal : ISystemClipboard.AvailableType.NotAvailable;
                else if (mimeType == WordDocoumentIdDeprecated)
                    result = ClipboardWord.ContainsData(WordDocoumentIdDeprecated) ? ISystemClipboard.AvailableType.AvaialbleOriginal : ISystemClipboard.AvailableType.NotAvailable;
                else if (mimeType == WordDocumentOnlyNonTextCharactersFlagIdDeprecated)
                    result = ClipboardWord.ContainsData(WordDocumentOnlyNonTextCharactersFlagIdDeprecated) ? ISystemClipboard.AvailableType.AvaialbleOriginal : ISystemClipboard.AvailableType.NotAvailable;
                else if (mimeType == DocumentsClipboardMetadataMimeType)
                    result = ClipboardMetadata.Value != null ? ISystemClipboard.AvailableType.AvaialbleOriginal : ISystemClipboard.AvailableType.NotAvailable;
                else if (PictureMimeTypes.Contains(mimeType))
                {
                    // A picture type counts as original when either its Windows format name or the
                    // type string itself is on the clipboard.
                    result = ISystemClipboard.AvailableType.NotAvailable;

                    // PNG alone is also offered as converted from any image or EMF, matching the
                    // readers that turn bitmaps and EMF into PNG files.
                    if (ContainsMimeTypeInClipboard(mimeType))
                        result = ISystemClipboard.AvailableType.AvaialbleOriginal;
                    else if (mimeType == PngMimeType && (ClipboardWord.ContainsImage() || ClipboardWord.ContainsData(DataFormats.EnhancedMetafile)))
                         result = ISystemClipboard.AvailableType.AvailableConverted;
                }

                return result;
            }, "Mime type available: " + mimeType);

            return available;
        }

        /// <summary>
        /// Writes the requested content to a new temp file and returns it as a File. It returns
        /// null when no source works or when the type is not RTF, DOCX or a picture type.
        /// </summary>
        public override File getFileForType(string type)
        {
            File f = ExecuteClipboardRequest(() =>
            {
                string tmpFile = null;
                if (type == RtfMimeType)
                {
                    // RTF sources are tried in order until one writes a file: RTF text, then a
                    // stream from the data object, then a string or stream from the clipboard, and
                    // finally the HTML conversion.
                    bool created = false;
                    // first try to see if actually there is a text with this format
                    if (ClipboardWord.ContainsText(TextDataFormat.Rtf))
                    {
                        try
                        {
                            tmpFile = DumpTextToFile(ClipboardWord.GetText(TextDataFormat.Rtf));
                            created = true;
                        }
                        catch
                        {
                        }
                    }

                    // Errors in each source are swallowed so that the next source is still tried.
                    if (!created && ClipboardWord.ContainsData(DataFormats.Rtf))
                    {
                        try
                        {
                            // Reads through the data object first; if that does not give a stream,
                            // the clipboard's GetData is tried, which may return a string or a
                            // stream.
                            IDataObject rtfObject = ClipboardWord.GetDataObject();
                            if (rtfObject.GetDataPresent(DataFormats.Rtf))
                            {
                                object rtfData = rtfObject.GetData(DataFormats.Rtf);
                                if (rtfData is Stream)
                                {
                                    tmpFile = DumpStreamToFile(rtfData as Stream);
                                    created = true;
                                }
                            }
                            // if it's not in the IDataObject, then it should be in the Clipboard class
                            if (!created)
                            {
                                object clpData = ClipboardWord.GetData(DataFormats.Rtf);
                                if (clpData is string)
                                {
                                    tmpFile = DumpTextToFile(clpData as string);
                                    created = true;
                                }

                                if (clpData is Stream)
                                {
                                    tmpFile = DumpStreamToFile(clpData as Stream);
                                    created = true;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    
                    // Reached only when no real RTF could be read. Waiting blocks the dispatcher
                    // thread, but the conversion runs on its own STA scheduler, so it can still
                    // finish.
                    if (!created && HtmlToRtfConvertTask.Value != null)
                    {
                        HtmlToRtfConvertTask.Value.Wait();
                        if (!string.IsNullOrEmpty(HtmlToRtfConvertTask.Value.Result))
                            tmpFile = DumpTextToFile(HtmlToRtfConvertTask.Value.Result);
                    }
                }
                else if (type == DocxMimeType)
                {
                    // DOCX is taken only as a stream; any other form of data gives no file.
                    object docxData = ClipboardWord.GetData(type);
                    if (docxData is Stream)
                        tmpFile = DumpStreamToFile(docxData as Stream);
                }
                else if (PictureMimeTypes.Contains(type))
                {
                    // Runs inside this request's dispatcher call, so the picture readers touch the
                    // clipboard on the UI thread.
                    tmpFile = GetPictureFromClipboardByPriority(type);
                }

                // Each file is tracked for deletion on Dispose and registered with error reporting
                // under a name built from its type.
                if (tmpFile != null)
                {
                    var res = new File(tmpFile);
                    _returnedFiles.Add(res);

                    ErrorReporting.RegisterFile(tmpFile, "ClipboardFile-" + type, 7);

                    return res;
                }

                return null;
            }, "Get file for type: " + type);

            return f;
        }

        /// <summary>
        /// Any failure gives a null string, which is passed as it is to the wrapper.
        /// </summary>
        public override CharSequence getText()
        {
            return new quarefen.wordbe.String(ExecuteClipboardRequest(() =>
            {
                return ClipboardWord.GetText();
            }));
        }

        /// <summary>
        /// Missing data gives an empty string rather than null. The metadata type uses the
        /// per-change cache; every other type is decoded by GetItemAsString.
        /// </summary>
        public override string getStringForType(string type)
        {
            string s = ExecuteClipboardRequest(() =>
            {
                if (type == DocumentsClipboardMetadataMimeType )
                {
                    return (ClipboardMetadata.Value != null) ? ClipboardMetadata.Value : "";
                }

                return (ClipboardWord.ContainsData(type))? GetItemAsString(type) : "";
            }, "Get string for type: " + type);

            return s;
        }

        /// <summary>
        /// Discards any item being built and not finished; nothing reaches the clipboard until
        /// finishItem.
        /// </summary>
        public override void startNewClipboardItem()
        {
            _clipData = new DataObject();
        }

        /// <summary>
        /// Needs startNewClipboardItem to have run first, since it writes into _clipData. RTF is
        /// stored under the Windows RTF format, and any other type under its own name.
        /// </summary>
        public override void updateItemWithFile(string forType, File file)
        {
            try
            {
                using (var fileStream = new FileStream(file.getPath(), FileMode.Open))
                {
                    // The content is copied into memory so that the file can be closed; the data
                    // object keeps the MemoryStream, not the file.
                    var copy = new MemoryStream((Int32)fileStream.Length);
                    fileStream.CopyTo(copy);
                    copy.Seek(0, SeekOrigin.Begin);
                    _clipData.SetData(forType == RtfMimeType ? DataFormats.Rtf : forType, copy);
                }
            }
            catch (Exception exc)
            {
                Log.WriteRelease("Clipboard", "updateItemWithFile for type {0} failed. Error {1}", forType, exc.Message);
            }

            // For RTF an HTML version is also built from the same file, even when the RTF copy
            // above failed.
            if(forType == RtfMimeType)
            {
                UpdateHtmlWithRtfFile(file);
            }
        }

        public override void updateItemWithStream(string forType, InputStream stream)
        {
            updateItemWithImageStream(forType, stream, false);
        }

        /// <summary>
        /// Only PNG, JPEG, BMP, GIF and TIFF are handled; any other type is ignored without a log
        /// entry. The bytes are decoded into a Bitmap so the helper can store them in clipboard
        /// image formats.
        /// </summary>
        public override void updateItemWithImageStream(string forType, InputStream stream, bool forTextPreview)
        {
            if (forType == PngMimeType ||
                forType == JpegMimeType ||
                forType == BmpMimeType ||
                forType == GifMimeType ||
                forType == TiffMimeType)
            {
                try
                {
                    var memStream = new MemoryStream();
                    byte[] tmpBuffer = new byte[1024];

                    // Reads in 1 KB chunks for as long as the stream reports available bytes; for
                    // example, a 2500-byte stream takes three reads of 1024, 1024 and 452 bytes.
                    while (stream.available() > 0)
                    {
                        int readOne = stream.read(tmpBuffer, 0, 1024);
                        memStream.Write(tmpBuffer, 0, readOne);
                    }

                    memStream.Seek(0, SeekOrigin.Begin);

                    System.Drawing.Bitmap img = new System.Drawing.Bitmap(memStream);
                    // For a text preview the bitmap is stored as a metafile; otherwise it is
                    // stored as image data.
                    if (forTextPreview)
                    {
                        var metafile = MiraLor.ClipboardImage.CreateMetaFileFromBimap(img);
                        MiraLor.ClipboardImage.SetMetafileData(_clipData, metafile);
                    }
                    else
                    {
                        MiraLor.ClipboardImage.SetImageData(_clipData, img);
                    }
                }
                catch (Exception exc)
                {
                    Log.WriteRelease("Clipboard", "updateItemWithStream for type {0} failed. Error {1}", forType, exc.Message);
                }
            }
        }

        /// <summary>
        /// Stored as UTF-8 bytes, so getStringForType and GetItemAsString can read it back.
        /// </summary>
        public override void updateItemWithString(string forType, string arg1)
        {
            setItemAsString(_clipData, forType, arg1);
        }

        public override void updateItemWithText(CharSequence text)
        {
            //Older example code showed "unicode text" type for text, which resulted in a clipboard
            //item that cannot be pasted in richedit controls - RICHEDIT50W is one example. Setting text instead.
            _clipData.SetText(text.toString());
        }

        /// <summary>
        /// Runs on the dispatcher. With copy set to true the data is meant to stay on the clipboard
        /// after this process exits. Clearing _clipData means a new startNewClipboardItem is needed
        /// before the next update.
        /// </summary>
        public override void finishItem()
        {
            ExecuteClipboardRequest(() =>
            {
                ClipboardWord.SetDataObject(_clipData, true);
                _clipData = null;
            });
        }

        public override bool wantItemForType(string mimeType)
        {
            //be careful if adding a new type - it must be availablein SupportForType in WindowsViewController
            //and supported by Utils.Text2CF... method
            //NEVER EVER add Unicode or Utf16Le clipboard types - pasting will get much slower because WindowsRichEdit
            //also want these types instead of text when preferring more than one type simultaneously
            return ((mimeType == DocxMimeType) ||
                    (mimeType == RtfMimeType) ||
                    (mimeType == PlainTextMimeType) ||
                    (mimeType == PngMimeType) ||
                    (mimeType == JpegMimeType) ||
                    (mimeType == BmpMimeType) ||
                    (mimeType == GifMimeType) ||
                    (mimeType == TiffMimeType));
        }

        /// <summary>
        /// Called before the item is filled; UpdateHtmlWithRtfFile reads this flag when the RTF
        /// arrives.
        /// </summary>
        protected override void itemWillContainGraphics(bool containsGraphics)
        {
            _containsGraphics = containsGraphics;
        }

        protected override void itemWillContainLists(bool willContainLists)
        {
            _containsLists = willContainLists;
        }

        #region Private methods

        /// <summary>
        /// Path.GetTempFileName creates an empty file and returns its path, so the dump methods
        /// overwrite an existing file.
        /// </summary>
        private string CreateUniqueTempFile()
        {
            return Path.GetTempFileName();
        }

        /// <summary>
        /// StreamWriter with a path writes UTF-8 by default, and false overwrites the empty temp
        /// file.
        /// </summary>
        private string DumpTextToFile(string text)
        {
            string tempPath = CreateUniqueTempFile();

            using (StreamWriter sw = new StreamWriter(tempPath, false))
            {
                sw.Write(text);
            }

            return tempPath;
        }

        /// <summary>
        /// The stream is rewound first, so data already read elsewhere is still copied in full;
        /// this needs a seekable stream.
        /// </summary>
        private string DumpStreamToFile(System.IO.Stream stream)
        {
            string tempPath = CreateUniqueTempFile();

            using (FileStream sw = System.IO.File.Open(tempPath, FileMode.Create))
            {
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(sw);
            }

            return tempPath;
        }

        /// <summary>
        /// Converts the RTF file to HTML and adds it to the current item as clipboard HTML. It is
        /// skipped when graphics or lists are flagged, and any error leaves the item with RTF only.
        /// </summary>
        private void UpdateHtmlWithRtfFile(File rtfFile)
        {
            if (_containsGraphics || _containsLists)//this code unencumbers real RTF clipboard
                return;

            // The conversion runs on a new STA thread; Join makes the call synchronous, so the
            // HTML is in _clipData before this method returns.
            Thread th = new Thread(new ThreadStart(() => {
                try
                {
                    string text = System.IO.File.ReadAllText(rtfFile.getPath());

                    string html = MarkupConverter.RtfToHtmlConverter.ConvertRtfToHtml(text);

                    // The offsets count bytes. The head, tail and header are ASCII, so their
                    // character lengths equal their byte lengths, but the HTML body is counted in
                    // UTF-8 bytes.
                    int htmlTextLen = Encoding.UTF8.GetByteCount(html);

                    if (!string.IsNullOrWhiteSpace(html))
                    {
                        string head = "<!DOCTYPE><html><head></head><body>\r\n<!--StartFragment-->\r\n";
                        string tail = "<!--EndFragment-->\r\n</body></html>";

                        //needed to add the extra spaces at end of the first string, because otherwise
                        //word will consider as valid having the \r\n missing at the first string end
                        string bodyDescription = "Version:0.9\r\nStartHTML:{0}\r\nEndHTML:{1}\r\nStartFragment:{2}\r\nEndFragment:{3}           \r\n";

                        // The offsets are computed as if the header kept the template's length:
                        // StartHTML equals that length, and the fragment lies between the end of
                        // the head and the start of the tail.
                        string fullBodyDescription = string.Format(
                            bodyDescription,
                            bodyDescription.Length,
                            bodyDescription.Length + head.Length + htmlTextLen + tail.Length,
                            bodyDescription.Length + head.Length,
                            bodyDescription.Length + head.Length + htmlTextLen);
                        
                        //filling in the needed space with pad characters, when modifying the numbers in the formated string
                        //to not modify the string size, because the receiving application can be very picky regarding this Clipboard header
                        if (fullBodyDescription.Length > bodyDescription.Length)
                        {
                            // When the numbers are longer than the three-character placeholders,
                            // the surplus is removed just before the final line break, from the
                            // run of spaces there.
                            int badLen = fullBodyDescription.Length - bodyDescription.Length;
                            fullBodyDescription = fullBodyDescription.Remove(fullBodyDescription.Length - badLen - 2, badLen);
                        }
                        else if (fullBodyDescription.Length < bodyDescription.Length)
                        {
                            int badLen = bodyDescription.Length - fullBodyDescription.Length;
                            // When they are shorter, spaces are inserted before the final line
                            // break. For example, values of 2, 3, 3 and 3 digits use 11 characters
                            // in place of 12, so one space is added and the header length, and so
                            // StartHTML, stays correct.
                            fullBodyDescription = fullBodyDescription.Insert(fullBodyDescription.Length - 2, "".PadLeft(badLen));
                        }

                        string fullHtml = fullBodyDescription + head + html + tail;

                        // Stored as HTML text on the item being built; it is published with the
                        // RTF when finishItem runs.
                        _clipData.SetText(fullHtml, TextDataFormat.Html);
                    }
                }
                catch
                {
                }
            }));

            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            th.Join();
        }

        /// <summary>
        /// Writes every format name on the clipboard to the console.
        /// </summary>
        private void DumpClipboardFormats()
        {
            ExecuteClipboardRequest(() =>
            {
                Console.WriteLine("Clipboard formats:");
                foreach (string format in ClipboardWord.GetDataObject().GetFormats())
                    Console.WriteLine(format);
            });
        }

        /// <summary>
        /// Overload for requests with no result; it wraps the action into one that returns 0.
        /// </summary>
        static void ExecuteClipboardRequest(Action request, [System.Runtime.CompilerServices.CallerMemberName] string logInfo = null)
        {
            ExecuteClipboardRequest(() => { request(); return 0; }, logInfo);
        }

        /// <summary>
        /// Runs the request synchronously on the UI dispatcher. Since num_attempts is 1, the loop
        /// makes a single attempt. A failure is logged with logInfo, which is the caller's member
        /// name unless one is passed, and the default value of T is returned.
        /// </summary>
        static T ExecuteClipboardRequest<T>(Func<T> request, [System.Runtime.CompilerServices.CallerMemberName] string logInfo = null)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                for (int i = 0, num_attempts = 1; i < num_attempts; i++)
                {
                    try
                    {
                        T result = request();
                        return result;
                    }
                    catch (Exception ex)
                    {
                        // The error is reported only after the last attempt; when debug commands
                        // are enabled it is also shown in a window.
                        if (i + 1 == num_attempts)
                        {
                            Log.WriteRelease("Clipboard", "Execute clipboard request failed on step {0}. Error {1}", logInfo, ex.Message);
                            if (MiraLor.AppConfiguration.ShowDebugCommands)
                                MiraLor.MSWindow.ShowErrorForException(Application.Current.MainWindow, ex, "DocumentClipboardError", null);
                        }

                        continue;
                    }
                }

                return default;
            });
        }

        /// <summary>
        /// Decodes the stream scaled to the given pixel width, encodes the result as BMP in memory,
        /// and loads that as a System.Drawing image.
        /// </summary>
        private Image loadImageFromStreamWithWidth(System.IO.MemoryStream ms, int width)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.DecodePixelWidth = width;
            image.StreamSource = ms;
            image.EndInit();

            var frame = BitmapFrame.Create(image);
            var encoder = new BmpBitmapEncoder();

            encoder.Frames.Add(frame);

            MemoryStream resultStream = new MemoryStream();

            encoder.Save(resultStream);
            resultStream.Flush();
            Image img = Image.FromStream(resultStream);
            return img;
        }

        /// <summary>
        /// Creates a temp file, lets the action fill it, and returns its path. Any exception is
        /// logged and gives null. If the action writes nothing, the path of an empty file is still
        /// returned.
        /// </summary>
        private string CreateTempFile(Action<FileStream> fillFileAction)
        {
            try
            {
                string tmpFile = Path.GetTempFileName();

                using (FileStream fileStream = System.IO.File.Open(tmpFile, FileMode.Create))
                {
                    fillFileAction(fileStream);
                }

                return tmpFile;
            }

            catch (Exception ex)
            {
                Log.WriteRelease("Could not save clipboard image to temp file: {0}", ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Copies the raw stream stored under the type's Windows format name; only PNG, JPEG and
        /// GIF entries call this.
        /// </summary>
        private string GetPictureFromClipboardStream(string mimeType)
        {
            return CreateTempFile(fileStream =>
            {
                (ClipboardWord.GetData(MimeTypeToClipboardKey[mimeType]) as Stream).CopyTo(fileStream);
            });
        }

        /// <summary>
        /// Handles the BMP entry by reading the clipboard image and converting it to Rgb24, which
        /// drops any alpha channel. It is then written as PNG, so the file holds PNG bytes.
        /// </summary>
        private string GetPictureFromBitmap()
        {
            return CreateTempFile(fileStream =>
            {
                var source = new FormatConvertedBitmap();
                source.BeginInit();
                source.Source = ClipboardWord.GetImage();
                source.DestinationFormat = System.Windows.Media.PixelFormats.Rgb24;
                source.EndInit();

                var frame = BitmapFrame.Create(source);
                new PngBitmapEncoder()
                {
                    Frames = { frame }
                }.Save(fileStream);
            });
        }

        /// <summary>
        /// Renders the clipboard metafile and saves it in PNG format.
        /// </summary>
        private string GetPictureAsPngFromEmfClipboard()
        {
            return SaveEmfToFile((fileStream, metaFile) =>
            {
                metaFile.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
            });
        }

        /// <summary>
        /// Writes the metafile's own bytes, giving a real EMF file.
        /// </summary>
        private string GetPictureAsEmfFromClipboard()
        {
            return SaveEmfToFile((fileStream, metafile) =>
            {
                WriteEmfToFile(fileStream, metafile);
            });
        }

        /// <summary>
        /// Gets the metafile handle and copies its bytes with the two-call size-then-fill pattern.
        /// Nothing is written if the second call returns 0.
        /// </summary>
        private void WriteEmfToFile(FileStream fileStream, System.Drawing.Imaging.Metafile metaFile)
        {
            var hEmf = metaFile.GetHenhmetafile().ToInt32();
            // Get the buffer size
            var size = GetEnhMetaFileBits(hEmf, 0, null);
            var buffer = new byte[size];
            // Fill the buffer
            if (GetEnhMetaFileBits(hEmf, size, buffer) > 0)
            {
                using (var binaryWriter = new BinaryWriter(fileStream))
                {
                    binaryWriter.Write(buffer, 0, size);
                }
            }
        }

        /// <summary>
        /// Reads the EMF through Win32 rather than WPF. The clipboard is opened without an owner
        /// window and closed in the finally block, so the writer runs while the clipboard is open.
        /// </summary>
        private string SaveEmfToFile(Action<FileStream, System.Drawing.Imaging.Metafile> writeToFileFunction)
        {
            return CreateTempFile(fileStream =>
            {
                if (OpenClipboard(IntPtr.Zero))
                {
                    try
                    {
                        if (IsClipboardFormatAvailable(CF_ENHMETAFILE))
                        {
                            IntPtr hClipboard = GetClipboardData(CF_ENHMETAFILE);
                            if (!hClipboard.Equals(IntPtr.Zero))
                            {
                                // deleteEmf is false because the handle returned by
                                // GetClipboardData belongs to the clipboard, so the Metafile must
                                // not delete it.
                                writeToFileFunction(fileStream, new System.Drawing.Imaging.Metafile(hClipboard, false));
                            }
                        }
                    }
                    finally
                    {
                        // CloseClipboard is reached only when OpenClipboard succeeded, and runs even
                        // if no EMF was present. It also runs when the writer throws.
                        CloseClipboard();
                    }
                }
            });
        }

        /// <summary>
        /// Tries the readers in table order and stops at the first non-null path, so a clipboard
        /// holding both PNG and EMF gives the PNG file. It does not go through the dispatcher
        /// itself.
        /// </summary>
        public string GetPictureFromClipboardByPriority(string convertToType)
        {
            string filePath = null;
            foreach (var getPicturePathAction in GetPicturePathActions)
            {
                string mimeType = getPicturePathAction.MimeType;
                if (ContainsMimeTypeInClipboard(mimeType))
                {
                    // The requested type is passed so that the EMF reader can choose between raw
                    // EMF and a PNG rendering.
                    filePath = getPicturePathAction.GetPicturePathFunction(convertToType);
                    if (filePath != null)
                    {
                        break;
                    }
                }
            }
            return filePath;
        }

        /// <summary>
        /// Unlike the priority search, this uses only the entry whose type matches exactly and runs
        /// on the dispatcher. Passing the type as the target means an EMF request returns raw EMF.
        /// </summary>
        public string GetPictureFromClipboardByMimeType(string mimeType)
        {
            string filePath = ExecuteClipboardRequest(() =>
            {
                foreach (var getPicturePathAction in GetPicturePathActions)
                {
                    if (getPicturePathAction.MimeType == mimeType &&
                        ContainsMimeTypeInClipboard(mimeType))
                    {
                        return getPicturePathAction.GetPicturePathFunction(mimeType);
                    }
                }
                return null;
            }, "GetPictureFromClipboardByMimeType");
            return filePath;
        }

        /// <summary>
        /// Returns a PNG rendering of the clipboard EMF, not EMF bytes, and does not go through the
        /// dispatcher.
        /// </summary>
        public string GetEmfPictureFromClipboard()
        {
            return GetPictureAsPngFromEmfClipboard();
        }

        /// <summary>
        /// Either name counts: the Windows format name from the table or the type string itself.
        /// Any type missing from the table throws here.
        /// </summary>
        private bool ContainsMimeTypeInClipboard(string mimeType)
        {
            return ClipboardWord.ContainsData(MimeTypeToClipboardKey[mimeType]) || ClipboardWord.ContainsData(mimeType);
        }

        #endregion
    }
}
