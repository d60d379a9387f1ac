/*
 * Code-behind for an ItemsControl that only loads its XAML content in the constructor and adds no
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using MiraLor;

namespace WordApp.Views
{
    /// <summary>
    /// Interaction logic for TableStylesList.xaml
    /// </summary>
    public partial class TableStylesList : ItemsControl
    {
        public TableStylesList()
        {
            InitializeComponent();
        }
    }
}
