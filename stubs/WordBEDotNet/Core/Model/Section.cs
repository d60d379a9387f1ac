// Stands in for the native document engine: a section of the document.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A section's properties (page size and margins in twips, orientation, columns ...) and its
    /// header and footer stories, one of each HeaderFooterType (by its value). Section i ends
    /// with the i-th paragraph whose EndsSection is set; the last section runs to the end.
    /// </summary>
    internal sealed partial class Section
    {
        public PropertyStore Props = new PropertyStore();
        public Story[] Headers = new Story[3];
        public Story[] Footers = new Story[3];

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
            copy.Headers = System.Array.ConvertAll(Headers, story => story?.Clone());
            copy.Footers = System.Array.ConvertAll(Footers, story => story?.Clone());
            return copy;
        }
    }
}
