// Stands in for the native document engine: a colour as the editors hold it.
using System;
using System.Globalization;

namespace quarefen.wordbe
{
    /// <summary>
    /// A colour of the document: none, automatic, an RGB value (with an opacity) or a theme
    /// colour by name, lightened by a tint or darkened by a shade (0 to 255,
    /// <see cref="NOT_SET_TINT_SHADE"/> for none). Two EditColors are equal when they name the
    /// same colour.
    /// </summary>
    public partial class EditColor
    {
        public const int NOT_SET_TINT_SHADE = -1;

        public enum ColorType
        {
            NONE,
            auto,
            RGB,
            Theme
        }

        private ColorType _type;
        private uint _rgb;
        private string _name = string.Empty;
        private int _tint = NOT_SET_TINT_SHADE;
        private int _shade = NOT_SET_TINT_SHADE;
        private int _opacity = 100;

        /// <summary>
        /// No colour.
        /// </summary>
        public EditColor()
        {
            _type = ColorType.NONE;
        }

        /// <summary>
        /// An RGB colour from 0xAARRGGBB; the alpha gives the opacity.
        /// </summary>
        public EditColor(int argb)
        {
            _type = ColorType.RGB;
            SetArgb(unchecked((uint)argb));
        }

        /// <summary>
        /// A web colour ("#RRGGBB" or "#AARRGGBB"), "auto", or else the name of a theme colour.
        /// </summary>
        public EditColor(string color)
        {
            string text = (color ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                _type = ColorType.NONE;
            }
            else if (string.Equals(text, "auto", StringComparison.OrdinalIgnoreCase))
            {
                _type = ColorType.auto;
            }
            else if (text[0] == '#' && uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                _type = ColorType.RGB;
                SetArgb(text.Length <= 7 ? 0xFF000000u | value : value);
            }
            else
            {
                _type = ColorType.Theme;
                _name = text;
            }
        }

        /// <summary>
        /// A theme colour by name with a tint and a shade.
        /// </summary>
        public EditColor(string name, int tint, int shade)
        {
            _type = ColorType.Theme;
            _name = name ?? string.Empty;
            _tint = tint;
            _shade = shade;
        }

        private void SetArgb(uint argb)
        {
            _rgb = argb & 0xFFFFFF;
            _opacity = (int)Math.Round((argb >> 24) * 100 / 255.0);
        }

        public ColorType getType()
        {
            return _type;
        }

        /// <summary>
        /// The RGB colour as "#RRGGBB"; empty for any other kind.
        /// </summary>
        public string getWebColor()
        {
            return _type == ColorType.RGB ? "#" + _rgb.ToString("X6", CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// The RGB colour as 0xAARRGGBB (opacity as alpha); 0 for any other kind.
        /// </summary>
        internal int Argb => _type == ColorType.RGB ? unchecked((int)(((uint)Math.Round(_opacity * 255 / 100.0) << 24) | _rgb)) : 0;

        public string getColorName()
        {
            return _name;
        }

        public int getTint()
        {
            return _tint;
        }

        public int getShade()
        {
            return _shade;
        }

        /// <summary>
        /// 0 (transparent) to 100 (opaque).
        /// </summary>
        public int getOpacityPercent()
        {
            return _opacity;
        }

        public void setOpacityPercent(int opacity)
        {
            _opacity = Math.Max(0, Math.Min(100, opacity));
        }

        public override bool Equals(object obj)
        {
            EditColor other = obj as EditColor;
            return other != null && other._type == _type && other._rgb == _rgb && other._name == _name
                && other._tint == _tint && other._shade == _shade && other._opacity == _opacity;
        }

        public override int GetHashCode()
        {
            return ((int)_type * 397) ^ (int)_rgb ^ _name.GetHashCode() ^ (_tint << 8) ^ _shade ^ (_opacity << 16);
        }
    }
}
