// Stands in for the native document engine: the envelope sizes and the envelope a document is laid out for.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Reads envelope sizes (an XML file of &lt;envelope name width height/&gt; elements, sizes
    /// in inches; the common sizes when it is missing) and tells whether the document's first
    /// section is laid out as an envelope (its page has an envelope's size).
    /// </summary>
    public class WBEEnvelopesManager
    {
        /// <summary>The return address's automatic offset from the envelope's top and left edges.</summary>
        private const int ReturnAddressMargin = 720;

        private readonly EditorView _view;

        public WBEEnvelopesManager(EditorView editorView)
        {
            _view = editorView;
        }

        public static EnvelopesVector loadEnvelopes(string path)
        {
            EnvelopesVector envelopes = new EnvelopesVector();
            try
            {
                if (System.IO.File.Exists(path))
                {
                    envelopes.AddRange(XDocument.Load(path).Root.Elements("envelope").Select(e => new Envelope(
                        (string)e.Attribute("name") ?? string.Empty, Twips(e, "width"), Twips(e, "height"))));
                }
            }
            catch (Exception)
            {
                envelopes.Clear();
            }
            if (envelopes.Count == 0)
            {
                envelopes.Add(new Envelope("Size 10", 13680, 5940));
                envelopes.Add(new Envelope("DL", 12472, 6236));
                envelopes.Add(new Envelope("C5", 12983, 9185));
                envelopes.Add(new Envelope("B5", 14173, 9978));
                envelopes.Add(new Envelope("Monarch", 10800, 5580));
            }
            return envelopes;
        }

        public bool documentHasEnvelope()
        {
            return findCurrentEnvelope(loadEnvelopes(null)).hasValue();
        }

        /// <summary>
        /// The envelope whose size the first page has (either way round), or none.
        /// </summary>
        public OptionalEnvelope findCurrentEnvelope(EnvelopesVector envelopes)
        {
            Section section = _view.Document.Sections[0];
            int width = (int)Math.Round(Convert.ToDouble(section.Props.Get<object>("pageWidth", TextDocument.PageWidth)));
            int height = (int)Math.Round(Convert.ToDouble(section.Props.Get<object>("pageHeight", TextDocument.PageHeight)));
            return new OptionalEnvelope(envelopes.FirstOrDefault(e =>
                (Near(e.WidthTwips, width) && Near(e.HeightTwips, height)) || (Near(e.WidthTwips, height) && Near(e.HeightTwips, width))));
        }

        /// <summary>
        /// Lays the document out as an envelope: the first section's page gets the envelope's
        /// size (its long side across), the return address (the text of a file) goes first and
        /// the document's text after it, each at its place (an offset of -1 places an address
        /// itself: the return address at the top left inside the margin, the delivery address
        /// two fifths across and down). One undo step; answers whether it was done.
        /// </summary>
        public bool createEnvelope(Envelope envelope, int deliveryLeft, int deliveryTop, int returnLeft, int returnTop, string returnAddressFile)
        {
            if (envelope == null)
            {
                return false;
            }
            string returnAddress = null;
            if (!string.IsNullOrEmpty(returnAddressFile))
            {
                try
                {
                    returnAddress = System.IO.File.ReadAllText(returnAddressFile).TrimEnd();
                }
                catch (Exception exception) when (exception is System.IO.IOException || exception is UnauthorizedAccessException || exception is ArgumentException)
                {
                    WordBEDotNet.Log("return address not read: " + exception.Message);
                }
            }
            int width = Math.Max(envelope.WidthTwips, envelope.HeightTwips);
            int height = Math.Min(envelope.WidthTwips, envelope.HeightTwips);
            returnLeft = returnLeft < 0 ? ReturnAddressMargin : returnLeft;
            returnTop = returnTop < 0 ? ReturnAddressMargin : returnTop;
            deliveryLeft = deliveryLeft < 0 ? width * 2 / 5 : deliveryLeft;
            deliveryTop = deliveryTop < 0 ? height * 2 / 5 : deliveryTop;
            bool hasReturnAddress = !string.IsNullOrEmpty(returnAddress);
            int left = hasReturnAddress ? Math.Min(returnLeft, deliveryLeft) : deliveryLeft;
            TextDocument document = _view.Document;
            _view.Change("Envelope", () =>
            {
                Section section = document.Sections[0];
                section.Props.Set("pageWidth", (float)width);
                section.Props.Set("pageHeight", (float)height);
                section.Props.Set("leftMargin", (float)left);
                section.Props.Set("topMargin", (float)(hasReturnAddress ? returnTop : deliveryTop));
                if (hasReturnAddress)
                {
                    int end = document.InsertText(document.Main, 0, returnAddress + "\r");
                    _view.Presentation?.NotifyTextInserted(0, end);
                    int delivery = document.Main.ParagraphIndexAt(end);
                    document.ApplyParagraph(document.Main, 0, end - 1, "leftIndent", (float)(returnLeft - left));
                    document.ApplyParagraph(document.Main, end, document.Main.Length - 1, "leftIndent", (float)(deliveryLeft - left));
                    document.Main.Paragraphs[delivery].Props.Set("spaceBefore", (float)Math.Max(0, deliveryTop - returnTop - delivery * Layout.LineHeight));
                }
            });
            return true;
        }

        private static bool Near(int a, int b)
        {
            return Math.Abs(a - b) <= 20;
        }

        private static int Twips(XElement element, string name)
        {
            return (int)Math.Round(double.Parse((string)element.Attribute(name) ?? "0", CultureInfo.InvariantCulture) * 1440);
        }
    }
}
