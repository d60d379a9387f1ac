using quarefen.wordbe;
using QuareFen.Logging;
using System;

namespace WordApp.DocProperties
{
    /// <summary>
    /// This is a viewmodel for a string type property.
    /// </summary>
    public class StringPropertyViewModel : AnyPropertyViewModel<StringOptionalProperty, string, Action<string>>
    {
        /// <summary>
        /// Create a StringPropertyViewModel
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="notifyUpdate">document class that has the updateViewModels method</param>
        /// <param name="t">the delegate to be called when the button is clicked. Its parameter is the same as the ValueGetter Value parameter.</param>
        /// <param name="valueGetter">object that can return a value/set a value</param>
        public StringPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, Action<string>
            t, StringOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
        }

        /// <summary>
        /// Returns Value from StringOptionalProperty
        /// sets Value from dialog
        /// </summary>
        public override string Value
        {
            get
            {
                // A property with no value, or no getter, reads as null.
                return _valueGetter?.hasValue() ?? false ? _valueGetter.value() : null;
            }
            set
            {
                if (_valueGetter != null)
                {
                    // An empty or null string clears the property rather than storing an empty
                    // value.
                    if (string.IsNullOrEmpty(value))
                        _valueGetter.unsetValue();
                    else
                    {
                        _valueGetter.setValue(value);
                        Log.WriteRelease(nameof(StringPropertyViewModel), "FFFFFontName: {0}.", value);
                    }
                }

                // Refresh runs even when there is no getter, so bound views still re-read.
                Update();
            }
        }

        /// <summary>
        /// take parameter from the dialog and set the Value property
        /// </summary>
        /// <param name="parameter">string only for editting this dialog</param>
        public override void Execute(object parameter)
        {
            // The delegate only gets string parameters; anything else goes straight to the base
            // handling.
            if (_t != null && parameter != null && parameter is string)
            {
                // call the delegate to be set by the dialog.
                _t(parameter as string);
            }

            base.Execute(parameter);
        }
    }
}
