// Stands in for the native document engine: the native side of an optional property.
namespace quarefen.wordbe
{
    /// <summary>
    /// An optional value as the engine keeps it inside an editor: either no value (unknown or
    /// mixed over the selection) or one value. <see cref="Changed"/> tells that the user set it
    /// since the editor was loaded, so an apply writes only the changed properties.
    /// </summary>
    internal sealed class OptionalValue
    {
        public bool HasValue;
        public object Value;
        public bool Changed;

        /// <summary>
        /// Set to no value on purpose (a style property given back to its base style).
        /// </summary>
        public bool Unset;

        /// <summary>
        /// The property may be left without a value (the properties of a style).
        /// </summary>
        public bool Unsetable;

        /// <summary>
        /// The value read from the document when the editor was loaded.
        /// </summary>
        public object Initial;

        /// <summary>
        /// The smallest and largest values the property takes, or null.
        /// </summary>
        public object Min;
        public object Max;

        public void Set(object value)
        {
            Value = value;
            HasValue = true;
            Changed = true;
            Unset = false;
        }

        public void SetUnset()
        {
            Value = null;
            HasValue = false;
            Changed = true;
            Unset = true;
        }

        /// <summary>
        /// Loads a value read from the document; a null value means mixed or unknown.
        /// </summary>
        public void Load(object value)
        {
            Value = value;
            HasValue = value != null;
            Changed = false;
            Unset = false;
            Initial = value;
        }

        public void Reset()
        {
            Value = null;
            HasValue = false;
            Changed = false;
            Unset = false;
        }

        public void CopyFrom(OptionalValue other)
        {
            HasValue = other != null && other.HasValue;
            Value = other?.Value;
            Changed = true;
        }
    }
}
