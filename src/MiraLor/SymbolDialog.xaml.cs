using System.Windows;
using System.Windows.Input;

namespace MiraLor
{
    public partial class SymbolDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        /// <summary>
        /// Shows the fonts, the characters of the chosen font and the recent symbols of the
        /// SymbolDialogViewModel it gets as DataContext.
        /// </summary>
        public SymbolDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A palette inserts the picked symbol and stays open; a modal dialog closes with a true
        /// result, and the caller reads the pick from the view model.
        /// </summary>
        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SymbolDialogViewModel;
            if (viewModel == null || viewModel.PickedSymbol == SymbolDialogViewModel.NoSymbol)
            {
                return;
            }

            viewModel.InsertPicked();
            if (!viewModel.KeepsOpen)
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Closes without a result: a modal dialog then returns false.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Double-clicking a symbol acts as the Insert button.
        /// </summary>
        private void Symbols_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Insert_Click(sender, e);
        }
    }
}
