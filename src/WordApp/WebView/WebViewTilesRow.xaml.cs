/*
 * Code-behind for an ItemsControl declared in XAML. It adds nothing beyond loading that markup, so
 * the panel, the item templates and the bindings for each generated item all come from the markup
 * and its data context.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

using MiraLor;
using MiraLor.Input;
using MiraLor.Utils;


using Application = System.Windows.Application;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using quarefen;

using Views = WordApp.Views;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using IDispatcher = WordApp.Utils.IDispatcher;

namespace WordApp.WebView
{
    /// <summary>
    /// Interaction logic for WebViewTilesRow.xaml
    /// </summary>
    public partial class WebViewTilesRow : ItemsControl
    {
        public WebViewTilesRow()
        {
            InitializeComponent();
        }

    }
}
