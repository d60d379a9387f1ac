/*
 * Code-behind for the Table ribbon tab, a menu item whose content comes from markup loaded here.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using CommonServiceLocator;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for TableTab.xaml
    /// </summary>
    public partial class TableTab : MenuItem
    {
        public TableTab()
        {
            this.InitializeComponent();
        }
    }
}
