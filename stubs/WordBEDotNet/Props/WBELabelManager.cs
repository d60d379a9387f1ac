// Stands in for the native document engine: reads label sheet definitions and makes label documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Reads the label sheets of a labels file (an XML file of &lt;label product name dotMatrix
    /// labelWidth labelHeight pageWidth pageHeight rows columns/&gt; elements, sizes in inches)
    /// and writes label documents: a page of labels, each a copy of a content document, or one
    /// label at a row and column.
    /// </summary>
    public class WBELabelManager
    {
        private readonly string _culture;

        /// <param name="culture">The user's culture name: a metric culture gets A4 sheets among the built-in ones.</param>
        public WBELabelManager(string culture)
        {
            _culture = culture ?? string.Empty;
        }

        /// <summary>
        /// The label sheets of a labels file by product, or the built-in sheets when the file is
        /// missing or unreadable.
        /// </summary>
        public LabelsMap load(string path)
        {
            LabelsMap map = new LabelsMap();
            try
            {
                if (System.IO.File.Exists(path))
                {
                    foreach (XElement element in XDocument.Load(path).Root.Elements("label"))
                    {
                        Add(map, (string)element.Attribute("product") ?? string.Empty, Label(
                            (string)element.Attribute("name") ?? string.Empty,
                            (bool?)element.Attribute("dotMatrix") ?? false,
                            Inches(element, "labelHeight"), Inches(element, "labelWidth"),
                            Inches(element, "pageWidth"), Inches(element, "pageHeight"),
                            (int?)element.Attribute("rows") ?? 1, (int?)element.Attribute("columns") ?? 1));
                    }
                }
            }
            catch (Exception)
            {
                map = new LabelsMap();
            }
            if (!map.Any())
            {
                AddBuiltIns(map);
            }
            return map;
        }

        /// <summary>
        /// A page of empty labels to fill in.
        /// </summary>
        public bool createDocumentAndExportIt(PrintLabel label, string templatePath)
        {
            return Write(label, templatePath, string.Empty, -1, -1);
        }

        /// <summary>
        /// A page of labels that each show the content document's text.
        /// </summary>
        public bool createDocumentAndExportIt(PrintLabel label, string templatePath, string contentPath)
        {
            return Write(label, templatePath, Content(contentPath), -1, -1);
        }

        /// <summary>
        /// A page with the content in the one label at a row and column (from 0).
        /// </summary>
        public bool createDocumentAndExportIt(PrintLabel label, string templatePath, string contentPath, int row, int column)
        {
            return Write(label, templatePath, Content(contentPath), row, column);
        }

        /// <summary>
        /// Writes the label page: one paragraph block per label, row by row, labels of a row
        /// separated by tabs.
        /// </summary>
        private static bool Write(PrintLabel label, string path, string content, int row, int column)
        {
            if (label == null || string.IsNullOrEmpty(path))
            {
                return false;
            }
            try
            {
                StringBuilder text = new StringBuilder();
                for (int r = 0; r < label.Rows; r++)
                {
                    IEnumerable<string> cells = Enumerable.Range(0, label.Columns)
                        .Select(c => row < 0 || (r == row && c == column) ? content.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ') : string.Empty);
                    text.Append(string.Join("\t", cells)).Append('\n');
                }
                TextDocument document = new TextDocument();
                document.Main.SetText(text.ToString().TrimEnd('\n'));
                document.Sections[0].Props["pageWidth"] = (float)label.pageWidth.Value;
                document.Sections[0].Props["pageHeight"] = (float)label.pageHeight.Value;
                document.Save(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Content(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return string.Empty;
            }
            TextDocument document = new TextDocument();
            document.Load(path);
            return document.Main.Text.TrimEnd(Story.ParagraphMark);
        }

        private void AddBuiltIns(LabelsMap map)
        {
            const string product = "Standard";
            Add(map, product, Label("Address 1 x 2-5/8 in", false, 1, 2.625, 8.5, 11, 10, 3));
            Add(map, product, Label("Address 1-1/3 x 4 in", false, 1.333, 4, 8.5, 11, 7, 2));
            Add(map, product, Label("Shipping 2 x 4 in", false, 2, 4, 8.5, 11, 5, 2));
            Add(map, product, Label("Return address 0.5 x 1-3/4 in", false, 0.5, 1.75, 8.5, 11, 20, 4));
            Add(map, product, Label("Continuous address 15/16 x 3-1/2 in", true, 0.9375, 3.5, 4, 11, 11, 1));
            if (new RegionInfo(CultureName()).IsMetric)
            {
                Add(map, product, Label("A4 address 38.1 x 63.5 mm", false, 1.5, 2.5, 8.27, 11.69, 7, 3));
            }
        }

        private string CultureName()
        {
            try
            {
                return new CultureInfo(_culture).Name.Contains("-") ? new CultureInfo(_culture).Name : "en-US";
            }
            catch (CultureNotFoundException)
            {
                return "en-US";
            }
        }

        private static void Add(LabelsMap map, string product, PrintLabel label)
        {
            if (!map.Any(p => p.Key == product))
            {
                map[product] = new LabelsVector();
            }
            map[product].Add(label);
        }

        private static PrintLabel Label(string name, bool dotMatrix, double height, double width, double pageWidth, double pageHeight, int rows, int columns)
        {
            return new PrintLabel
            {
                name = name,
                dotMatrixLabel = dotMatrix,
                labelWidth = ToTwips(width),
                labelHeight = ToTwips(height),
                pageWidth = ToTwips(pageWidth),
                pageHeight = ToTwips(pageHeight),
                Rows = Math.Max(rows, 1),
                Columns = Math.Max(columns, 1),
            };
        }

        private static double Inches(XElement element, string name)
        {
            return double.Parse((string)element.Attribute(name) ?? "0", CultureInfo.InvariantCulture);
        }

        private static Twips ToTwips(double inches)
        {
            return new Twips((int)Math.Round(inches * 1440));
        }
    }
}
