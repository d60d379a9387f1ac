/*
 * Binds one optional document colour to WPF colour pickers through several views of the same
 * EditColorOptionalProperty: the raw EditColor, a Media Color, its string form and a ColorItem.
 * Reading translates the stored EditColor into a colour for display, resolving theme colours
 * through the main document's theme when a document is available. Writing stores a new EditColor,
 * records it as the shared last-used colour and calls Update, which re-announces every view.
 * Execute turns whatever a command passes into a WordColorItem and hands its ThemeColor to the
 * delegate, except while Update is running. Static helpers convert between web names, packed
 * integers, Media colours and EditColor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using SysDraw = System.Drawing;
using quarefen.wordbe;
using MiraLor;
using WindowsColor = System.Windows.Media.Color;
using WindowsColors = System.Windows.Media.Colors;
using Wpf = QuareFen.Wpf.Controls;

namespace WordApp.DocProperties
{
    public class ColorPropertyViewModel : AnyPropertyViewModel<EditColorOptionalProperty, EditColor, SetEditColorValueDelegate>
    {
        public WordDocumentViewModel DocumentViewModel { get; }
        public const string AutomaticColorStr = "#FE000000";
        public static readonly string ColorValueSetterProperty = "ColorValueSetter";

        /// <summary>
        /// Parsed once from AutomaticColorStr; MediaColorFromWebName also returns it for null or
        /// empty strings, and TranslateEditColorToColor falls back to it when no colour can be
        /// resolved.
        /// </summary>
        public static WindowsColor AutomaticColor { get; } = MediaColorFromWebName(AutomaticColorStr);
        public static WindowsColor NoColor { get; } = WindowsColor.FromArgb(254, 255, 255, 255);

        private readonly WordColorItem _defaultColor;
        /// <summary>
        /// Holds the last-used colour; every write through WordDocumentViewModelLastColor goes into
        /// this Reference, so anything else sharing the same Reference sees it.
        /// </summary>
        private readonly Reference<WordColorItem> _lastColorRef;
        public WindowsColor? _defaultAutomaticColor;

        protected WordColorItem WordDocumentViewModelLastColor
        {
            get => _lastColorRef.Value;
            set => _lastColorRef.Value = value;
        }

        public override EditColor Value
        {
            get
            {
                if (_valueGetter != null)
                {
                    // An unset property reads as null, and assigning null calls unsetValue, so
                    // null stands for the unset state in both directions.
                    if (!_valueGetter.hasValue())
                        return null;

                    return _valueGetter.value();
                }

                return null;
            }
            set
            {
                if (_valueGetter != null) {
                    if(value == null)
                    {
                        _valueGetter.unsetValue();
                    }
                    else
                    {
                        _valueGetter.setValue(value);
                    }
                }
                    
                Update();
            }
        }

        public string Color
        {
            get => ColorValue.ToString();
            set
            {
                // Only non-null strings that convert to a Media Color are applied; anything else
                // leaves the colour alone.
                if (value != null && ColorConverter.ConvertFromString(value) is WindowsColor color)
                {
                    ColorValue = color;
                }
            }
        }

        public WindowsColor ColorValue
        {
            get
            {
                if (_valueGetter != null)
                {
                    // With no stored value this shows DefaultAutomaticColor; with no property at
                    // all it shows black.
                    if (!_valueGetter.hasValue())
                        return DefaultAutomaticColor;

                    var editColor = _valueGetter.value();

                    if (DocumentViewModel?.MainWordDocument != null)
                        return TranslateEditColorToColor(editColor, DocumentViewModel?.MainWordDocument);

                    // Without a document there is no theme to resolve against, so only RGB colours
                    // are converted and every other type shows as DefaultAutomaticColor.
                    var result = DefaultAutomaticColor;

                    switch (editColor.getType())
                    {
                        case EditColor.ColorType.RGB:
                            result = MediaColorFromWebName(editColor.getWebColor());
                            break;
                    }

                    return result;
                }

                return WindowsColors.Black;
            }
            set
            {
                if (_valueGetter != null)
                {
                    // Picking the default automatic colour stores an empty EditColor rather than
                    // an RGB one; any other colour is stored from its "#AARRGGBB" string. Execute
                    // then forwards the same colour to the delegate.
                    if (value == DefaultAutomaticColor)
                        _valueGetter.setValue(new EditColor());
                    else
                        _valueGetter.setValue(new EditColor(value.ToString()));

                    Execute(value);
                    WordDocumentViewModelLastColor = new WordColorItem(value);
                }

                Update();
            }
        }

        public WordColorItem LastColor
        {
            // Falls back to the default colour item given to the constructor until a last-used
            // colour has been recorded.
            get => WordDocumentViewModelLastColor ?? _defaultColor;
            set
            {
                WordDocumentViewModelLastColor = value;
                NotifyPropertyChanged("LastColor");
            }
        }

        public WindowsColor ColorValueSetter
        {
            get => ColorValue;
            set
            {
                if (_valueGetter != null)
                {
                    // Unlike ColorValue, this setter always stores an RGB EditColor and never
                    // calls Execute, so the delegate is not invoked.
                    _valueGetter.setValue(new EditColor(value.ToString()));
                    WordDocumentViewModelLastColor = new WordColorItem(value);
                }

                Update();
            }
        }

        public Wpf.ColorItem ColorItemSetter
        {
            get
            {
                if (_valueGetter != null && _valueGetter.hasValue())
                {
                    var editColor = _valueGetter.value();

                    if (DocumentViewModel?.MainWordDocument != null)
                    {
                        var color = TranslateEditColorToColor(editColor, DocumentViewModel?.MainWordDocument);
                        return new WordColorItem(editColor, color);
                    }

                    var result = DefaultAutomaticColor;

                    switch (editColor.getType())
                    {
                        case EditColor.ColorType.RGB:
                            result = MediaColorFromWebName(editColor.getWebColor());
                            break;
                    }

                    return new WordColorItem(editColor, result);
                }

                return new WordColorItem(new EditColor(), DefaultAutomaticColor);
            }
            set
            {
                // Skips the write when the item matches the current one; a plain ColorItem is
                // first wrapped in a WordColorItem so its ThemeColor can be stored.
                if (_valueGetter != null && value != null && ColorItemSetter != value)
                {
                    if (value is WordColorItem wordColorItem)
                    {
                        _valueGetter.setValue(wordColorItem.ThemeColor);
                        WordDocumentViewModelLastColor = wordColorItem;
                    }
                    else
                    {
                        var wordColor = new WordColorItem(value.Color);
                        _valueGetter.setValue(wordColor.ThemeColor);
                        WordDocumentViewModelLastColor = wordColor;
                    }

                    Update();
                }
            }
        }

        public bool HasThreeState
        {
            get
            {
                if (_valueGetter != null && _valueGetter.isUnsetable()) return true;
                return false;
            }
        }

        public static WindowsColor colorFromString(string strColor)
        {
            try
            {
                return (WindowsColor)ColorConverter.ConvertFromString(strColor);
            }
            catch
            {
                // Conversion failures are caught and give a default-constructed Color instead of
                // an exception.
                return new WindowsColor();
            }
        }

        public WindowsColor DefaultAutomaticColor
        {
            // Caches AutomaticColor on first read; a value assigned earlier takes its place.
            get => _defaultAutomaticColor ?? (_defaultAutomaticColor = AutomaticColor).Value;
            set => _defaultAutomaticColor = value;
        }

        public ColorPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, SetEditColorValueDelegate t,
            EditColorOptionalProperty valueGetter, WordDocumentViewModel documentViewModel, WordColorItem defaultColorItem, Reference<WordColorItem> lastColorRef,
            Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter ?? new EditColorOptionalProperty(), canSetValue)
        {
            DocumentViewModel = documentViewModel;
            _defaultColor = defaultColorItem;
            _lastColorRef = lastColorRef;
        }

        private bool onUpdating = false;

        public override void Update()
        {
            // The flag stays raised across base.Update and the notifications, so an Execute call
            // made during them skips the delegate and the last-colour write.
            onUpdating = true;
            base.Update();
            NotifyPropertyChanged("ColorItemSetter");
            NotifyPropertyChanged("Color");
            NotifyPropertyChanged("ColorValue");
            NotifyPropertyChanged("LastColor");
            onUpdating = false;
        }

        public override void Execute(object parameter)
        {
            if (!onUpdating && _t != null && parameter != null)
            {
                // A parameter of any other type ends up as WordColorItem.NoColor, as does the
                // AutomaticColorStr string.
                var wordColor = WordColorItem.NoColor;

                if (parameter is WordColorItem wordColorItem)
                    wordColor = wordColorItem;
                else if (parameter is Wpf.ColorItem colorItem)
                    wordColor = new WordColorItem(colorItem);
                else if (parameter is EditColor editColor)
                    wordColor = TranslateEditColorToWordColorItem(editColor, DocumentViewModel?.MainWordDocument);
                else if (parameter is string str)
                    wordColor = str == AutomaticColorStr ? WordColorItem.NoColor : new WordColorItem(MediaColorFromWebName(str));
                else if (parameter is WindowsColor windowsColor)
                    wordColor = new WordColorItem(windowsColor);

                _t(wordColor.ThemeColor);
                WordDocumentViewModelLastColor = wordColor;
            }

            base.Execute(parameter);
        }

        private static string GetColorName(SysDraw.Color color)
        {
            // Scans the public static properties of System.Drawing.Color and returns the name of
            // the first one, in the order GetProperties gives, whose ARGB value equals the input,
            // or an empty string when none does.
            var colorProperties = typeof(SysDraw.Color).GetProperties(BindingFlags.Static | BindingFlags.Public);
            var property = colorProperties.Where(p => ((SysDraw.Color)p.GetValue(null, null)).ToArgb() == color.ToArgb());
            var selectColorValues = property.Select(p => (SysDraw.Color)p.GetValue(null, null));

            if (selectColorValues.Any())
                return selectColorValues.First().Name;

            return string.Empty;
        }

        public static WindowsColor ColorFromInt(uint color)
        {
            // Takes the low byte as blue, then green, red and alpha. Example: 0xFF102030 gives
            // A=255, R=16, G=32, B=48.
            var b = (byte)(color & 0xFF);
            color >>= 8;
            var g = (byte)(color & 0xFF);
            color >>= 8;
            var r = (byte)(color & 0xFF);
            color >>= 8;
            var a = (byte)(color & 0xFF);
            return WindowsColor.FromArgb(a, r, g, b);
        }

        public static int ColorToInt(WindowsColor color)
        {
            // Packs A, R, G and B from the high byte down, so any alpha of 128 or more gives a
            // negative int: A=255, R=16, G=32, B=48 gives 0xFF102030, which is -15720400.
            int val = 0;
            val = (val << 8) + color.A;
            val = (val << 8) + color.R;
            val = (val << 8) + color.G;
            val = (val << 8) + color.B;
            return val;
        }

        public static WindowsColor MediaColorFromWebName(string strColor)
        {
            // Null or empty input maps to AutomaticColor; any other string goes to ColorConverter,
            // which throws when it cannot parse it.
            if (string.IsNullOrEmpty(strColor))
                return AutomaticColor;

            return (WindowsColor)ColorConverter.ConvertFromString(strColor);
        }

        public static WindowsColor TranslateEditColorToColor(EditColor editColor, WBEWordDocument wbeWordDocument)
        {
            return TranslateEditColorToColor(editColor, wbeWordDocument?.getDocumentTheme());
        }

        public static WindowsColor TranslateEditColorToColor(EditColor editColor, WBEDocumentTheme wbeDocumentTheme)
        {
            var result = AutomaticColor;

            // RGB colours use their web string; theme colours are looked up by name, shade and
            // tint in the theme and stay AutomaticColor when there is no theme; every other type
            // stays AutomaticColor.
            switch (editColor.getType())
            {
                case EditColor.ColorType.RGB:
                    result = MediaColorFromWebName(editColor.getWebColor());
                    break;
                case EditColor.ColorType.Theme:
                    if (wbeDocumentTheme != null)
                        result = MediaColorFromWebName(wbeDocumentTheme.getThemeWebColor(editColor.getColorName(), editColor.getShade(), editColor.getTint()));
                    break;
            }

            return result;
        }

        public static WordColorItem TranslateEditColorToWordColorItem(EditColor editColor, WBEWordDocument wbeWordDocument)
        {
            return new WordColorItem(editColor, TranslateEditColorToColor(editColor, wbeWordDocument));
        }

        public static WordColorItem TranslateEditColorToWordColorItem(EditColor editColor, WBEDocumentTheme wbeDocumentTheme)
        {
            return new WordColorItem(editColor, TranslateEditColorToColor(editColor, wbeDocumentTheme));
        }
    }
}
