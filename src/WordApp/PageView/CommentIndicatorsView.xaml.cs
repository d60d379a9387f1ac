using System.Windows.Controls;

namespace WordApp.PageView
{
    /// <summary>
    /// Interaction logic for CommentIndicatorsView.xaml
    /// </summary>
    public partial class CommentIndicatorsView : ItemsControl
    {
        /// <summary>
        /// Loads the XAML item list; the control adds no behaviour of its own.
        /// </summary>
        public CommentIndicatorsView()
        {
            InitializeComponent();
        }
    }
}
