/*
 * Code-behind for a user control that only loads its XAML content and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using QuareFen.Wpf.Dialogs;
using MiraLor;
using WordApp.Dialogs.StyleEdit.ViewModels;
using OfficeSuite.Localization;

namespace WordApp.Dialogs.StyleEdit.Controls
{
    public partial class NewStyleControl : UserControl
    {
        public NewStyleControl()
        {
            InitializeComponent();
        }
    }
}
