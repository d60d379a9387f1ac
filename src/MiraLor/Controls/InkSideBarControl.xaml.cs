using System.Windows;
using System.Windows.Controls;
using TextEditing;

namespace MiraLor.Controls
{
    /// <summary>
    /// The content of the ink sidebar: the pens to draw with, the eraser, and the button that goes back
    /// to selecting objects, all acting on <see cref="InkViewModel"/>.
    /// </summary>
    public partial class InkSideBarControl : UserControl
    {
        public static readonly DependencyProperty InkViewModelProperty =
            DependencyProperty.Register("InkViewModel", typeof(InkViewModel), typeof(InkSideBarControl));

        public InkSideBarControl()
        {
            InitializeComponent();
        }

        public InkViewModel InkViewModel
        {
            get { return (InkViewModel)GetValue(InkViewModelProperty); }
            set { SetValue(InkViewModelProperty, value); }
        }

        private void SelectObjects_Click(object sender, RoutedEventArgs e)
        {
            InkViewModel?.StopInkErasingMode();
            if (InkViewModel != null)
            {
                InkViewModel.InkBrush = null;
            }
        }

        private void Eraser_Click(object sender, RoutedEventArgs e)
        {
            if (InkViewModel == null)
            {
                return;
            }

            if (InkViewModel.PendingEraseInk)
            {
                InkViewModel.StopInkErasingMode();
            }
            else
            {
                InkViewModel.StartInkErasingMode();
            }
        }
    }
}
