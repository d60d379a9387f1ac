/*
 * Binds commands for editing a sub-document. After the base bindings, the section, page and column
 * break commands, footnote, endnote and comment insertion, and every column layout command are
 * bound to the inherited DisabledCommand action with the DisableCommand predicate instead of to
 * editor handlers. The table-of-contents commands are bound to the same editor-command handlers
 * and predicates as in MainTextCommonCommands. Each of these bindings carries the ChangeCommand
 * flag.
 */
using WordApp.PageView;
using WordApp.SubDocumentViews;

namespace WordApp.BaseWordView
{
    public class SubDocumentCommands : ViewCommands
    {

        protected override void SetupBindings()
        {
            // The base bindings are registered first; the bindings below come after them.
            base.SetupBindings();

            #region No-op commands disable for the body of the header or the footer

            // Each of these commands gets the same DisabledCommand action and DisableCommand
            // predicate pair.
            BindEditingCommand(WordCommands.InsertSectionBreakNextPage, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsertSectionBreakContinuous, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsertSectionBreakEvenPage, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsertSectionBreakOddPage, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsertPageBreak, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsertColumnBreak, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.WordInsertFootnote, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.WordInsertEndnote, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.WordInsertComment, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);

            BindEditingCommand(WordCommands.ColumnOne, DisabledCommand, DisableCommand, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.ColumnTwo, DisabledCommand, DisableCommand, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.ColumnThree, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.ColumnLeft, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.ColumnRight, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.ColumnEditDialog, DisabledCommand, DisableCommand,
				CommandTypeFlags.ChangeCommand);

            // Read without a null check, so the view model must expose DocumentEditorCommands when
            // these bindings are set up.
            WordDocumentEditorCommands dVM = ViewModel.DocumentEditorCommands;

            BindEditingCommand(WordCommands.InsertTableOfContents, dVM.InsertTableOfContents, dVM.CanInsertTableOfContents, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.UpdateTableOfContents, dVM.UpdateTableOfContents, dVM.CanUpdateTOC, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.DeleteTableOfContents, dVM.DeleteTableOfContents, dVM.CanDeleteTOC, CommandTypeFlags.ChangeCommand);

            #endregion
        }

    }
}
