namespace MiraLor
{
    public partial class SymbolDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        /// <summary>
        /// The markup declares no content, so this dialog shows only what the DialogWindow base
        /// provides.
        /// </summary>
        public SymbolDialog()
        {
            InitializeComponent();
        }
    }
}
