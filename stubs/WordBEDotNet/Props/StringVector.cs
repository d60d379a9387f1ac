// Stands in for the native document engine: a vector of strings.
using System.Collections.Generic;

namespace quarefen.wordbe
{
    public class StringVector : EngineVector<string>
    {
        public StringVector()
        {
        }

        public StringVector(IEnumerable<string> items) : base(items)
        {
        }
    }
}
