// Stands in for the native document engine: the editor of one level of a list definition.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// One level of a list definition: alignment (0 left, 1 centre, 2 right) and start value as
    /// optional properties, the bullet symbol or picture, and the span properties of its number
    /// (whose font is the bullet's symbol font where they set none).
    /// </summary>
    public class NumberLevelDefinitionEditor : ModelPropertiesEditor
    {
        private readonly NumberDefinitionEditor _owner;
        private readonly int _level;
        private SpanPropertiesEditor _spanEditor;

        internal NumberLevelDefinitionEditor(NumberDefinitionEditor owner, int level) : base(null, owner)
        {
            _owner = owner;
            _level = level;
            Source = name => Store.Get<object>(name);
            _spanEditor = new SpanPropertiesEditor(HandleTable.Add(new NativePropertiesEditor(name => SpanStore.Get<object>(name) ?? (name == "fontName" ? Store.Get<object>("symbolFont") : null) ?? Defaults.SpanValue(name), owner)), true);
        }

        private PropertyStore Store => _owner.Record.Levels[_level];

        private PropertyStore SpanStore => _owner.Record.LevelSpans[_level];

        public IntOptionalProperty alignment => IntProperty("alignment");

        public IntOptionalProperty start => IntProperty("start");

        /// <summary>
        /// The level's <see cref="NumberFormatProperty"/>.
        /// </summary>
        public IntOptionalProperty numberFormat => IntProperty("numberFormat");

        /// <summary>
        /// The number sequence style of the number format dialog (a
        /// <see cref="NumberDefinitionEditor.NumberSequenceStyles"/> value).
        /// </summary>
        public IntOptionalProperty numberSequenceStyle => IntProperty("numberSequenceStyle");

        /// <summary>
        /// The level's text: "%1." shows the level's number (%n that of level n) with a full stop.
        /// </summary>
        public StringOptionalProperty levelText => StringProperty("levelText");

        /// <summary>
        /// What follows the number: a <see cref="ListSuffixProperty"/> value (tab, space, nothing).
        /// </summary>
        public IntOptionalProperty suffix => IntProperty("suffix");

        /// <summary>
        /// The span properties of the level's number or bullet; setting it takes over the values
        /// of the given editor.
        /// </summary>
        public SpanPropertiesEditor spanPropsEditor
        {
            get { return _spanEditor; }
            set { _spanEditor = value; }
        }

        /// <summary>
        /// The bullet's character code, or 0 when the level has a number or a picture.
        /// </summary>
        public int getSymbolCode()
        {
            string text = Value("levelText", Store.Get("levelText", string.Empty));
            return IsBullet && text.Length > 0 ? text[0] : 0;
        }

        public void setNumberingSymbol(int symbol, string fontName)
        {
            SetValue("numberFormat", (int)NumberFormatProperty.BULLET);
            SetValue("levelText", char.ConvertFromUtf32(symbol));
            SetValue("symbolFont", fontName);
            SetValue("pictureBullet", null);
        }

        public bool hasPictureBullet()
        {
            return !string.IsNullOrEmpty(Value<string>("pictureBullet", Store.Get<string>("pictureBullet")));
        }

        public void setPictureBullet(string fileName, string mimeType)
        {
            SetValue("numberFormat", (int)NumberFormatProperty.BULLET);
            SetValue("pictureBullet", fileName);
        }

        /// <summary>
        /// The level's first number as the list shows it ("1.", "a)", the bullet ...).
        /// </summary>
        public string getNumberingStylePreviewText()
        {
            Commit();
            return NumberFormatter.LevelText(_owner.Record, _level);
        }

        /// <summary>
        /// Writes the values set through this editor into the definition.
        /// </summary>
        internal void Commit()
        {
            foreach (KeyValuePair<string, object> change in TakeChanges())
            {
                Store.Set(change.Key, change.Value);
            }
            if (!ReferenceEquals(_spanEditor, null))
            {
                foreach (KeyValuePair<string, object> change in _spanEditor.NativeEditor.ChangedValues)
                {
                    SpanStore.Set(change.Key, change.Value);
                }
                _spanEditor.NativeEditor.ClearChanged();
            }
        }

        private bool IsBullet => Value("numberFormat", Store.Get("numberFormat", 0)) == (int)NumberFormatProperty.BULLET;

        /// <summary>
        /// Two level editors are equal when their levels are defined the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            NumberLevelDefinitionEditor other = obj as NumberLevelDefinitionEditor;
            if (other == null)
            {
                return false;
            }
            Commit();
            other.Commit();
            return Store.SameAs(other.Store);
        }

        public override int GetHashCode()
        {
            return Store.Get("levelText", string.Empty).GetHashCode() ^ Store.Get("numberFormat", 0);
        }
    }
}
