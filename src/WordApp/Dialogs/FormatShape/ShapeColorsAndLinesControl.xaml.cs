/*
 * Code-behind for a XAML user control. Its constructor only loads the markup, and the class has no
 * logic of its own.
 */
#region Using Directives

using QuareFen.Wpf.Controls;

using System.Windows;
using System.Windows.Controls;

#endregion

namespace WordApp.Dialogs.FormatShape
{
    /// <summary>
    /// Interaction logic for ShapeColorsAndLinesControl.xaml
    /// </summary>
    public partial class ShapeColorsAndLinesControl : UserControl
    {
        public ShapeColorsAndLinesControl()
        {
            InitializeComponent();
        }

    }
}
