// Replaces Fluent.Gallery of the Fluent.Ribbon library, which no package registry here serves.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A selectable grid of items (styles, colours, shapes ...), wrapped in rows.
    /// </summary>
    public class Gallery : ListBox
    {
        static Gallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Gallery), new FrameworkPropertyMetadata(typeof(Gallery)));
        }
    }
}
