/*
 * A menu item whose Header is expected to hold the TOC preview view model; each time the preview
 * view becomes visible, that model is asked to refresh its preview.
 */
using System.Windows;
using System.Windows.Controls;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for TOCPreviewDefaultMenuItem.xaml
    /// </summary>
    public partial class TOCPreviewDefaultMenuItem : MenuItem
    {
        public TOCPreviewDefaultMenuItem()
        {
            InitializeComponent();
        }

        private void TOCPreviewView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue) (Header as TOCPreviewViewModel)?.RefreshTOCPreview();
        }
    }
}
