// Stands in for the native document engine: the native side of a properties editor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace quarefen.wordbe
{
    /// <summary>
    /// One <see cref="OptionalValue"/> per property name, created on first use and loaded from
    /// <see cref="Source"/> (which reads the document: the common value over the selection, or
    /// null for mixed). A value set through a wrapper is marked changed; the EditorView's apply
    /// writes the changed values (<see cref="ChangedValues"/>) into the document.
    /// </summary>
    internal class NativePropertiesEditor
    {
        private Dictionary<string, OptionalValue> _values = new Dictionary<string, OptionalValue>();
        private Dictionary<string, NativePropertiesEditor> _parts = new Dictionary<string, NativePropertiesEditor>();

        /// <summary>
        /// Reads a property's current value from the document; null when unknown or mixed.
        /// </summary>
        public Func<string, object> Source;

        /// <summary>
        /// The properties may be left without a value (a style's properties fall back to the
        /// base style).
        /// </summary>
        public bool Unsetable;

        /// <summary>
        /// The ranges of the properties that have one: name, smallest, largest value.
        /// </summary>
        private static readonly Dictionary<string, object[]> Limits = new Dictionary<string, object[]>
        {
            { "fontSize", new object[] { 1f, 1638f } },
            { "nonCsFontSize", new object[] { 1f, 1638f } },
            { "csFontSize", new object[] { 1f, 1638f } },
            { "lineWidthPointsProperty", new object[] { 0f, 1584f } },
            { "spaceBefore", new object[] { 0f, 31680f } },
            { "spaceAfter", new object[] { 0f, 31680f } },
            { "characterScale", new object[] { 1, 600 } }
        };

        /// <summary>
        /// What the editor works on (the EditorView, a graphic, a style ...), for its apply.
        /// </summary>
        public object Context;

        public NativePropertiesEditor(Func<string, object> source = null, object context = null)
        {
            Source = source;
            Context = context;
        }

        public OptionalValue this[string name]
        {
            get
            {
                OptionalValue value;
                if (!_values.TryGetValue(name, out value))
                {
                    value = new OptionalValue { Unsetable = Unsetable };
                    if (Limits.TryGetValue(name, out object[] limits))
                    {
                        value.Min = limits[0];
                        value.Max = limits[1];
                    }
                    value.Load(Source?.Invoke(name));
                    _values[name] = value;
                }
                return value;
            }
        }

        /// <summary>
        /// A property made of several values (a graphic's size, an arrow end ...): a part editor
        /// whose values load from the source as "name.value".
        /// </summary>
        public NativePropertiesEditor Part(string name)
        {
            NativePropertiesEditor part;
            if (!_parts.TryGetValue(name, out part))
            {
                part = new NativePropertiesEditor(n => Source?.Invoke(name + "." + n), Context) { Unsetable = Unsetable };
                _parts[name] = part;
            }
            return part;
        }

        public IntPtr PartHandle(string name)
        {
            return HandleTable.HandleOf(Part(name));
        }

        /// <summary>
        /// The stable handle of a property's storage (what a property getter answers).
        /// </summary>
        public IntPtr Handle(string name)
        {
            return HandleTable.HandleOf(this[name]);
        }

        /// <summary>
        /// A property setter: copies the value of the optional property behind the handle.
        /// </summary>
        public void Assign(string name, IntPtr valueHandle)
        {
            this[name].CopyFrom(HandleTable.Get<OptionalValue>(valueHandle));
        }

        /// <summary>
        /// Takes over every value of another editor, as changed (a composite property's setter).
        /// </summary>
        public void CopyFrom(NativePropertiesEditor other)
        {
            if (other == null)
            {
                return;
            }
            foreach (KeyValuePair<string, OptionalValue> pair in other._values)
            {
                this[pair.Key].CopyFrom(pair.Value);
            }
            foreach (KeyValuePair<string, NativePropertiesEditor> pair in other._parts)
            {
                Part(pair.Key).CopyFrom(pair.Value);
            }
        }

        public bool IsChanged => _values.Values.Any(v => v.Changed) || _parts.Values.Any(p => p.IsChanged);

        /// <summary>
        /// The changed properties and their values (null: cleared); a part's as "part.name".
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> ChangedValues =>
            _values.Where(p => p.Value.Changed).Select(p => new KeyValuePair<string, object>(p.Key, p.Value.HasValue ? p.Value.Value : null))
                .Concat(_parts.SelectMany(part => part.Value.ChangedValues.Select(p => new KeyValuePair<string, object>(part.Key + "." + p.Key, p.Value))))
                .ToList();

        public IEnumerable<string> Names => _values.Keys.ToList();

        /// <summary>
        /// Forgets every value (the storage objects stay, so wrappers keep working).
        /// </summary>
        public void Reset()
        {
            foreach (OptionalValue value in _values.Values)
            {
                value.Reset();
            }
            foreach (NativePropertiesEditor part in _parts.Values)
            {
                part.Reset();
            }
        }

        /// <summary>
        /// Loads every property again from the source.
        /// </summary>
        public void Refresh()
        {
            foreach (KeyValuePair<string, OptionalValue> pair in _values)
            {
                pair.Value.Load(Source?.Invoke(pair.Key));
            }
            foreach (NativePropertiesEditor part in _parts.Values)
            {
                part.Refresh();
            }
        }

        public void ClearChanged()
        {
            foreach (OptionalValue value in _values.Values)
            {
                value.Changed = false;
            }
            foreach (NativePropertiesEditor part in _parts.Values)
            {
                part.ClearChanged();
            }
        }

        /// <summary>
        /// A copy with its own storage and the same values, source and context.
        /// </summary>
        public NativePropertiesEditor Clone()
        {
            NativePropertiesEditor copy = (NativePropertiesEditor)MemberwiseClone();
            copy._values = _values.ToDictionary(p => p.Key, p => new OptionalValue
            {
                HasValue = p.Value.HasValue, Value = p.Value.Value, Changed = p.Value.Changed, Unset = p.Value.Unset, Unsetable = p.Value.Unsetable,
                Initial = p.Value.Initial, Min = p.Value.Min, Max = p.Value.Max
            });
            copy._parts = _parts.ToDictionary(p => p.Key, p => p.Value.Clone());
            return copy;
        }
    }
}
