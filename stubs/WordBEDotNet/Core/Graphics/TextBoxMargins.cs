// Stands in for the native document engine: the inner margins of a text box.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    public partial class TextBoxMargins
    {
        internal TextBoxMargins(int left, int top, int right, int bottom)
        {
            this.left = new Twips(left);
            this.top = new Twips(top);
            this.right = new Twips(right);
            this.bottom = new Twips(bottom);
        }

        public Twips left { get; }

        public Twips top { get; }

        public Twips right { get; }

        public Twips bottom { get; }
    }
}
