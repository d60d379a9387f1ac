using System.Windows.Controls;

namespace WordApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for DesignTab.xaml
    /// </summary>
    public partial class DesignTab : MenuItem
    {
        /// <summary>
        /// Ribbon tab whose content and commands live in its markup.
        /// </summary>
        public DesignTab()
        {
            InitializeComponent();
        }
    }
}
