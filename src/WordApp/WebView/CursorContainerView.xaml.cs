/*
 * Code-behind for a user control whose content comes entirely from its XAML markup. The
 * constructor only loads that markup, and the class adds no state, properties or event handlers of
 * its own.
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
using WordApp.ViewModels;

namespace WordApp.WebView
{
    /// <summary>
    /// Interaction logic for CursorContainerView.xaml
    /// </summary>
    public partial class CursorContainerView : UserControl
    {
        public CursorContainerView()
        {
            // Builds the element tree declared in the markup, so none of the control's children
            // exist before this call.
            InitializeComponent();
        }

    }
}
