// Stands in for the native document engine: a vector of unsigned ints.
namespace quarefen.wordbe
{
    public class UnsignedVector : EngineVector<uint>
    {
        public UnsignedVector()
        {
        }

        public UnsignedVector(int capacity) : base(capacity)
        {
        }
    }
}
