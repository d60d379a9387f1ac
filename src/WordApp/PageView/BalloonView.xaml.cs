using System.Windows.Controls;

namespace WordApp.PageView
{
    /// <summary>
    /// Interaction logic for BalloonView.xaml
    /// </summary>
    public partial class BalloonView : ItemsControl
    {
        public BalloonView()
        {
            this.InitializeComponent();
        }
    }
}
