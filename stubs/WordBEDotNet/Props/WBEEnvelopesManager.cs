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
