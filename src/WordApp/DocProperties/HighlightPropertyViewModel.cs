using System;
using quarefen.wordbe;
using Color = System.Windows.Media.Color;

namespace WordApp.DocProperties
{
    /// <summary>
    /// The highlight of the selected text. Execute applies the colour given as parameter through
    /// the delegate; LastHighlight is the colour last chosen, shared by all documents, which the
    /// highlight button applies again.
    /// </summary>
    public class HighlightPropertyViewModel : IntPropertyViewModel
    {
        public static readonly string LastHighlightProperty = "LastHighlight";

        private readonly Reference<Color> _lastHighlight;

        public HighlightPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            Action<object> setHighlight, IntOptionalProperty valueGetter, Predicate<object> canSetValue,
            Reference<Color> lastHighlight)
            : base(propertyName, notifyUpdate, setHighlight, valueGetter, canSetValue)
        {
            _lastHighlight = lastHighlight;
        }

        public Color LastHighlight
        {
            get => _lastHighlight.Value;
            set
            {
                if (_lastHighlight.Value != value)
                {
                    _lastHighlight.Value = value;
                    NotifyPropertyChanged(LastHighlightProperty);
                }
            }
        }
    }
}
