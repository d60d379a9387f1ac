using WordApp.DocProperties;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for ParagraphLines.xaml
    /// </summary>
    public partial class ParagraphLines
    {
        /// <summary>
        /// Only loads the XAML; the checkboxes have no code-behind.
        /// </summary>
        public ParagraphLines()
        {
            InitializeComponent();
        }
    }
}
