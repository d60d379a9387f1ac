// Replaces Fluent.ComboBox of the Fluent.Ribbon library, which no package registry here serves.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// A ribbon combo box (font, size, zoom ...) with the label the ribbon shows before it.
    /// </summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public static readonly DependencyProperty HeaderProperty = RibbonProperties.HeaderProperty.AddOwner(typeof(ComboBox));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
