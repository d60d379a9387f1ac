using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using WordApp.Commands;
using CommonServiceLocator;
using QuareFen.Office.OfficeSuiteInterop;
using QuareFen.Office.MailingTools;
using QuareFen.Office.GUILogic;
using quarefen.office.system;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for TableTab.xaml
    /// </summary>
    public partial class TableTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab for table commands; the constructor only loads the markup, so all bindings
        /// are declared there.
        /// </summary>
        public TableTab()
        {
            this.InitializeComponent();
        }
    }
}
