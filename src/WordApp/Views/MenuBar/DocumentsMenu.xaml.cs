/*
 * Code-behind for the documents menu bar; the constructor only loads the markup that defines its
 * items.
 */
using Prism.Events;
using System.Windows;
using System.Windows.Controls;
using WordApp.Sidebars.PageBorders;

namespace WordApp.Views.MenuBar
{
    /// <summary>
    /// Interaction logic for DocumentsMenu.xaml
    /// </summary>
    public partial class DocumentsMenu : Menu
    {
        public DocumentsMenu()
        {
            this.InitializeComponent();
        }
    }
}
