// Stands in for the native document engine: a vector of tab elements.
using System.Collections.Generic;

namespace quarefen.wordbe
{
    public class TabElementVector : EngineVector<TabElement>
    {
        public TabElementVector()
        {
        }

        public TabElementVector(IEnumerable<TabElement> items) : base(items)
        {
        }
    }
}
