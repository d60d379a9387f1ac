/*
 * Adds page-view bindings on top of the common main-text ones. SetupBindings makes the bindings
 * that need a WordPagesViewModel in two blocks: select-all and insert commands before
 * base.SetupBindings, and navigation, shapes, comments, watermark, header/footer and table
 * wrapping after it. Text-wrap and page-number bindings sit between the two blocks and depend only
 * on DocumentEditorCommands. BeforeCallAction skips the inherited hook, and so keeps the
 * sub-document edit open, while a header/footer or text box is being edited. The insert helpers
 * cast the view model to WordPagesViewModel and forward to its editor commands.
 */
using System;
using System.Windows.Input;
using DocumentFormat.OpenXml.ExtendedProperties;
using MiraLor;
using MiraLor.ResourceManagement;
using OfficeSuite.Bootstrapper;
using WordApp.PageView;
using WordApp.SubDocumentViews;
using WordApp.ViewModels;
using WordApp.Views;

namespace WordApp.BaseWordView
{
    class MainTextPageViewCommands : MainTextCommonCommands
    {
        #region Setup bindings

        protected override void SetupBindings()
        {
            // The as cast gives null when the view model is not a WordPagesViewModel; both guarded
            // blocks are then skipped.
            WordPagesViewModel pVM = ViewModel as WordPagesViewModel;
            WordBaseView v = View;

            #region for pageView and non-inherited commands

            if (pVM != null)
            {
                // The WPF SelectAll and the suite's own SelectAll both go to SelectAllText and
                // both depend on the main text being editable.
                BindEditingCommand(ApplicationCommands.SelectAll, pVM.SelectAllText, pVM.CanEditMainText,
                    CommandTypeFlags.ReadCommand);
                BindEditingCommand(OfficeCommandsBase.SelectAll, pVM.SelectAllText,
                    pVM.CanEditMainText, CommandTypeFlags.ReadCommand);
                // This predicate takes a command parameter, so a lambda wraps CanEditMainText and
                // ignores the parameter.
                BindEditingCommand(WordCommands.InsertTableXxY, pVM.DocumentEditorCommands.InsertTableCommand,
                    param => pVM.CanEditMainText(), CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertSymbol, pVM.DocumentEditorCommands.InsertSymbol,
                    pVM.CanEditMainText, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertTextWrappingBreak,
                    pVM.DocumentEditorCommands.InsertTextWrappingBreak, pVM.CanEditMainText,
                    CommandTypeFlags.ChangeCommand);
            }

            #endregion

            // Called between the two page-view blocks, so the common bindings are registered after
            // select-all and insert and before navigation and the rest.
            base.SetupBindings();

            WordBasePresenterViewModel pPresenterVM = ViewModel;

            // The same null check as in the base class; without editor commands, the wrap and
            // page-number bindings are skipped.
            if (pPresenterVM.DocumentEditorCommands != null)
            {
                WordDocumentEditorCommands dVM = pPresenterVM.DocumentEditorCommands;

                // The seven wrap commands share SetWrapType and have no can-execute delegate.
                BindEditingCommand(WordCommands.InlineWithText, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.Square, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.Tight, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.Through, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TopAndBottom, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.BehindText, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InFrontOfText, dVM.SetWrapType, CommandTypeFlags.ChangeCommand);

                // Opening the page number dialog depends on the editor's own
                // CanOpenPageNumberDialog check.
                BindEditingCommand(WordCommands.HFPageNumberDialog, dVM.InsertPageNumber, dVM.CanOpenPageNumberDialog,
                    CommandTypeFlags.ChangeCommand);
            }

            #region for pageView and non-inherited commands

            if (pVM != null)
            {
                // Goto and GoToPage both open the same go-to-page dialog.
                BindEditingCommand(WordCommands.Goto, pVM.GoToPageDlg, CommandTypeFlags.LoadingCommand);
                BindEditingCommand(WordCommands.GoToPage, pVM.GoToPageDlg, CommandTypeFlags.LoadingCommand);
                BindEditingCommand(NavigationCommands.FirstPage, pVM.NavigationCommandsFirstPage,
                    CommandTypeFlags.LoadingCommand);
                BindEditingCommand(NavigationCommands.NextPage, pVM.NavigationCommandsNextPage,
                    CommandTypeFlags.LoadingCommand);
                BindEditingCommand(NavigationCommands.PreviousPage, pVM.NavigationCommandsPreviousPage,
                    CommandTypeFlags.LoadingCommand);
                BindEditingCommand(NavigationCommands.LastPage, pVM.NavigationCommandsLastPage,
                    CommandTypeFlags.ReadCommand);

                // These four go through the local wrapper methods below, not straight to the view
                // model.
                BindEditingCommand(WordCommands.InsertShape, InsertShape, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertPicture, InsertImage, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertOnlinePicture, InsertOnlineImage, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.WordInsertTextBox, InsertTextBox, CommandTypeFlags.ChangeCommand);

                // The two forward moves share one predicate, and the two backward moves below
                // share the other.
                BindEditingCommand(OfficeCommandsBase.BringForward, pVM.BringShapeForward,
                    pVM.CanMoveSelectedGraphicForward, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.BringToFront, pVM.BringShapeToFront,
                    pVM.CanMoveSelectedGraphicForward, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.SendBackward, pVM.SendShapeBackward,
                    pVM.CanMoveSelectedGraphicBackward, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.SendToBack, pVM.SendShapeToBack,
                    pVM.CanMoveSelectedGraphicBackward, CommandTypeFlags.ChangeCommand);

                // Flagged ReadCommand; the handler ignores the command parameter.
                BindEditingCommand(WordCommands.EditTextInShape, StartEditTextOfShape, CommandTypeFlags.ReadCommand);

                // Deleting a comment by id depends on CanRemoveComment and on the "Threaded
                // Comment" premium feature.
                BindEditingCommand(WordCommands.DeleteCommentWithId, pVM.DeleteComment, pVM.CanRemoveComment,
                    CommandTypeFlags.ChangeCommand, premiumFeatureId: "Threaded Comment");
                BindEditingCommand(WordCommands.WordInsertFootnote, pVM.InsertFootnote, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.WordInsertEndnote, pVM.InsertEndnote, CommandTypeFlags.ChangeCommand);

                // Insert and remove share the "Add Watermark" premium feature; only remove has a
                // can-execute check.
                BindEditingCommand(WordCommands.InsertWatermark, pVM.DocumentEditorCommands.InsertWatermark,
                    CommandTypeFlags.ChangeCommand, premiumFeatureId: "Add Watermark");
                BindEditingCommand(WordCommands.RemoveWatermark, pVM.DocumentEditorCommands.RemoveWatermark,
                    pVM.DocumentEditorCommands.CanRemoveWatermark, CommandTypeFlags.ChangeCommand,
                    premiumFeatureId: "Add Watermark");

                #region Header & Footer commands

                // The first-page and even/odd toggles have no can-execute delegate;
                // link-to-previous depends on CanLinkToPrevious.
                BindEditingCommand(WordCommands.HFDifferentFirstPage, pVM.ToggleFirstPageHeaderFooter,
                    CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.HFDifferentEvenPage, pVM.ToggleEvenOddPageHeaderFooter,
                    CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.HFLinkToPrevious, pVM.ToggleHeaderFooterLinkToPrevious,
                    pVM.CanLinkToPrevious, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(PageEditHeaderFooterView.OpenHeaderFooter, pVM.OpenHeaderFooter,
                    CommandTypeFlags.ReadCommand);

                BindEditingCommand(WordCommands.WordInsertHeader, pVM.OpenHeader, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.WordInsertFooter, pVM.OpenFooter, CommandTypeFlags.ChangeCommand);

                #endregion

                #region other dialogs

                // Enabled by the view's CanExecuteOnlyInMainText rather than by a view model
                // check.
                BindEditingCommand(WordCommands.Envelopes, pVM.DocumentEditorCommands.OpenEnvelopesDialogCommand, 
                    View.CanExecuteOnlyInMainText, CommandTypeFlags.ChangeCommand);

                # endregion

                #region table group

                // Both table-wrapping bindings pass NoTrackChangesWarning along with the action.
                // Inline also needs TableWrappingInlineEnabled, while floating needs only a
                // selected table in the view.
                BindEditingCommand(WordCommands.TableWrappingInline, 
                    NoTrackChangesWarning, pVM.DocumentEditorCommands.MakeTableInline,
                    TableWrappingInlineEnabled, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.TableWrappingAround,
                    NoTrackChangesWarning, pVM.DocumentEditorCommands.MakeTableFloating,
                    v.IsTableSelected, CommandTypeFlags.ChangeCommand);
                
                #endregion

                #region Threaded comments

                // Three scopes of deletion: the selected comment, every comment in the document,
                // and the comments on one page, each with its own check.
                BindEditingCommand(WordCommands.ReviewDeleteComment, pVM.DeleteSelectedComment, pVM.CanDeleteSelectedComment,
                    CommandTypeFlags.ChangeCommand, premiumFeatureId: "Threaded Comment");
                BindEditingCommand(WordCommands.ReviewDeleteAllComments, pVM.DeleteAllComments, pVM.CanDeleteCommentsInDocument,
                    CommandTypeFlags.ChangeCommand, premiumFeatureId: "Threaded Comment");
                BindEditingCommand(WordCommands.ReviewDeleteAllCommentsForPage, pVM.DeleteCommentsForPage, pVM.CanDeleteCommentsInPage,
                    CommandTypeFlags.ChangeCommand, premiumFeatureId: "Threaded Comment");

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// The command parameter is ignored; the view model call always gets true.
        /// </summary>
        private void StartEditTextOfShape(object obj)
        {
            ViewModel.StartEditTextOfShape(true);
        }

        #endregion
        

        /// <summary>
        /// Common actions to commands
        /// </summary>
        protected override void BeforeCallAction()
        {
            WordPagesViewModel pVM = ViewModel as WordPagesViewModel;

            // While a header/footer or text box is being edited, neither the inherited hook nor
            // StopEditSubDocument runs, so that edit stays open while the command runs.
            if (!pVM.IsEditingHeaderFooter() && !pVM.IsEditingTextBox)
            {
                base.BeforeCallAction();
            }
        }

        #region Insert Object

        /// <summary>
        /// The command parameter is passed through unchanged to the editor commands.
        /// </summary>
        void InsertShape(object param)
        {
            var wordPagesViewModel = (ViewModel as WordPagesViewModel);
            wordPagesViewModel.DocumentEditorCommands.InsertShape(param);
        }

        void InsertTextBox()
        {
            var wordPagesViewModel = (ViewModel as WordPagesViewModel);
            wordPagesViewModel.DocumentEditorCommands.InsertTextBox();
        }


        void InsertImage()
        {
            var wordPagesViewModel = (ViewModel as WordPagesViewModel);
            wordPagesViewModel.DocumentEditorCommands.InsertImage();
        }

        /// <summary>
        /// Forwards to InsertOnlineImages.
        /// </summary>
        void InsertOnlineImage()
        {
            var wordPagesViewModel = (ViewModel as WordPagesViewModel);
            wordPagesViewModel.DocumentEditorCommands.InsertOnlineImages();
        }


        #endregion

        #region table group

        /// <summary>
        /// Both must hold: a table is selected and the view model allows the selected table to be
        /// made inline.
        /// </summary>
        bool TableWrappingInlineEnabled()
        {
            return ViewModel.HasTableSelected && ViewModel.CanMakeSelectedTableInline;
        }

        #endregion
    }
}
