// Stands in for the native document engine: a set of named properties of a run, paragraph, section or document.
using System.Collections.Generic;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// Named property values. Keys are the property names of the editors that read and write them
    /// ("bold", "fontSize", "alignment", "leftIndent" ...); a missing key means the default.
    /// </summary>
    internal sealed class PropertyStore : Dictionary<string, object>
    {
        public PropertyStore()
        {
        }

        public PropertyStore(IDictionary<string, object> values) : base(values)
        {
        }

        public T Get<T>(string name, T defaultValue = default(T))
        {
            object value;
            return TryGetValue(name, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>
        /// Sets a value; null removes the key (back to the default).
        /// </summary>
        public void Set(string name, object value)
        {
            if (value == null)
            {
                Remove(name);
            }
            else
            {
                this[name] = value;
            }
        }

        public PropertyStore Clone()
        {
            return new PropertyStore(this);
        }

        public bool SameAs(PropertyStore other)
        {
            if (other == null || other.Count != Count)
            {
                return false;
            }
            foreach (KeyValuePair<string, object> pair in this)
            {
                object value;
                if (!other.TryGetValue(pair.Key, out value) || !Equals(value, pair.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
