/*
 * Builds an HTML fragment from RTF in two stages: the RTF is loaded into a WPF FlowDocument
 * through a TextRange, then the document's block tree is walked. WriteBlock handles paragraphs,
 * lists, tables and sections, recursing into nested content and passing paragraph text to
 * WriteInlines, which writes runs, line breaks and spans. Each inline's CSS comes from
 * InlineStyle, which writes only formatting that differs from the inline's parent. Paragraphs
 * themselves get only an alignment style, so fonts set on a paragraph are not written. No state is
 * kept between calls.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace MarkupConverter
{
    /// <summary>
    /// Turns RTF into an HTML fragment (no html or body element): paragraphs, headings-sized text,
    /// bold, italic, underline and strike, fonts, sizes and colours, lists and tables. The RTF is read
    /// through a WPF flow document, so the call must run on an STA thread.
    /// </summary>
    public static class RtfToHtmlConverter
    {
        /// <summary>
        /// Null or empty input returns an empty string before any WPF object is created; otherwise
        /// a single StringBuilder collects the output of WriteBlock and WriteInlines in document
        /// order.
        /// </summary>
        public static string ConvertRtfToHtml(string rtfText)
        {
            if (string.IsNullOrEmpty(rtfText))
            {
                return string.Empty;
            }

            var document = new FlowDocument();
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(rtfText)))
            {
                range.Load(stream, DataFormats.Rtf);
            }

            var html = new StringBuilder();
            // Only top-level blocks are visited here; blocks inside lists, tables and sections are
            // reached through recursion in WriteBlock.
            foreach (Block block in document.Blocks)
            {
                WriteBlock(block, html);
            }

            return html.ToString();
        }

        private static void WriteBlock(Block block, StringBuilder html)
        {
            // A block type with no case, such as a BlockUIContainer, falls through the switch and
            // writes nothing.
            switch (block)
            {
                case Paragraph paragraph:
                    html.Append("<p").Append(BlockStyle(paragraph)).Append('>');
                    WriteInlines(paragraph.Inlines, html);
                    html.Append("</p>\r\n");
                    break;
                case List list:
                    // Decimal, Latin and Roman markers give an ordered list; every other marker
                    // style, including None, gives a bulleted one.
                    string tag = list.MarkerStyle == TextMarkerStyle.Decimal
                        || list.MarkerStyle == TextMarkerStyle.LowerLatin || list.MarkerStyle == TextMarkerStyle.UpperLatin
                        || list.MarkerStyle == TextMarkerStyle.LowerRoman || list.MarkerStyle == TextMarkerStyle.UpperRoman
                        ? "ol" : "ul";
                    html.Append('<').Append(tag).Append(">\r\n");
                    foreach (ListItem item in list.ListItems)
                    {
                        html.Append("<li>");
                        // A paragraph directly in an item has its inlines written straight into
                        // the li, with no p element; any other block, such as a nested list, goes
                        // through WriteBlock inside the same li.
                        foreach (Block child in item.Blocks)
                        {
                            if (child is Paragraph itemParagraph)
                            {
                                WriteInlines(itemParagraph.Inlines, html);
                            }
                            else
                            {
                                WriteBlock(child, html);
                            }
                        }

                        html.Append("</li>\r\n");
                    }

                    html.Append("</").Append(tag).Append(">\r\n");
                    break;
                case Table table:
                    html.Append("<table border=\"1\" style=\"border-collapse:collapse\">\r\n");
                    // Rows of every row group are written in sequence into one table, with no
                    // thead or tbody and no span attributes on cells.
                    foreach (TableRow row in table.RowGroups.SelectMany(group => group.Rows))
                    {
                        html.Append("<tr>");
                        foreach (TableCell cell in row.Cells)
                        {
                            html.Append("<td>");
                            // Unlike list items, cell content goes through WriteBlock, so a
                            // paragraph in a cell keeps its p element and alignment.
                            foreach (Block child in cell.Blocks)
                            {
                                WriteBlock(child, html);
                            }

                            html.Append("</td>");
                        }

                        html.Append("</tr>\r\n");
                    }

                    html.Append("</table>\r\n");
                    break;
                case Section section:
                    // A section writes no element of its own; its blocks appear at the section's
                    // level.
                    foreach (Block child in section.Blocks)
                    {
                        WriteBlock(child, html);
                    }

                    break;
            }
        }

        private static void WriteInlines(InlineCollection inlines, StringBuilder html)
        {
            foreach (Inline inline in inlines)
            {
                // Inlines with no case, such as an InlineUIContainer, write nothing; Bold, Italic,
                // Underline and Hyperlink derive from Span, so they take the Span case.
                switch (inline)
                {
                    case Run run:
                        string style = InlineStyle(run);
                        // A run with no formatting of its own is written as bare encoded text.
                        if (style.Length > 0)
                        {
                            html.Append("<span style=\"").Append(style).Append("\">");
                        }

                        html.Append(WebUtility.HtmlEncode(run.Text));
                        if (style.Length > 0)
                        {
                            html.Append("</span>");
                        }

                        break;
                    case LineBreak _:
                        html.Append("<br/>");
                        break;
                    case Span span:
                        string spanStyle = InlineStyle(span);
                        // A Span always gets a span element, even with an empty style; its
                        // children are then compared against this span's formatting.
                        html.Append("<span").Append(spanStyle.Length > 0 ? " style=\"" + spanStyle + "\"" : string.Empty).Append('>');
                        WriteInlines(span.Inlines, html);
                        html.Append("</span>");
                        break;
                }
            }
        }

        private static string BlockStyle(Block block)
        {
            // Each result starts with a space so it can follow "<p" directly; left alignment, the
            // default, writes nothing.
            switch (block.TextAlignment)
            {
                case TextAlignment.Center:
                    return " style=\"text-align:center\"";
                case TextAlignment.Right:
                    return " style=\"text-align:right\"";
                case TextAlignment.Justify:
                    return " style=\"text-align:justify\"";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The CSS of the formatting an inline has on top of its parent.
        /// </summary>
        private static string InlineStyle(Inline inline)
        {
            var css = new StringBuilder();
            DependencyObject parent = inline.Parent;
            // Only a weight that differs from the parent and is 600 (SemiBold) or heavier writes
            // bold; a weight lighter than the parent's writes nothing.
            if (!Equals(inline.FontWeight, GetValue(parent, TextElement.FontWeightProperty)) && inline.FontWeight.ToOpenTypeWeight() >= 600)
            {
                css.Append("font-weight:bold;");
            }

            // Italic and Oblique both become italic.
            if (!Equals(inline.FontStyle, GetValue(parent, TextElement.FontStyleProperty)) && inline.FontStyle != FontStyles.Normal)
            {
                css.Append("font-style:italic;");
            }

            // Decorations are not compared with the parent; underline and strike together give
            // "text-decoration:underline line-through;".
            if (inline.TextDecorations != null && inline.TextDecorations.Count > 0)
            {
                bool underline = inline.TextDecorations.Any(decoration => decoration.Location == TextDecorationLocation.Underline);
                bool strike = inline.TextDecorations.Any(decoration => decoration.Location == TextDecorationLocation.Strikethrough);
                css.Append("text-decoration:").Append(underline ? "underline" : string.Empty).Append(underline && strike ? " " : string.Empty)
                    .Append(strike ? "line-through" : string.Empty).Append(';');
            }

            if (!Equals(inline.FontFamily, GetValue(parent, TextElement.FontFamilyProperty)) && inline.FontFamily != null)
            {
                css.Append("font-family:'").Append(inline.FontFamily.Source).Append("';");
            }

            // Example: a run at 16 inside a paragraph at 13.333 writes 16 × 72 / 96 = "12pt"; the
            // "0.#" format turns 13.333 itself into "10".
            if (!Equals(inline.FontSize, GetValue(parent, TextElement.FontSizeProperty)))
            {
                // WPF sizes are device-independent pixels, 96 to the inch; CSS points are 72 to it.
                css.Append("font-size:").Append((inline.FontSize * 72.0 / 96.0).ToString("0.#", CultureInfo.InvariantCulture)).Append("pt;");
            }

            // Colours are compared as full ARGB values, but only red, green and blue are written,
            // so 255, 128, 0 gives "color:#FF8000;". A parent brush that is not solid counts as a
            // different colour.
            if (inline.Foreground is SolidColorBrush brush && !Equals(brush.Color, (GetValue(parent, TextElement.ForegroundProperty) as SolidColorBrush)?.Color))
            {
                css.AppendFormat(CultureInfo.InvariantCulture, "color:#{0:X2}{1:X2}{2:X2};", brush.Color.R, brush.Color.G, brush.Color.B);
            }

            // Backgrounds are not compared with the parent, so every inline with a solid
            // background writes it again, including runs inside an already shaded span.
            if (inline.Background is SolidColorBrush background)
            {
                css.AppendFormat(CultureInfo.InvariantCulture, "background-color:#{0:X2}{1:X2}{2:X2};", background.Color.R, background.Color.G, background.Color.B);
            }

            return css.ToString();
        }

        /// <summary>
        /// Returns null for an inline with no parent; Equals with null is then false, so every
        /// parent comparison in InlineStyle counts as a change.
        /// </summary>
        private static object GetValue(DependencyObject element, DependencyProperty property)
        {
            return element?.GetValue(property);
        }
    }
}
