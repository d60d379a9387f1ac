/*
 * Code-behind for the View ribbon tab; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for ViewTab.xaml
    /// </summary>
    public partial class ViewTab : MenuItem
    {
        public ViewTab()
        {
            InitializeComponent();
        }
    }
}
