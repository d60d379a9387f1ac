// Stands in for the native document engine: the spacing and indent of paragraphs made from line breaks.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    public partial class InsertParBreaksAndIndentParams
    {
        public InsertParBreaksAndIndentParams(Twips spacing, Twips indent)
        {
            Spacing = spacing;
            Indent = indent;
        }

        internal readonly Twips Spacing;
        internal readonly Twips Indent;
    }
}
