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
        /// size (its long side across), the text starts at the delivery address, and the return
        /// address (the text of a file) goes first, at its place. One undo step; answers whether
        /// it was done.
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
            TextDocument document = _view.Document;
            _view.Change("Envelope", () =>
            {
                Section section = document.Sections[0];
                section.Props.Set("pageWidth", (float)Math.Max(envelope.WidthTwips, envelope.HeightTwips));
                section.Props.Set("pageHeight", (float)Math.Min(envelope.WidthTwips, envelope.HeightTwips));
                section.Props.Set("leftMargin", (float)Math.Max(0, deliveryLeft));
                section.Props.Set("topMargin", (float)Math.Max(0, deliveryTop));
                if (!string.IsNullOrEmpty(returnAddress))
                {
                    int end = document.InsertText(document.Main, 0, returnAddress + "\r");
                    document.ApplyParagraph(document.Main, 0, end - 1, "leftIndent", (float)Math.Max(0, returnLeft - deliveryLeft));
                    document.Main.Paragraphs[document.Main.ParagraphIndexAt(end)].Props.Set("spaceBefore", (float)Math.Max(0, deliveryTop - returnTop));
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
