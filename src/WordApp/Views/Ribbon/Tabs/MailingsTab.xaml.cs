/*
 * Code-behind for the Mailings ribbon tab, a menu item whose content comes from markup loaded
 * here.
 */
using CommonServiceLocator;
using quarefen.wordbe;
using System.Windows;
using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for MailingsTab.xaml
    /// </summary>
    public partial class MailingsTab : MenuItem
    {
        public MailingsTab()
        {
            InitializeComponent();
        }
    }
}
