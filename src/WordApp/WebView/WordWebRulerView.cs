/*
 * Code-behind for a ruler user control; the constructor only loads its XAML markup, and the class
 * has no state or handlers.
 */
using MiraLor;
using quarefen;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;

using Views = WordApp.Views;

namespace WordApp.WebView
{
    /// <summary>
    /// Interaction logic for WordWebRulerView.xaml
    /// </summary>
    public partial class WordWebRulerView : UserControl
    {
        public WordWebRulerView()
        {
            InitializeComponent();
        }

    }
}
