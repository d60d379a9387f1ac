/*
 * Code-behind for a XAML user control whose constructor only loads its markup. It holds no other
 * logic.
 */
#region Using Directives

using Fluent;

using System.Windows;
using System.Windows.Controls;

#endregion

namespace WordApp.Dialogs.FormatShape
{
    /// <summary>
    /// Interaction logic for ShapeLayoutControl.xaml
    /// </summary>
    public partial class ShapeLayoutControl : UserControl
    {
        public ShapeLayoutControl()
        {
            InitializeComponent();
        }
    }
}
