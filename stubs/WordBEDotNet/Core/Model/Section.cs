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
            foreach (System.Collections.Generic.KeyValuePair<string, object> pair in Defaults.Section)
            {
                Props[pair.Key] = pair.Value;
            }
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
