using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using quarefen.wordbe;
using File = quarefen.wordbe.File;
using Path = System.IO.Path;

namespace WordApp.CopyPaste
{
    /// <summary>
    /// The data of a drag and drop, as the document engine reads and writes a clipboard item.
    /// Built empty, it collects what the engine copies (a drag out of the document) into
    /// DataObjectData; built over the DataObject of a drop, it hands its content to the engine
    /// (a drop into the document) and leaves that object to its owner. The formats are named as
    /// on the clipboard (RTF under the Windows RTF format, the others under their type name).
    /// </summary>
    public class WindowsDragDropDataObject : ISystemClipboard
    {
        private static readonly string RtfMimeType = ISystemClipboard.RtfClipboardType;
        private static readonly string PlainTextMimeType = ISystemClipboard.PlainTextClipboardType;
        private static readonly string DocxMimeType = ISystemClipboard.DocxClipboardType;
        private static readonly string HtmlMimeType = ISystemClipboard.HtmlClipboardType;

        private static readonly string[] ImageMimeTypes =
        {
            ISystemClipboard.PngClipboardType,
            ISystemClipboard.JpegClipboardType,
            ISystemClipboard.BmpClipboardType,
            ISystemClipboard.GifClipboardType,
            ISystemClipboard.TiffClipboardType,
        };

        /// <summary>
        /// Temporary files handed to the engine; deleted with the item or on Dispose.
        /// </summary>
        private readonly List<File> _returnedFiles = new List<File>();

        private DataObject _item;

        /// <summary>
        /// An empty item that collects what the engine copies.
        /// </summary>
        public WindowsDragDropDataObject()
        {
        }

        /// <summary>
        /// The item of a drop, read by the engine.
        /// </summary>
        public WindowsDragDropDataObject(DataObject data)
        {
            DataObjectData = data;
        }

        /// <summary>
        /// The data dragged or dropped; null until an item is finished, and after clearItem.
        /// </summary>
        public DataObject DataObjectData { get; private set; }

        private static string FormatOf(string mimeType)
        {
            if (mimeType == RtfMimeType)
            {
                return DataFormats.Rtf;
            }
            if (mimeType == PlainTextMimeType)
            {
                return DataFormats.UnicodeText;
            }
            if (mimeType == HtmlMimeType)
            {
                return DataFormats.Html;
            }
            return mimeType;
        }

        public override bool hasPlainText()
        {
            return DataObjectData?.ContainsText() == true;
        }

        public override AvailableType typeAvailable(string mimeType)
        {
            return DataObjectData != null && DataObjectData.GetDataPresent(FormatOf(mimeType))
                ? AvailableType.AvaialbleOriginal
                : AvailableType.NotAvailable;
        }

        /// <summary>
        /// Writes the data of the type to a temporary file; null when the item has none.
        /// </summary>
        public override File getFileForType(string type)
        {
            object data = DataObjectData?.GetDataPresent(FormatOf(type)) == true ? DataObjectData.GetData(FormatOf(type)) : null;
            string tempPath;
            if (data is Stream stream)
            {
                tempPath = System.IO.Path.GetTempFileName();
                using (FileStream file = System.IO.File.Open(tempPath, FileMode.Create))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.CopyTo(file);
                }
            }
            else if (data is string text)
            {
                tempPath = System.IO.Path.GetTempFileName();
                System.IO.File.WriteAllText(tempPath, text);
            }
            else
            {
                return null;
            }

            var result = new File(tempPath);
            _returnedFiles.Add(result);
            return result;
        }

        public override CharSequence getText()
        {
            return new quarefen.wordbe.String(hasPlainText() ? DataObjectData.GetText() : string.Empty);
        }

        public override string getStringForType(string type)
        {
            object data = DataObjectData?.GetDataPresent(type) == true ? DataObjectData.GetData(type) : null;
            if (data is MemoryStream memoryStream)
            {
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            return data as string ?? string.Empty;
        }

        public override void startNewClipboardItem()
        {
            _item = new DataObject();
        }

        /// <summary>
        /// The file's content is copied into memory, so the engine may delete the file.
        /// </summary>
        public override void updateItemWithFile(string forType, File file)
        {
            _item?.SetData(FormatOf(forType), new MemoryStream(System.IO.File.ReadAllBytes(file.getPath())));
        }

        public override void updateItemWithStream(string forType, InputStream stream)
        {
            updateItemWithImageStream(forType, stream, false);
        }

        /// <summary>
        /// Raster images only; any other type is left out of the item.
        /// </summary>
        public override void updateItemWithImageStream(string forType, InputStream stream, bool forTextPreview)
        {
            if (_item == null || Array.IndexOf(ImageMimeTypes, forType) < 0)
            {
                return;
            }

            var memoryStream = new MemoryStream();
            byte[] buffer = new byte[1024];
            while (stream.available() > 0)
            {
                int read = stream.read(buffer, 0, buffer.Length);
                memoryStream.Write(buffer, 0, read);
            }
            memoryStream.Seek(0, SeekOrigin.Begin);
            MiraLor.ClipboardImage.SetImageData(_item, new System.Drawing.Bitmap(memoryStream));
        }

        public override void updateItemWithString(string forType, string arg1)
        {
            _item?.SetData(forType, new MemoryStream(Encoding.UTF8.GetBytes(arg1 ?? string.Empty)));
        }

        public override void updateItemWithText(CharSequence text)
        {
            _item?.SetText(text.toString());
        }

        public override void finishItem()
        {
            DataObjectData = _item;
            _item = null;
        }

        public override bool wantItemForType(string mimeType)
        {
            return mimeType == DocxMimeType
                || mimeType == RtfMimeType
                || mimeType == PlainTextMimeType
                || Array.IndexOf(ImageMimeTypes, mimeType) >= 0;
        }

        /// <summary>
        /// Lets the dragged data go and deletes the files handed out for it.
        /// </summary>
        public void clearItem()
        {
            DataObjectData = null;
            _item = null;
            DeleteReturnedFiles();
        }

        private void DeleteReturnedFiles()
        {
            foreach (File file in _returnedFiles)
            {
                file.deleteFile();
            }
            _returnedFiles.Clear();
        }

        public override void Dispose()
        {
            DeleteReturnedFiles();
            base.Dispose();
        }
    }
}
