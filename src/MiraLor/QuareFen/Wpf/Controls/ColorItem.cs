/*
 * A colour entry whose Color can change, raising PropertyChanged only when the new value differs,
 * while its tooltip is fixed at construction. Equality and the hash code both use only the colour,
 * so items with different tooltips compare equal.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace QuareFen.Wpf.Controls
{
    /// <summary>
    /// One colour of a colour picker: the colour and the tooltip that names it. Two items are equal
    /// when their colours are.
    /// </summary>
    public class ColorItem : INotifyPropertyChanged
    {
        private Color _color;
        private readonly string _toolTipString;

        public ColorItem(Color color, string toolTipString = null)
        {
            _color = color;
            _toolTipString = toolTipString;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged(nameof(Color));
                }
            }
        }

        public string ToolTipString => _toolTipString;

        public override bool Equals(object other)
        {
            // Null or another type gives false; the tooltip takes no part.
            return other is ColorItem item && item._color == _color;
        }

        public override int GetHashCode()
        {
            return _color.GetHashCode();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
