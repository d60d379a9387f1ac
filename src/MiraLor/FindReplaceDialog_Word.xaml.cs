/*
 * Hosts the find and replace controls in a dialog window; code can switch its tab, and the find
 * control's close click closes it.
 */
using OfficeSuite.Localization;
using OfficeSuite.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace MiraLor
{
    public partial class FindReplaceDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        public FindReplaceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Negative values leave the current tab selected; other values go to SelectedIndex
        /// unchecked.
        /// </summary>
        public void SetActiveTab(int tab)
        {
            if (tab >= 0)
            {
                xTabcontrol.SelectedIndex = tab;
            }
        }

        private void FindControl_CloseClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
