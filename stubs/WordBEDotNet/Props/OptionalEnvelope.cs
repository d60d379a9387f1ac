// Stands in for the native document engine: an envelope or none.
namespace quarefen.wordbe
{
    public class OptionalEnvelope
    {
        private readonly Envelope _value;

        internal OptionalEnvelope(Envelope value)
        {
            _value = value;
        }

        public bool hasValue()
        {
            return _value != null;
        }

        public Envelope getValue()
        {
            return _value;
        }
    }
}
