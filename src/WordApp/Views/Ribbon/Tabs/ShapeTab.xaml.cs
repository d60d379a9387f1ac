/*
 * Code-behind for the Shape ribbon tab, a menu item whose content comes from markup loaded here.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using CommonServiceLocator;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for ShapeTab.xaml
    /// </summary>
    public partial class ShapeTab : MenuItem
    {
        public ShapeTab()
        {
            this.InitializeComponent();
        }
    }
}
