// Stands in for the native document engine: a vector of label definitions.
using System.Collections.Generic;

namespace quarefen.wordbe
{
    public class LabelsVector : EngineVector<PrintLabel>
    {
        public LabelsVector()
        {
        }

        public LabelsVector(IEnumerable<PrintLabel> items) : base(items)
        {
        }
    }
}
