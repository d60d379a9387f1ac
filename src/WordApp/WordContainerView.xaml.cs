using System.Windows;
using System.Windows.Controls;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for WordContainerView.xaml
    /// </summary>
    public partial class WordContainerView : UserControl
    {
        public WordContainerView()
        {
            // This loads the XAML, which declares no content, so the view starts empty.
            InitializeComponent();
        }
    }
}
