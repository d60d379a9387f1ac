// Stands in for the native document engine: a run of text with one set of span properties.
namespace quarefen.wordbe.Model
{
    internal sealed class Run
    {
        public string Text;
        public PropertyStore Props;

        public Run(string text, PropertyStore props = null)
        {
            Text = text ?? "";
            Props = props ?? new PropertyStore();
        }

        public Run Clone()
        {
            return new Run(Text, Props.Clone());
        }
    }
}
