// Stands in for the native document engine: the PDF and XPS files of an export or a print, which
// hold the text of the pages (no layout, no pictures) and the watermark.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;

namespace quarefen.wordbe
{
    public partial class WBEPageExporter
    {
        private const int LineLength = 90;

        /// <summary>
        /// Writes the pages asked for (zero-based ranges; all pages without ranges) as a PDF or XPS
        /// file on a worker; the listener hears the end. Other types are written as the document's
        /// text.
        /// </summary>
        private void ExportPages(string path, WBEDocumentOperationListener listener, RangesVector ranges)
        {
            if (_type != WBEFileType.Pdf && _type != WBEFileType.Xps)
            {
                _document.exportAsync(path, _type, listener);
                return;
            }

            List<List<string>> pages = PagesOf(ranges);
            Task.Run(() =>
            {
                try
                {
                    listener?.onProgress(0);
                    if (_cancel)
                    {
                        listener?.onCanceled();
                        return;
                    }
                    if (_type == WBEFileType.Pdf)
                    {
                        WritePdf(path, pages, WatermarkText);
                    }
                    else
                    {
                        WriteXps(path, pages, WatermarkText);
                    }
                    listener?.onProgress(1000);
                    listener?.onSuccess();
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    listener?.onError(exception is UnauthorizedAccessException ? WBEDocumentError.accessDenied : WBEDocumentError.outOfStorage);
                }
            });
        }

        /// <summary>
        /// The lines of each page asked for: the page's paragraphs, broken every LineLength
        /// characters.
        /// </summary>
        private List<List<string>> PagesOf(RangesVector ranges)
        {
            var paragraphs = _document.Model.Main.Paragraphs;
            int[] starts = _document.Model.PageStarts();
            var pages = new List<List<string>>();
            for (int page = 0; page < starts.Length; page++)
            {
                if (ranges != null && ranges.Count > 0 && !ranges.Any(range => page >= range.start && page <= range.end))
                {
                    continue;
                }

                int end = page + 1 < starts.Length ? starts[page + 1] : paragraphs.Count;
                var lines = new List<string>();
                for (int i = starts[page]; i < end; i++)
                {
                    string text = paragraphs[i].Text;
                    do
                    {
                        lines.Add(text.Substring(0, Math.Min(LineLength, text.Length)));
                        text = text.Length > LineLength ? text.Substring(LineLength) : string.Empty;
                    }
                    while (text.Length > 0);
                }
                pages.Add(lines);
            }
            return pages;
        }

        /// <summary>
        /// A PDF of Letter pages in Helvetica, 11 points, the watermark at the foot of each page.
        /// </summary>
        private static void WritePdf(string path, List<List<string>> pages, string watermark)
        {
            Encoding winAnsi = Encoding.GetEncoding(1252);
            var objects = new List<byte[]>();
            var pageIds = new List<int>();
            int fontId = 3;
            objects.Add(null);
            objects.Add(null);
            objects.Add(winAnsi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            foreach (List<string> lines in pages)
            {
                var content = new StringBuilder("BT /F1 11 Tf 14 TL 72 720 Td\n");
                foreach (string line in lines)
                {
                    content.Append('(').Append(PdfText(line)).Append(") Tj T*\n");
                }
                content.Append("ET\n");
                if (!string.IsNullOrEmpty(watermark))
                {
                    content.Append("BT /F1 9 Tf 72 36 Td (").Append(PdfText(watermark)).Append(") Tj ET\n");
                }
                byte[] stream = winAnsi.GetBytes(content.ToString());
                objects.Add(Concat(winAnsi.GetBytes("<< /Length " + stream.Length + " >>\nstream\n"), stream, winAnsi.GetBytes("endstream")));
                int contentId = objects.Count;
                objects.Add(winAnsi.GetBytes($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 {fontId} 0 R >> >> /Contents {contentId} 0 R >>"));
                pageIds.Add(objects.Count);
            }
            objects[0] = winAnsi.GetBytes("<< /Type /Catalog /Pages 2 0 R >>");
            objects[1] = winAnsi.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", pageIds.Select(id => id + " 0 R")) + "] /Count " + pageIds.Count + " >>");

            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var offsets = new List<long>();
                Write(file, winAnsi.GetBytes("%PDF-1.4\n"));
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(file.Position);
                    Write(file, Concat(winAnsi.GetBytes((i + 1) + " 0 obj\n"), objects[i], winAnsi.GetBytes("\nendobj\n")));
                }
                long xref = file.Position;
                var trailer = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                {
                    trailer.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
                }
                trailer.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Write(file, winAnsi.GetBytes(trailer.ToString()));
            }
        }

        private static string PdfText(string text)
        {
            var escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    escaped.Append('\\');
                }
                escaped.Append(c < ' ' ? ' ' : c);
            }
            return escaped.ToString();
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// An XPS document of Letter pages made of WPF text, written on an STA thread as WPF asks.
        /// </summary>
        private static void WriteXps(string path, List<List<string>> pages, string watermark)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var document = new FixedDocument();
                    foreach (List<string> lines in pages)
                    {
                        var page = new FixedPage { Width = 816, Height = 1056 };
                        var text = new TextBlock { Text = string.Join("\n", lines), FontSize = 14.67, Width = 624 };
                        FixedPage.SetLeft(text, 96);
                        FixedPage.SetTop(text, 96);
                        page.Children.Add(text);
                        if (!string.IsNullOrEmpty(watermark))
                        {
                            var mark = new TextBlock { Text = watermark, FontSize = 12 };
                            FixedPage.SetLeft(mark, 96);
                            FixedPage.SetTop(mark, 1000);
                            page.Children.Add(mark);
                        }
                        var content = new PageContent();
                        ((IAddChild)content).AddChild(page);
                        document.Pages.Add(content);
                    }
                    System.IO.File.Delete(path);
                    using (var xps = new XpsDocument(path, FileAccess.Write))
                    {
                        XpsDocument.CreateXpsDocumentWriter(xps).Write(document);
                    }
                }
                catch (Exception exception)
                {
                    error = exception;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw error is IOException || error is UnauthorizedAccessException ? error : new IOException(error.Message, error);
            }
        }
    }
}
