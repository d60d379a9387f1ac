using System.Windows;
using System.Windows.Controls;

namespace MiraLor
{
    /// <summary>
    /// A combo box whose drop-down shows, below its items, a footer such as a line of help or an
    /// extra button.
    /// </summary>
    public class FooterComboBox : ComboBox
    {
        public static readonly DependencyProperty FooterProperty =
            DependencyProperty.Register(nameof(Footer), typeof(object), typeof(FooterComboBox),
                new FrameworkPropertyMetadata(null));

        static FooterComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FooterComboBox), new FrameworkPropertyMetadata(typeof(FooterComboBox)));
        }

        public object Footer
        {
            get { return GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }
    }
}
