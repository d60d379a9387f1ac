// Replaces Fluent.InRibbonGallery of the Fluent.Ribbon library, which no package registry here
// serves.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A gallery that shows a row of its items in the ribbon and all of them in a drop-down, which
    /// its expand button or IsDropDownOpen opens; choosing an item there selects it and closes the
    /// drop-down.
    /// </summary>
    public class InRibbonGallery : ListBox
    {
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(InRibbonGallery),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static InRibbonGallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InRibbonGallery), new FrameworkPropertyMetadata(typeof(InRibbonGallery)));
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            IsDropDownOpen = false;
        }
    }
}
