/*
 * Converts HTML text to RTF by walking its tokens once and building a WPF flow document, which is
 * then saved as RTF. ExtractFragment first trims clipboard headers. TryBuildDocument keeps a stack
 * of open elements, each paired with the TextStyle that was in effect before it opened, so a
 * closing tag restores the outer formatting. Block elements end the current paragraph, and the
 * next text starts a new one. Each element gets a fresh TextStyle copy from TextStyle.Apply, so
 * styles already on the stack never change. If a cancellation or a timeout stops the walk, the
 * document is rebuilt as one plain paragraph of the tag-stripped text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace MarkupConverter
{
    /// <summary>
    /// Turns HTML (a page, a fragment, or the clipboard's HTML format with its header) into RTF:
    /// paragraphs, headings, line breaks, list items, table cells, bold, italic, underline, strike,
    /// superscript and subscript, fonts, sizes and colours. Broken markup is read tolerantly; when
    /// reading it takes longer than <see cref="RepairTimeout"/>, <see cref="HtmlRepairTimeout"/> is raised
    /// and the text is converted without its formatting. The RTF is written through a WPF flow document,
    /// so the call must run on an STA thread.
    /// </summary>
    public class HtmlToRtfConverter
    {
        /// <summary>
        /// The tokens are, in order of preference: a comment, which may span lines because of
        /// Singleline; a tag, whose groups are the optional slash, the name, and the rest up to
        /// '&gt;'; a run of text; or a lone '&lt;' that does not start a tag, such as the one in "a
        /// &lt; b".
        /// </summary>
        private static readonly Regex TokenRegex = new Regex(@"<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|[^<]+|<", RegexOptions.Singleline | RegexOptions.Compiled);
        /// <summary>
        /// Matches name=value pairs whose value is double-quoted, single-quoted or bare. Attributes
        /// without a value are not matched.
        /// </summary>
        private static readonly Regex AttributeRegex = new Regex(@"([a-zA-Z\-:]+)\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.Compiled);
        /// <summary>
        /// An opening or closing tag of any of these ends the current paragraph. td and th are not
        /// listed, so the cells of one row share a paragraph and are separated by tabs.
        /// </summary>
        private static readonly HashSet<string> BlockTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "blockquote", "pre", "ul", "ol", "table", "dt", "dd",
        };
        /// <summary>
        /// Text inside these elements is dropped, along with every tag nested in them.
        /// </summary>
        private static readonly HashSet<string> SkippedTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "script", "style", "head", "title" };

        /// <summary>
        /// Raised when reading the markup took longer than <see cref="RepairTimeout"/>.
        /// </summary>
        public event EventHandler HtmlRepairTimeout;

        /// <summary>
        /// How long reading the markup may take before the formatting is given up.
        /// </summary>
        public TimeSpan RepairTimeout { get; set; } = TimeSpan.FromSeconds(3);

        public string ConvertHtmlToRtf(string htmlText, CancellationToken cancellationToken)
        {
            // Empty input gives an empty string, and HtmlRepairTimeout is not raised.
            if (string.IsNullOrEmpty(htmlText))
            {
                return string.Empty;
            }

            string html = ExtractFragment(htmlText);
            var document = new FlowDocument();
            var stopwatch = Stopwatch.StartNew();
            // The stopwatch is started before the walk, so RepairTimeout is measured over the
            // token loop alone.
            if (!TryBuildDocument(html, document, stopwatch, cancellationToken))
            {
                // A cancelled call throws here, so HtmlRepairTimeout is raised only when the walk
                // actually ran out of time.
                cancellationToken.ThrowIfCancellationRequested();
                HtmlRepairTimeout?.Invoke(this, EventArgs.Empty);
                // Every tag becomes a space before entities are decoded, so "a<br>b" still reads
                // "a b". Whitespace is not collapsed in this fallback.
                document = new FlowDocument(new Paragraph(new Run(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")))));
            }

            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream())
            {
                range.Save(stream, DataFormats.Rtf);
                // The RTF that WPF writes is read back as UTF-8 text from the stream's bytes.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The clipboard's HTML format wraps the copied part between StartFragment and EndFragment
        /// comments after a header; anything else is taken from its first tag on.
        /// </summary>
        private static string ExtractFragment(string htmlText)
        {
            const string startMarker = "<!--StartFragment-->";
            const string endMarker = "<!--EndFragment-->";
            int start = htmlText.IndexOf(startMarker, StringComparison.OrdinalIgnoreCase);
            int end = htmlText.IndexOf(endMarker, StringComparison.OrdinalIgnoreCase);
            // Both markers must be found with the end after the start. Otherwise the whole text is
            // kept, apart from a possible header.
            if (start >= 0 && end > start)
            {
                // The start index is moved past the start marker's length, so only the markup
                // between the two comments is returned.
                return htmlText.Substring(start + startMarker.Length, end - start - startMarker.Length);
            }

            int firstTag = htmlText.IndexOf('<');
            // Text that begins with "Version:" but has no markers loses everything before its
            // first '<'. Any other text is returned unchanged.
            return firstTag > 0 && htmlText.StartsWith("Version:", StringComparison.Ordinal) ? htmlText.Substring(firstTag) : htmlText;
        }

        /// <summary>
        /// Reads the markup into the document; false when it took too long or was cancelled.
        /// </summary>
        private bool TryBuildDocument(string html, FlowDocument document, Stopwatch stopwatch, CancellationToken cancellationToken)
        {
            // Each entry holds an open tag and the style that was in effect outside it.
            var styles = new Stack<(string Tag, TextStyle Style)>();
            var style = new TextStyle();
            // This is null until text, a br or an li needs a paragraph, so empty blocks produce no
            // paragraph.
            Paragraph paragraph = null;
            // This counts the open skipped elements. While it is above zero, all text and tags are
            // ignored.
            int skipDepth = 0;
            bool preformatted = false;

            foreach (Match token in TokenRegex.Matches(html))
            {
                // Both conditions are checked before every token, so a long document stops within
                // one token of either limit.
                if (cancellationToken.IsCancellationRequested || stopwatch.Elapsed > RepairTimeout)
                {
                    return false;
                }

                string value = token.Value;
                if (value.StartsWith("<!--", StringComparison.Ordinal))
                {
                    continue;
                }

                // Group 2 is the tag name, so a token without it is a text run or a lone '<'.
                if (!token.Groups[2].Success)
                {
                    if (skipDepth > 0)
                    {
                        continue;
                    }

                    // A lone '<' is turned into "&lt;" and then decoded, so it ends up in the text
                    // as a literal '<'.
                    string text = WebUtility.HtmlDecode(value == "<" ? "&lt;" : value);
                    if (!preformatted)
                    {
                        // Outside pre, runs of whitespace collapse to a single space.
                        // Whitespace-only text between blocks then adds no empty paragraph.
                        text = Regex.Replace(text, @"\s+", " ");
                        if (paragraph == null && string.IsNullOrWhiteSpace(text))
                        {
                            continue;
                        }
                    }

                    paragraph = paragraph ?? AddParagraph(document, style);
                    paragraph.Inlines.Add(style.CreateRun(text));
                    continue;
                }

                string tag = token.Groups[2].Value.ToLowerInvariant();
                bool closing = token.Groups[1].Value == "/";
                bool selfClosing = token.Groups[3].Value.TrimEnd().EndsWith("/", StringComparison.Ordinal);

                if (SkippedTags.Contains(tag))
                {
                    // Opening a skipped tag adds one, unless it is self-closing. Closing one
                    // subtracts one but never goes below zero, so a stray closing tag cannot make
                    // the count negative.
                    skipDepth = closing ? Math.Max(0, skipDepth - 1) : skipDepth + (selfClosing ? 0 : 1);
                    continue;
                }

                if (skipDepth > 0)
                {
                    continue;
                }

                if (tag == "br")
                {
                    paragraph = paragraph ?? AddParagraph(document, style);
                    paragraph.Inlines.Add(new LineBreak());
                    continue;
                }

                // A cell's closing tag appends a tab and then falls through to the ordinary
                // closing handling. For example, "<tr><td>a</td><td>b</td></tr>" gives one
                // paragraph "a\tb\t".
                if (tag == "td" || tag == "th")
                {
                    if (closing && paragraph != null)
                    {
                        paragraph.Inlines.Add(style.CreateRun("\t"));
                    }
                }

                if (closing)
                {
                    // Closes the element and every element left open inside it.
                    if (ContainsTag(styles, tag))
                    {
                        while (styles.Count > 0)
                        {
                            var entry = styles.Pop();
                            // Each popped entry restores the style from outside that element. For
                            // "<b><i>x</b>", popping i brings back the bold style, and popping b
                            // then brings back the plain style.
                            style = entry.Style;
                            if (entry.Tag == tag)
                            {
                                break;
                            }
                        }
                    }

                    if (tag == "pre")
                    {
                        preformatted = false;
                    }

                    if (BlockTags.Contains(tag))
                    {
                        paragraph = null;
                    }

                    continue;
                }

                // The paragraph ends before the element's style is applied. The next paragraph is
                // created lazily and takes its alignment from the element's style.
                if (BlockTags.Contains(tag))
                {
                    paragraph = null;
                }

                // These elements never get a closing tag to pop them. They are not pushed, so
                // their attributes, such as align, do not carry over to the text after them.
                if (selfClosing || tag == "img" || tag == "hr" || tag == "input" || tag == "meta" || tag == "link")
                {
                    continue;
                }

                // The outer style is saved before the new one replaces it, which is what the
                // closing branch restores.
                styles.Push((tag, style));
                style = style.Apply(tag, ParseAttributes(token.Groups[3].Value));
                if (tag == "pre")
                {
                    preformatted = true;
                }

                if (tag == "li")
                {
                    // A list item always starts its own paragraph with a bullet and a tab. Text
                    // inside it is then appended to that paragraph.
                    paragraph = AddParagraph(document, style);
                    paragraph.Inlines.Add(style.CreateRun("\u2022\t"));
                }
            }

            return true;
        }

        private static bool ContainsTag(Stack<(string Tag, TextStyle Style)> styles, string tag)
        {
            foreach (var entry in styles)
            {
                if (entry.Tag == tag)
                {
                    return true;
                }
            }

            return false;
        }

        private static Paragraph AddParagraph(FlowDocument document, TextStyle style)
        {
            // The alignment is read once, when the paragraph is created, so later alignment
            // changes in the same paragraph are ignored.
            var paragraph = new Paragraph { Margin = new Thickness(0, 0, 0, 6), TextAlignment = style.Alignment };
            document.Blocks.Add(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Keys are compared case-insensitively, and a repeated attribute keeps its last value.
        /// Surrounding quotes are removed and entities are decoded.
        /// </summary>
        private static Dictionary<string, string> ParseAttributes(string text)
        {
            var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in AttributeRegex.Matches(text))
            {
                attributes[match.Groups[1].Value] = WebUtility.HtmlDecode(match.Groups[2].Value.Trim('"', '\''));
            }

            return attributes;
        }

        /// <summary>
        /// The formatting in effect at a point of the markup.
        /// </summary>
        private sealed class TextStyle
        {
            /// <summary>
            /// Each field set here becomes a property of the runs created with this style. Anything
            /// left unset is inherited from the paragraph.
            /// </summary>
            private bool _bold;
            private bool _italic;
            private bool _underline;
            private bool _strike;
            private BaselineAlignment _baseline = BaselineAlignment.Baseline;
            private double? _fontSize;
            private string _fontFamily;
            private Color? _color;
            private Color? _background;

            /// <summary>
            /// This is the alignment given to paragraphs created while this style is in effect.
            /// </summary>
            public TextAlignment Alignment { get; private set; } = TextAlignment.Left;

            public Run CreateRun(string text)
            {
                // Only the properties the style sets are assigned, so unformatted text keeps the
                // document's defaults.
                var run = new Run(text);
                if (_bold)
                {
                    run.FontWeight = FontWeights.Bold;
                }

                if (_italic)
                {
                    run.FontStyle = FontStyles.Italic;
                }

                var decorations = new TextDecorationCollection();
                if (_underline)
                {
                    decorations.Add(TextDecorations.Underline);
                }

                if (_strike)
                {
                    decorations.Add(TextDecorations.Strikethrough);
                }

                if (decorations.Count > 0)
                {
                    run.TextDecorations = decorations;
                }

                if (_baseline != BaselineAlignment.Baseline)
                {
                    run.BaselineAlignment = _baseline;
                }

                if (_fontSize.HasValue)
                {
                    run.FontSize = _fontSize.Value;
                }

                if (!string.IsNullOrEmpty(_fontFamily))
                {
                    run.FontFamily = new FontFamily(_fontFamily);
                }

                if (_color.HasValue)
                {
                    run.Foreground = new SolidColorBrush(_color.Value);
                }

                if (_background.HasValue)
                {
                    run.Background = new SolidColorBrush(_background.Value);
                }

                return run;
            }

            /// <summary>
            /// The formatting inside an element: the element's own meaning plus its style and font
            /// attributes.
            /// </summary>
            public TextStyle Apply(string tag, Dictionary<string, string> attributes)
            {
                // The copy keeps the current style unchanged, since that style is still referenced
                // from the stack. Everything below, including ApplyCss, changes only the copy.
                var style = (TextStyle)MemberwiseClone();
                switch (tag)
                {
                    case "b":
                    case "strong":
                    case "th":
                        style._bold = true;
                        break;
                    case "i":
                    case "em":
                    case "cite":
                        style._italic = true;
                        break;
                    case "u":
                    case "ins":
                        style._underline = true;
                        break;
                    case "s":
                    case "strike":
                    case "del":
                        style._strike = true;
                        break;
                    case "sup":
                        style._baseline = BaselineAlignment.Superscript;
                        break;
                    case "sub":
                        style._baseline = BaselineAlignment.Subscript;
                        break;
                    case "a":
                        style._underline = true;
                        style._color = Colors.Blue;
                        break;
                    case "pre":
                    case "code":
                        style._fontFamily = "Courier New";
                        break;
                    case "h1":
                    case "h2":
                    case "h3":
                    case "h4":
                    case "h5":
                    case "h6":
                        style._bold = true;
                        // The digit of the tag picks the size. For h3, '3' minus '1' gives index
                        // 2, which is 14pt, or about 18.67 pixels.
                        style._fontSize = PointsToPixels(new[] { 24.0, 18.0, 14.0, 12.0, 10.0, 8.0 }[tag[1] - '1']);
                        break;
                }

                // The order of the steps below means an element's own meaning is applied first,
                // then align, then font attributes, and finally CSS, which overrides them all.
                if (attributes.TryGetValue("align", out string align))
                {
                    style.Alignment = ParseAlignment(align, style.Alignment);
                }

                if (tag == "font")
                {
                    if (attributes.TryGetValue("face", out string face))
                    {
                        style._fontFamily = face.Split(',')[0].Trim();
                    }

                    if (attributes.TryGetValue("color", out string color))
                    {
                        style._color = ParseColor(color) ?? style._color;
                    }

                    if (attributes.TryGetValue("size", out string size) && int.TryParse(size, out int htmlSize))
                    {
                        // The seven HTML font sizes, in points.
                        double[] points = { 8, 10, 12, 14, 18, 24, 36 };
                        // The HTML size is clamped to the range 1 to 7. For example, size="5"
                        // gives 18pt (24 pixels), size="9" gives 36pt, and size="0" gives 8pt.
                        style._fontSize = PointsToPixels(points[Math.Max(1, Math.Min(7, htmlSize)) - 1]);
                    }
                }

                if (attributes.TryGetValue("style", out string css))
                {
                    style.ApplyCss(css);
                }

                return style;
            }

            /// <summary>
            /// Each declaration overrides the inherited value, including switching it off. For
            /// example, "font-weight:normal" removes the bold from b, and "text-decoration:none"
            /// removes the underline from a link.
            /// </summary>
            private void ApplyCss(string css)
            {
                foreach (string declaration in css.Split(';'))
                {
                    int colon = declaration.IndexOf(':');
                    // A declaration without a colon, or with an empty name, is skipped.
                    if (colon <= 0)
                    {
                        continue;
                    }

                    string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
                    string value = declaration.Substring(colon + 1).Trim();
                    string lower = value.ToLowerInvariant();
                    switch (name)
                    {
                        case "font-weight":
                            // Numeric weights of 600 and above count as bold, so "700" is bold and
                            // "500" is not.
                            _bold = lower == "bold" || lower == "bolder" || (int.TryParse(lower, out int weight) && weight >= 600);
                            break;
                        case "font-style":
                            _italic = lower == "italic" || lower == "oblique";
                            break;
                        case "text-decoration":
                        case "text-decoration-line":
                            _underline = lower.Contains("underline");
                            _strike = lower.Contains("line-through");
                            break;
                        case "font-family":
                            // Only the first family in the list is used, with its quotes removed.
                            _fontFamily = value.Split(',')[0].Trim().Trim('"', '\'');
                            break;
                        case "font-size":
                            // A size, colour or background that cannot be read keeps the inherited
                            // value.
                            _fontSize = ParseFontSize(lower) ?? _fontSize;
                            break;
                        case "color":
                            _color = ParseColor(value) ?? _color;
                            break;
                        case "background":
                        case "background-color":
                            _background = ParseColor(value) ?? _background;
                            break;
                        case "text-align":
                            Alignment = ParseAlignment(lower, Alignment);
                            break;
                        case "vertical-align":
                            // Values other than super and sub leave the inherited baseline
                            // unchanged.
                            _baseline = lower == "super" ? BaselineAlignment.Superscript : lower == "sub" ? BaselineAlignment.Subscript : _baseline;
                            break;
                    }
                }
            }

            private static TextAlignment ParseAlignment(string value, TextAlignment current)
            {
                switch (value.Trim().ToLowerInvariant())
                {
                    case "center":
                        return TextAlignment.Center;
                    case "right":
                        return TextAlignment.Right;
                    case "justify":
                        return TextAlignment.Justify;
                    case "left":
                        return TextAlignment.Left;
                    default:
                        // Values that are not recognised keep the current alignment rather than
                        // resetting it.
                        return current;
                }
            }

            /// <summary>
            /// A CSS size in pt, px, em or % (relative to 12pt text), as WPF device-independent pixels.
            /// </summary>
            private static double? ParseFontSize(string value)
            {
                // The unit is optional, but the number must be the whole value, so "large" or
                // "12pt !important" give null.
                Match match = Regex.Match(value, @"^([0-9]*\.?[0-9]+)\s*(pt|px|em|%)?$");
                if (!match.Success)
                {
                    return null;
                }

                double number = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                switch (match.Groups[2].Value)
                {
                    case "pt":
                        return PointsToPixels(number);
                    case "em":
                        // Sizes in em and % are taken against 12pt. For example, "2em" is 24pt (32
                        // pixels) and "150%" is 18pt (24 pixels).
                        return PointsToPixels(12 * number);
                    case "%":
                        return PointsToPixels(12 * number / 100);
                    default:
                        // With px or no unit, the number is used as device-independent pixels
                        // unchanged.
                        return number;
                }
            }

            private static Color? ParseColor(string value)
            {
                string text = value.Trim();
                Match rgb = Regex.Match(text, @"^rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)", RegexOptions.IgnoreCase);
                if (rgb.Success)
                {
                    // Only the first three components are read, so the alpha value of rgba is
                    // ignored.
                    return Color.FromRgb(ToByte(rgb.Groups[1].Value), ToByte(rgb.Groups[2].Value), ToByte(rgb.Groups[3].Value));
                }

                // Six bare hex digits get a leading '#', so the converter reads them as a colour.
                if (Regex.IsMatch(text, "^[0-9a-fA-F]{6}$"))
                {
                    text = "#" + text;
                }

                try
                {
                    // This handles named colours and '#' hex forms. Text the converter rejects
                    // gives null, so the caller keeps its previous colour.
                    return ColorConverter.ConvertFromString(text) as Color?;
                }
                catch (Exception exception) when (exception is FormatException || exception is NotSupportedException)
                {
                    return null;
                }
            }

            private static byte ToByte(string value)
            {
                // Components above 255 are capped, so "rgb(300,0,0)" gives full red.
                return (byte)Math.Min(255, int.Parse(value, CultureInfo.InvariantCulture));
            }

            private static double PointsToPixels(double points)
            {
                // There are 72 points and 96 WPF pixels to the inch, so 12pt becomes 16 pixels.
                return points * 96.0 / 72.0;
            }
        }
    }
}
