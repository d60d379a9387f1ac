using System;
using System.Windows;
using System.Windows.Controls;
using MiraLor;
using OfficeSuite.Localization;
using QuareFen.Wpf.Dialogs;
using WordApp.DocProperties;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for PageSetupPropertiesDialog.xaml: the page setup of the section at the
    /// cursor (margins and orientation, paper size and sources) over a SectionPropertiesViewModel
    /// given as DataContext. OK closes with a true result once the section's values fit; "set as
    /// default" also asks the caller to keep them for new documents (SetAsDefault).
    /// </summary>
    public partial class PageSetupPropertiesDialog : DialogWindow
    {
        /// <param name="page">The page shown first: its index (0 margins, 1 paper) or its name
        /// ("Margins", "Paper"); anything else shows the margins.</param>
        public PageSetupPropertiesDialog(object page)
        {
            InitializeComponent();
            xTabs.SelectedItem = PageFor(page);
        }

        public bool SetAsDefault { get; private set; }

        private TabItem PageFor(object page)
        {
            if (page is int index && index >= 0 && index < xTabs.Items.Count)
            {
                return (TabItem)xTabs.Items[index];
            }
            if (page is string name && name.IndexOf("Paper", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return xPaperTab;
            }
            return xMarginsTab;
        }

        private void OnButtonOK(object sender, RoutedEventArgs e)
        {
            // A value typed in a box reaches the view model when the box loses the focus.
            (sender as UIElement)?.Focus();

            if (DataContext is SectionPropertiesViewModel viewModel)
            {
                string message = viewModel.ValidateInput(viewModel.Validate());
                if (!string.IsNullOrEmpty(message))
                {
                    MSMessageBox.Show(message, LocalizersRegistry.Localize("PageSetupDialog_Title"), MSMessageBoxButton.OK, MSMessageBoxImage.Information);
                    return;
                }
            }

            DialogResult = true;
        }

        private void xDefault_Click(object sender, RoutedEventArgs e)
        {
            SetAsDefault = true;
            OnButtonOK(sender, e);
            if (DialogResult != true)
            {
                SetAsDefault = false;
            }
        }
    }
}
