/*
 * Binds the editing commands shared by main-text views to handlers on the editor commands object:
 * section, page and column breaks, page size, margins and orientation, column layouts, the page
 * setup dialog and table of contents. The bindings are made only when the presenter view model
 * exposes DocumentEditorCommands. Subclasses call base.SetupBindings and add their own bindings
 * around it. BeforeCallAction, a hook inherited from ViewCommands, first runs the inherited hook
 * and then closes any open sub-document edit, so the bound command acts on the main text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DocumentFormat.OpenXml.Vml;
using MiraLor;
using MiraLor.ResourceManagement;
using WordApp.PageView;
using WordApp.SubDocumentViews;
using WordApp.ViewModels;

namespace WordApp.BaseWordView
{
    public class MainTextCommonCommands : ViewCommands
    {
        #region Setup bindings

        protected override void SetupBindings()
        {
            base.SetupBindings();

            WordBasePresenterViewModel pVM = ViewModel;

            // With no editor commands object, this method makes none of its own bindings and the
            // commands keep only what the base class bound.
            if (pVM.DocumentEditorCommands != null)
            {
                WordDocumentEditorCommands dVM = pVM.DocumentEditorCommands;

                // All six break commands share CanInsertBreak, so they are enabled only while the
                // caret is outside a table and the main text can be edited.
                BindEditingCommand(WordCommands.InsertSectionBreakNextPage, dVM.InsertSectionBreakNextPage,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertSectionBreakContinuous, dVM.InsertSectionBreakContinuous,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertSectionBreakEvenPage, dVM.InsertSectionBreakEvenPage,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertSectionBreakOddPage, dVM.InsertSectionBreakOddPage,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertPageBreak, dVM.InsertPageBreak,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertColumnBreak, dVM.InsertColumnBreak,
                    CanInsertBreak, CommandTypeFlags.ChangeCommand);

                // share code between editing and preview layout tab
                BindEditingCommand(WordCommands.LayoutMenuPageSize, dVM.SetPageSize,
                    CommandTypeFlags.CanExecuteInPrintPreview);
                // Like page size, the margin and orientation commands have no can-execute delegate
                // and carry CanExecuteInPrintPreview instead of ChangeCommand.
                BindEditingCommand(WordCommands.LayoutMenuCustomMargin, dVM.SetPageMargin,
                    CommandTypeFlags.CanExecuteInPrintPreview);
                BindEditingCommand(WordCommands.LayoutMenuPortrait, dVM.PageSetupOrientationPortrait,
                    CommandTypeFlags.CanExecuteInPrintPreview);
                BindEditingCommand(WordCommands.LayoutMenuLandscape, dVM.PageSetupOrientationLandscape,
                    CommandTypeFlags.CanExecuteInPrintPreview);

                // All column commands go to one handler and share the "Column Actions" premium feature,
                // so the handler has to tell them apart by the command or parameter it receives.
                BindEditingCommand(WordCommands.ColumnOne, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");
                BindEditingCommand(WordCommands.ColumnTwo, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");
                BindEditingCommand(WordCommands.ColumnThree, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");
                BindEditingCommand(WordCommands.ColumnLeft, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");
                BindEditingCommand(WordCommands.ColumnRight, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");
                BindEditingCommand(WordCommands.ColumnEditDialog, dVM.SetPredefinedColumn, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Column Actions");

                // This handler is on the presenter view model, not on the editor commands object
                // like the rest.
                BindEditingCommand(WordCommands.OpenPageSetupDialogContextMenu, pVM.OpenPageSetupPropertiesDialog,
                    CommandTypeFlags.CanExecuteInPrintPreview);

                // SubDocumentCommands binds the same three table-of-contents handlers and
                // predicates, so these commands behave the same inside a sub-document.
                BindEditingCommand(WordCommands.InsertTableOfContents, dVM.InsertTableOfContents,
                    dVM.CanInsertTableOfContents, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.UpdateTableOfContents, dVM.UpdateTableOfContents, dVM.CanUpdateTOC, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.DeleteTableOfContents, dVM.DeleteTableOfContents, dVM.CanDeleteTOC, CommandTypeFlags.ChangeCommand);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Both checks must pass: with the caret in a table cell this returns false however
        /// editable the text is.
        /// </summary>
        bool CanInsertBreak()
        {
            return View.IsOutsideTable() && ViewModel.CanEditMainText();
        }

        # endregion

        /// <summary>
        /// Does nothing unless a sub-document view model exists; when one does, the main text view
        /// model is asked to stop editing it, passing true.
        /// </summary>
        protected void StopEditSubDocument()
        {
            if (ViewModel.DocumentViewModel.SubTextViewModel != null)
            {
                ViewModel.DocumentViewModel.MainTextViewModel.StopEditSubDocument(true);
            }
        }

        /// <summary>
        /// Common actions to commands
        /// </summary>
        protected override void BeforeCallAction()
        {
            base.BeforeCallAction();
            // Runs after the inherited hook, so the sub-document is closed before the command's
            // action runs.
            StopEditSubDocument();
        }

    }
}
