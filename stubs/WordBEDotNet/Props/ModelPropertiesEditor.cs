// Stands in for the native document engine: the common part of the editors that read and write the in-memory model.
using System;
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// A properties editor whose values live in a <see cref="NativePropertiesEditor"/>: each
    /// property getter answers a wrapper over the editor's storage for that name, so a value set
    /// through it reads back and is what an apply writes. Values read from the model are brought
    /// to the property's own type (an int property never sees a float from the model).
    /// </summary>
    public class ModelPropertiesEditor : PropertiesEditorBase
    {
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        internal ModelPropertiesEditor(Func<string, object> source, object context) : this(new NativePropertiesEditor(null, context))
        {
            Source = source;
        }

        internal ModelPropertiesEditor(NativePropertiesEditor native) : base(native)
        {
        }

        /// <summary>
        /// Where the values load from; null loads nothing (every property without a value).
        /// </summary>
        internal Func<string, object> Source
        {
            set
            {
                NativeEditor.Source = value == null ? (Func<string, object>)null : name => ToPropertyType(name, value(name));
            }
        }

        internal IntOptionalProperty IntProperty(string name)
        {
            return Property(name, typeof(int), h => new IntOptionalProperty(h, false));
        }

        internal FloatOptionalProperty FloatProperty(string name)
        {
            return Property(name, typeof(float), h => new FloatOptionalProperty(h, false));
        }

        internal BoolOptionalProperty BoolProperty(string name)
        {
            return Property(name, typeof(bool), h => new BoolOptionalProperty(h, false));
        }

        internal StringOptionalProperty StringProperty(string name)
        {
            return Property(name, typeof(string), h => new StringOptionalProperty(h, false));
        }

        internal BorderOptionalProperty BorderProperty(string name)
        {
            return Property(name, typeof(Border), h => new BorderOptionalProperty(h, false));
        }

        /// <summary>
        /// A property setter: takes over the value of the wrapper as changed.
        /// </summary>
        internal void SetProperty(string name, NativeWrapper value)
        {
            NativeEditor.Assign(name, NativeWrapper.getCPtr(value).Handle);
        }

        /// <summary>
        /// The current value of a property, or <paramref name="defaultValue"/> when it has none.
        /// </summary>
        internal T Value<T>(string name, T defaultValue = default(T))
        {
            OptionalValue value = NativeEditor[name];
            return value.HasValue && value.Value is T ? (T)value.Value : defaultValue;
        }

        internal void SetValue(string name, object value)
        {
            NativeEditor[name].Set(value);
        }

        /// <summary>
        /// The changed values, then marks them applied.
        /// </summary>
        internal List<KeyValuePair<string, object>> TakeChanges()
        {
            List<KeyValuePair<string, object>> changes = new List<KeyValuePair<string, object>>(NativeEditor.ChangedValues);
            NativeEditor.ClearChanged();
            return changes;
        }

        /// <summary>
        /// Loads every property again from the source.
        /// </summary>
        internal void Reload()
        {
            NativeEditor.Refresh();
        }

        private T Property<T>(string name, Type type, Func<IntPtr, T> wrap)
        {
            _types[name] = type;
            return wrap(NativeEditor.Handle(name));
        }

        private object ToPropertyType(string name, object value)
        {
            Type type;
            if (value == null || !_types.TryGetValue(name, out type) || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }
    }
}
