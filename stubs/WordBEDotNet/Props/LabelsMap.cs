// Stands in for the native document engine: the label sheets of a labels file by product.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace quarefen.wordbe
{
    /// <summary>
    /// Label sheets by product name, in the order the products were read. A product's sheets may
    /// be replaced while the map is being enumerated.
    /// </summary>
    public class LabelsMap : IEnumerable<KeyValuePair<string, LabelsVector>>
    {
        private readonly Dictionary<string, LabelsVector> _products = new Dictionary<string, LabelsVector>();
        private readonly List<string> _order = new List<string>();

        public LabelsVector this[string product]
        {
            get { return _products[product]; }
            set
            {
                if (!_products.ContainsKey(product))
                {
                    _order.Add(product);
                }
                _products[product] = value;
            }
        }

        public IEnumerator<KeyValuePair<string, LabelsVector>> GetEnumerator()
        {
            return _order.ToList().Select(p => new KeyValuePair<string, LabelsVector>(p, _products[p])).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
