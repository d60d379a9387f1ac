// Stands in for the native document engine: a section of the document.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A section's properties (page size and margins in twips, orientation, columns ...) and its
    /// header and footer stories. Section i ends with the i-th paragraph whose EndsSection is set;
    /// the last section runs to the end.
    /// </summary>
    internal sealed partial class Section
    {
        public PropertyStore Props = new PropertyStore();
        public Story Header;
        public Story Footer;

        public Section()
        {
            Props["pageWidth"] = TextDocument.PageWidth;
            Props["pageHeight"] = TextDocument.PageHeight;
            Props["leftMargin"] = 1440f;
            Props["rightMargin"] = 1440f;
            Props["topMargin"] = 1440f;
            Props["bottomMargin"] = 1440f;
            Props["columnCount"] = 1;
        }

        public Section Clone()
        {
            Section copy = new Section();
            copy.Props = Props.Clone();
            copy.Header = Header?.Clone();
            copy.Footer = Footer?.Clone();
            return copy;
        }
    }
}
