/*
 * Registers the header/footer editing commands on top of the base sub-document bindings. Each
 * command is wired to the pages view model or to the editor commands object. Commands that open
 * dialogs or resize are queued on the WPF dispatcher instead of running inside the command
 * handler.
 */
using quarefen.wordbe;
using System;
using WordApp.PageView;
using PageEditHeaderFooterView = WordApp.PageView.PageEditHeaderFooterView;

namespace WordApp.BaseWordView
{
    internal class HeaderFooterSubDocumentCommands : SubDocumentCommands
    {
        protected override void SetupBindings()
        {
            base.SetupBindings();

            // Without an editor commands object, no header/footer command is bound, and only what
            // base.SetupBindings registered remains.
            if (ViewModel.DocumentEditorCommands != null)
            {
                var pagesView = ViewModel.DocumentViewModel.PagesViewModel;
                // Navigation pairs its action with HasNextHeaderFooter or HasPreviousHeaderFooter,
                // in the same shape as RemovePageNumber with IsPageNumberAtCursor below.
                // Navigation and closing are read commands, while dialogs, resizing and
                // page-number removal are change commands.
                this.BindEditingCommand(
                    WordCommands.HFGoToNext,
                    pagesView.GoToNextHeaderFooter,
                    pagesView.HasNextHeaderFooter, CommandTypeFlags.ReadCommand);

                this.BindEditingCommand(
                    WordCommands.HFGoToPrevious,
                    pagesView.GoToPreviousHeaderFooter,
                    pagesView.HasPreviousHeaderFooter, CommandTypeFlags.ReadCommand);

                this.BindEditingCommand(
                    WordCommands.HFPageNumberDialog,
                    OpenPageNumberDialog, CommandTypeFlags.ChangeCommand);

                this.BindEditingCommand(
                    WordCommands.HFPositionDialog,
                    OpenPositionDialog, CommandTypeFlags.ChangeCommand);

                this.BindEditingCommand(
                    WordCommands.HFResize,
                    HeaderFooterResize, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(
                    WordCommands.HFCloseHeaderFooter,
                    pagesView.ReturnToMainTextEdit, CommandTypeFlags.ReadCommand);

                BindEditingCommand(
                    PageEditHeaderFooterView.OpenHeaderFooter,
                    pagesView.OpenHeaderFooter, CommandTypeFlags.ReadCommand);

                BindEditingCommand(
                   WordCommands.RemovePageNumber,
                    ViewModel.RemovePageNumberAtCursor, IsPageNumberAtCursor, CommandTypeFlags.ChangeCommand);
            }
        }

        private bool IsPageNumberAtCursor()
        {
            return ViewModel.IsPageNumberAtCursor;
        }

        /// <summary>
        /// BeginInvoke returns at once, so the dialog opens after the current command dispatch
        /// finishes. Creating the Action reads DocumentEditorCommands now, not when it runs.
        /// </summary>
        private void OpenPageNumberDialog()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(ViewModel.DocumentEditorCommands.InsertPageNumber));
        }

        /// <summary>
        /// The lambda captures param and reads DocumentEditorCommands only when the dispatcher runs
        /// it, unlike OpenPageNumberDialog, which binds its method target immediately.
        /// </summary>
        private void OpenPositionDialog(object param)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.DocumentEditorCommands.EditHeaderFooterPositions(param);
            }));
        }

        private void HeaderFooterResize(object param)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.DocumentEditorCommands.HeaderFooterResize(param);
            }));
        }
    }
}
