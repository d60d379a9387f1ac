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
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class WBEPageExporter
    {
        /// <summary>
        /// The width (twips) of a character of 11-point Helvetica, about: 90 to a line of 6.5 inches.
        /// </summary>
        private const int CharWidth = 104;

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

            List<PageText> pages = PagesOf(ranges);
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
                        WritePdf(path, pages, WatermarkText, _document.Model.Props.Get<WatermarkData>("watermark"));
                    }
                    else
                    {
                        WriteXps(path, pages, WatermarkText, _document.Model.Props.Get<WatermarkData>("watermark"));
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
        /// A page to write: its section's page size and margins (twips) and its lines.
        /// </summary>
        private sealed class PageText
        {
            public float Width, Height, Left, Top, Right, Bottom;
            public List<string> Lines = new List<string>();

            /// <summary>
            /// Points from line to line: 14, less where the lines would not fit the text height.
            /// </summary>
            public float Leading => Math.Min(14, (Height - Top - Bottom) / 20 / Math.Max(1, Lines.Count));
        }

        /// <summary>
        /// Each page asked for: the size and margins of its section, and the page's paragraphs,
        /// broken where they reach the right margin (break and page number marks as spaces).
        /// </summary>
        private List<PageText> PagesOf(RangesVector ranges)
        {
            var paragraphs = _document.Model.Main.Paragraphs;
            int[] starts = _document.Model.PageStarts();
            var pages = new List<PageText>();
            for (int page = 0; page < starts.Length; page++)
            {
                if (ranges != null && ranges.Count > 0 && !ranges.Any(range => page >= range.start && page <= range.end))
                {
                    continue;
                }

                int end = page + 1 < starts.Length ? starts[page + 1] : paragraphs.Count;
                PropertyStore section = _document.Model.Sections[_document.Model.SectionIndexOf(starts[page])].Props;
                Func<string, float> twips = name => Convert.ToSingle(section.Get<object>(name, 0f));
                var pageText = new PageText { Width = twips("pageWidth"), Height = twips("pageHeight"), Left = twips("leftMargin"), Top = twips("topMargin"), Right = twips("rightMargin"), Bottom = twips("bottomMargin") };
                int lineLength = Math.Max(1, (int)(pageText.Width - pageText.Left - pageText.Right) / CharWidth);
                for (int i = starts[page]; i < end; i++)
                {
                    string text = new string(paragraphs[i].Text.Select(c => c >= EditorView.PageBreakChar && c <= EditorView.PageNumberChar ? ' ' : c).ToArray());
                    do
                    {
                        pageText.Lines.Add(text.Substring(0, Math.Min(lineLength, text.Length)));
                        text = text.Length > lineLength ? text.Substring(lineLength) : string.Empty;
                    }
                    while (text.Length > 0);
                }
                pages.Add(pageText);
            }
            return pages;
        }

        /// <summary>
        /// A PDF of the pages' sizes in Helvetica, 11 points (smaller where the lines of a page do
        /// not fit its text height), from the top and left margins, the watermark in the bottom
        /// margin of each page, an inserted watermark in its middle.
        /// </summary>
        private static void WritePdf(string path, List<PageText> pages, string watermark, WatermarkData inserted)
        {
            Encoding winAnsi = Encoding.GetEncoding(1252);
            var objects = new List<byte[]>();
            var pageIds = new List<int>();
            int fontId = 3;
            objects.Add(null);
            objects.Add(null);
            objects.Add(winAnsi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            foreach (PageText page in pages)
            {
                var content = new StringBuilder(FormattableString.Invariant($"BT /F1 {page.Leading * 11 / 14} Tf {page.Leading} TL {page.Left / 20} {(page.Height - page.Top) / 20} Td\n"));
                foreach (string line in page.Lines)
                {
                    content.Append('(').Append(PdfText(line)).Append(") Tj T*\n");
                }
                content.Append("ET\n");
                if (!string.IsNullOrEmpty(watermark))
                {
                    content.Append(FormattableString.Invariant($"BT /F1 9 Tf {page.Left / 20} {page.Bottom / 40} Td (")).Append(PdfText(watermark)).Append(") Tj ET\n");
                }
                if (inserted != null)
                {
                    content.Append(FormattableString.Invariant($"BT /F1 36 Tf {page.Left / 20} {page.Height / 40} Td (")).Append(PdfText(inserted._text)).Append(") Tj ET\n");
                }
                byte[] stream = winAnsi.GetBytes(content.ToString());
                objects.Add(Concat(winAnsi.GetBytes("<< /Length " + stream.Length + " >>\nstream\n"), stream, winAnsi.GetBytes("endstream")));
                int contentId = objects.Count;
                objects.Add(winAnsi.GetBytes(FormattableString.Invariant($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {page.Width / 20} {page.Height / 20}] /Resources << /Font << /F1 {fontId} 0 R >> >> /Contents {contentId} 0 R >>")));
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
        /// An XPS document of the pages' sizes made of WPF text (a twip is 1/15 of a WPF pixel),
        /// written on an STA thread as WPF asks.
        /// </summary>
        private static void WriteXps(string path, List<PageText> pages, string watermark, WatermarkData inserted)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var document = new FixedDocument();
                    foreach (PageText pageText in pages)
                    {
                        var page = new FixedPage { Width = pageText.Width / 15, Height = pageText.Height / 15 };
                        var text = new TextBlock { Text = string.Join("\n", pageText.Lines), FontSize = pageText.Leading * 4 / 3 * 11 / 14, LineHeight = pageText.Leading * 4 / 3, LineStackingStrategy = LineStackingStrategy.BlockLineHeight, Width = Math.Max(0, pageText.Width - pageText.Left - pageText.Right) / 15 };
                        FixedPage.SetLeft(text, pageText.Left / 15);
                        FixedPage.SetTop(text, pageText.Top / 15);
                        page.Children.Add(text);
                        if (!string.IsNullOrEmpty(watermark))
                        {
                            var mark = new TextBlock { Text = watermark, FontSize = 12 };
                            FixedPage.SetLeft(mark, pageText.Left / 15);
                            FixedPage.SetTop(mark, (pageText.Height - pageText.Bottom / 2) / 15 - 16);
                            page.Children.Add(mark);
                        }
                        if (inserted != null)
                        {
                            var insertedMark = new TextBlock { Text = inserted._text, FontSize = 48 };
                            FixedPage.SetLeft(insertedMark, pageText.Left / 15);
                            FixedPage.SetTop(insertedMark, pageText.Height / 30);
                            page.Children.Add(insertedMark);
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
