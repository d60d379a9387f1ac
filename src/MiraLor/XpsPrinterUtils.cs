using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Xml;

namespace MiraLor
{
    /// <summary>
    /// Reads and writes the printer's print schema (the XML behind PrintCapabilities and
    /// PrintTicket) where the managed API has no property, such as the input bin of a page.
    /// </summary>
    public static class XpsPrinterUtils
    {
        private const string PrintSchemaNamespace = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        private const string PageInputBin = "psk:PageInputBin";
        private const string JobInputBin = "psk:JobInputBin";

        /// <summary>
        /// The print schema name of the printer's input bin at the given index (in the order the
        /// printer lists its bins); null when the printer or the bin is not there.
        /// </summary>
        public static string GetInputBinXmlName(string printerName, int index)
        {
            IList<string> names = GetInputBinXmlNames(printerName);
            return index >= 0 && index < names.Count ? names[index] : null;
        }

        /// <summary>
        /// Returns a copy of the ticket whose pages come from the named input bin. A null or empty
        /// bin name returns the ticket unchanged.
        /// </summary>
        public static PrintTicket SetInputBin(PrintTicket ticket, string inputBinXmlName)
        {
            if (ticket == null || string.IsNullOrEmpty(inputBinXmlName))
            {
                return ticket;
            }

            var document = new XmlDocument();
            using (MemoryStream stream = ticket.GetXmlStream())
            {
                document.Load(stream);
            }

            XmlElement root = document.DocumentElement;
            string prefix = root.GetPrefixOfNamespace(PrintSchemaNamespace);
            if (string.IsNullOrEmpty(prefix))
            {
                prefix = "psf";
            }

            foreach (XmlElement old in root.ChildNodes.OfType<XmlElement>()
                .Where(e => e.LocalName == "Feature" && e.GetAttribute("name") == PageInputBin).ToList())
            {
                root.RemoveChild(old);
            }

            XmlElement feature = document.CreateElement(prefix, "Feature", PrintSchemaNamespace);
            feature.SetAttribute("name", PageInputBin);
            XmlElement option = document.CreateElement(prefix, "Option", PrintSchemaNamespace);
            option.SetAttribute("name", inputBinXmlName);
            feature.AppendChild(option);
            root.AppendChild(feature);

            using (var output = new MemoryStream())
            {
                document.Save(output);
                output.Position = 0;
                return new PrintTicket(output);
            }
        }

        private static IList<string> GetInputBinXmlNames(string printerName)
        {
            var names = new List<string>();
            if (string.IsNullOrEmpty(printerName))
            {
                return names;
            }

            try
            {
                using (var server = new LocalPrintServer())
                using (PrintQueue queue = server.GetPrintQueue(printerName))
                using (MemoryStream stream = queue.GetPrintCapabilitiesAsXml())
                {
                    var document = new XmlDocument();
                    document.Load(stream);

                    // A printer lists its bins once per page or once per job.
                    XmlElement feature = FindFeature(document, PageInputBin) ?? FindFeature(document, JobInputBin);
                    if (feature != null)
                    {
                        names.AddRange(feature.ChildNodes.OfType<XmlElement>()
                            .Where(e => e.LocalName == "Option")
                            .Select(e => e.GetAttribute("name")));
                    }
                }
            }
            catch (System.Exception)
            {
                // A printer that cannot be asked has no bins to offer.
            }

            return names;
        }

        private static XmlElement FindFeature(XmlDocument document, string name)
        {
            return document.GetElementsByTagName("Feature", PrintSchemaNamespace)
                .OfType<XmlElement>()
                .FirstOrDefault(e => e.GetAttribute("name") == name);
        }
    }
}
