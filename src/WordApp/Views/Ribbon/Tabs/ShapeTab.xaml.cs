using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using WordApp.Commands;
using WordApp.Sidebars.LoadSave;
using CommonServiceLocator;
using QuareFen.Office.OfficeSuiteInterop;
using quarefen.office.system;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for ShapeTab.xaml
    /// </summary>
    public partial class ShapeTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab for shape commands; the constructor only loads the markup and adds no
        /// handlers.
        /// </summary>
        public ShapeTab()
        {
            this.InitializeComponent();
        }
    }
}
