// Stands in for the native document engine: the common part of the optional property wrappers.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// An optional property of an editor: no value when the selection mixes values or nothing is
    /// known, otherwise one value. A wrapper read from an editor points into the editor's own
    /// storage, so a value set through it is what the editor applies and reads back.
    /// </summary>
    public class OptionalPropertyWrapper<T> : NativeWrapper
    {
        internal OptionalPropertyWrapper(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        internal OptionalPropertyWrapper() : base(new OptionalValue())
        {
        }

        internal OptionalPropertyWrapper(T value) : this()
        {
            setValue(value);
        }

        internal OptionalValue Native => (NativeObject as OptionalValue) ?? _detached;

        private readonly OptionalValue _detached = new OptionalValue();

        public bool hasValue()
        {
            return Native.HasValue;
        }

        public T value()
        {
            OptionalValue native = Native;
            return native.HasValue && native.Value is T ? (T)native.Value : default(T);
        }

        /// <summary>
        /// The value, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        public T value(T defaultValue)
        {
            return hasValue() ? value() : defaultValue;
        }

        public void setValue(T value)
        {
            Native.Set(value);
        }

        /// <summary>
        /// Takes the value away on purpose: an apply clears the property (a style's property
        /// then comes from its base style).
        /// </summary>
        public void unsetValue()
        {
            Native.SetUnset();
        }

        public bool isValueUnset()
        {
            return Native.Unset;
        }

        /// <summary>
        /// True where the property may be left without a value (a style's properties).
        /// </summary>
        public bool isUnsetable()
        {
            return Native.Unsetable;
        }

        /// <summary>
        /// True when the value was set or unset since the editor was loaded.
        /// </summary>
        public bool isChanged()
        {
            return Native.Changed;
        }

        public bool hasInitialValue()
        {
            return Native.Initial is T;
        }

        /// <summary>
        /// The value the property had when its editor was loaded.
        /// </summary>
        public T initialValue()
        {
            return Native.Initial is T ? (T)Native.Initial : default(T);
        }

        /// <summary>
        /// Clears the value, as when the property is unknown; an apply leaves it alone.
        /// </summary>
        public void reset()
        {
            OptionalValue native = Native;
            native.Value = null;
            native.HasValue = false;
            native.Changed = false;
            native.Unset = false;
        }

        internal bool HasMin => Native.Min is IConvertible;

        internal bool HasMax => Native.Max is IConvertible;

        internal object Min => Native.Min;

        internal object Max => Native.Max;

        internal void SetMax(object max)
        {
            Native.Max = max;
        }
    }
}
