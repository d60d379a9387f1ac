// Stands in for the native document engine: one border line (of a paragraph, a table cell or a page).
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// A border: its line style, width in eighths of a point, colour and space from the text.
    /// </summary>
    public class Border
    {
        private BorderStyle _style = BorderStyle.NONE;
        private int _size = 4;
        private EditColor _color = new EditColor();
        private Points _space = new Points(0);

        /// <summary>
        /// The line style (the same as getStyle and setStyle).
        /// </summary>
        public BorderStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// True when the line has the automatic colour.
        /// </summary>
        public bool LineColorAutomatic
        {
            get
            {
                EditColor.ColorType type = _color.getType();
                return type == EditColor.ColorType.NONE || type == EditColor.ColorType.auto;
            }
        }

        /// <summary>
        /// The line width in twips (the size is in eighths of a point: 8 eighths make 20 twips).
        /// </summary>
        public int Width
        {
            get { return _size * 5 / 2; }
            set { _size = value * 2 / 5; }
        }

        public BorderStyle getStyle()
        {
            return _style;
        }

        public void setStyle(BorderStyle style)
        {
            _style = style;
        }

        /// <param name="size">The width in eighths of a point.</param>
        public void setSize(int size)
        {
            _size = size;
        }

        public int getSize()
        {
            return _size;
        }

        public EditColor getColor()
        {
            return _color;
        }

        public void setColor(EditColor color)
        {
            _color = color ?? new EditColor();
        }

        /// <summary>
        /// Sets the colour from an ARGB value; isAuto keeps the automatic colour instead.
        /// </summary>
        public void setColor(int argb, bool isAuto)
        {
            setColor(isAuto ? new EditColor() : new EditColor(argb));
        }

        /// <summary>
        /// The space between the border and the text (or the page edge), in points.
        /// </summary>
        public Points getSpace()
        {
            return _space;
        }

        public void setSpace(Points space)
        {
            _space = space ?? new Points(0);
        }

        public bool equals(Border other)
        {
            return Equals(other);
        }

        public Border clone()
        {
            Border copy = (Border)MemberwiseClone();
            copy._space = new Points(_space.Value);
            return copy;
        }

        /// <summary>
        /// Borders are equal when they draw the same line.
        /// </summary>
        public override bool Equals(object obj)
        {
            Border other = obj as Border;
            return other != null && other._style == _style && other._size == _size && Equals(other._color, _color)
                && other._space.Value == _space.Value;
        }

        public override int GetHashCode()
        {
            return ((int)_style * 397) ^ _size;
        }
    }
}
