/*
 * Builds the table of ribbon control descriptors for the word-processing commands. The
 * InitializeCommandDescriptors override adds each entry to ControlsManager through AddDescriptor,
 * keyed by a string. Each entry is a RibbonControlDescriptor made from nine positional arguments:
 * the key again, seven optional strings, and a closing boolean. Strings at positions two to five
 * and eight mostly follow a fixed prefix plus name pattern, and positions six and seven usually
 * hold a name and the same name with "_large" appended. Many entries share strings with each
 * other. The method keeps no state of its own; InitAutomaticDescriptors is called once, after
 * every explicit entry has been added.
 */
using System.Windows;
using System.Windows.Controls;
using MiraLor.ResourceManagement;

namespace WordApp
{
    public partial class WordCommands : MiraLor.ResourceManagement.OfficeCommandsBase
    {
        #region InitializeCommandDescriptors

        /// <summary>
        /// Runs straight through, with no branches or loops, so every descriptor below is added on
        /// every call in the order written. Each call passes its key to AddDescriptor and passes
        /// the same string again as the first constructor argument. No key appears twice in this
        /// method, so how ControlsManager handles a repeated key never comes up here. Anyone adding
        /// an entry must keep all nine arguments in order, because they are positional. A swapped
        /// pair of strings would still compile and would only go wrong at run time.
        /// </summary>
        public override void InitializeCommandDescriptors()
        {
            // Opens a block of seven entries that share one shape: positions two, three, six and
            // seven are null, and the closing flag is false. For "EditMenu", positions four, five
            // and eight are "btEditMenu", "miEditMenu" and "atEditMenu": the key with a prefix
            // added. The first fourteen calls in the method all pass false. After them, only
            // TableOfContentsMenu and ReviewDeleteCommentMenu do.
            ControlsManager.AddDescriptor("EditMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
              "EditMenu", null, null, "btEditMenu", "miEditMenu", null, null, "atEditMenu", false));
            ControlsManager.AddDescriptor("InsertMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertMenu", null, null, "btInsertMenu", "miInsertMenu", null, null, "atInsertMenu", false));
            ControlsManager.AddDescriptor("DesignMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "DesignMenu", null, null, null, "miDesignMenu", null, null, null, false));
            ControlsManager.AddDescriptor("PageLayoutMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageLayoutMenu", null, null, "btPageLayoutMenu", "miPageLayoutMenu", null, null, "atPageLayoutMenu", false));
            ControlsManager.AddDescriptor("ReviewMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewMenu", null, null, "btReviewMenu", "miReviewMenu", null, null, "atReviewMenu", false));
            ControlsManager.AddDescriptor("ViewMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ViewMenu", null, null, "btViewMenu", "miViewMenu", null, null, "atViewMenu", false));
            ControlsManager.AddDescriptor("TableMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableMenu", null, null, "btTableMenu", "miTableMenu", null, null, "atTableMenu", false));


			// Starts a five-entry group in which positions four and five hold the same "mi"
			// string, and positions six and seven hold the key and the key plus "_large". For
			// "SectionBreaksMenu" that gives "miSectionBreaksMenu" twice, then "SectionBreaksMenu"
			// and "SectionBreaksMenu_large". Positions two and three stay null. Every entry in the
			// group still closes with false.
			ControlsManager.AddDescriptor("SectionBreaksMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "SectionBreaksMenu", null, null,
                "miSectionBreaksMenu", "miSectionBreaksMenu",
                "SectionBreaksMenu", "SectionBreaksMenu_large",
                "atSectionBreaksMenu", false));
            ControlsManager.AddDescriptor("PageBreaksMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBreaksMenu", null, null,
                "miPageBreaksMenu", "miPageBreaksMenu",
                "PageBreaksMenu", "PageBreaksMenu_large",
                "atPageBreaksMenu", false));
            // The three LayoutMenu entries keep the same five-string shape as the break menus
            // above. Their keys carry "Menu" in the middle rather than at the end, so each derived
            // string is built from the whole key: for example "miLayoutMenuMargins" and
            // "LayoutMenuMargins_large".
            ControlsManager.AddDescriptor("LayoutMenuMargins", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LayoutMenuMargins", null, null,
                "miLayoutMenuMargins", "miLayoutMenuMargins",
                "LayoutMenuMargins", "LayoutMenuMargins_large",
                "atLayoutMenuMargins", false));
            ControlsManager.AddDescriptor("LayoutMenuOrientation", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LayoutMenuOrientation", null, null,
                "miLayoutMenuOrientation", "miLayoutMenuOrientation",
                "LayoutMenuOrientation", "LayoutMenuOrientation_large",
                "atLayoutMenuOrientation", false));
            ControlsManager.AddDescriptor("LayoutMenuSize", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LayoutMenuSize", null, null,
                "miLayoutMenuSize", "miLayoutMenuSize",
                "LayoutMenuSize", "LayoutMenuSize_large",
                "atLayoutMenuSize", false));

            // ReviewRevisionMarkups and PageColorMenu repeat the break-menu shape, with the "mi"
            // string twice and a key and "_large" pair. PageColorMenu is the fourteenth and last
            // entry in the opening run that passes false.
            ControlsManager.AddDescriptor("ReviewRevisionMarkups", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewRevisionMarkups", null, null,
                "miReviewRevisionMarkups", "miReviewRevisionMarkups",
                "ReviewRevisionMarkups", "ReviewRevisionMarkups_large",
                "atReviewRevisionMarkups", false));
            ControlsManager.AddDescriptor("PageColorMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageColorMenu", null, null,
                "miPageColorMenu", "miPageColorMenu", "PageColorMenu", "PageColorMenu_large", 
                "atPageColorMenu", false));

            // The first entry that passes true. It is also the first to fill positions two and
            // three, with "tt" and "td" plus the key. Positions six and seven are null here.
            // HFDifferentEvenPage, next, follows the same pattern exactly.
            ControlsManager.AddDescriptor("HFDifferentFirstPage", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "HFDifferentFirstPage", "ttHFDifferentFirstPage", "tdHFDifferentFirstPage",
                "btHFDifferentFirstPage", "miHFDifferentFirstPage",
                null, null,
                "atHFDifferentFirstPage", true));
            ControlsManager.AddDescriptor("HFDifferentEvenPage", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "HFDifferentEvenPage", "ttHFDifferentEvenPage", "tdHFDifferentEvenPage",
                "btHFDifferentEvenPage", "miHFDifferentEvenPage",
                null, null,
                "atHFDifferentEvenPage", true));
            // The five Column entries leave positions four and eight null but fill position five
            // and the key and "_large" pair. ColumnOne gives "miColumnOne", "ColumnOne" and
            // "ColumnOne_large", and ColumnTwo, ColumnThree, ColumnLeft and ColumnRight vary only
            // the key.
            ControlsManager.AddDescriptor("ColumnOne", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnOne", "ttColumnOne", "tdColumnOne",
                null, "miColumnOne",
                "ColumnOne", "ColumnOne_large",
                null, true));
            ControlsManager.AddDescriptor("ColumnTwo", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnTwo", "ttColumnTwo", "tdColumnTwo",
                null, "miColumnTwo",
                "ColumnTwo", "ColumnTwo_large",
                null, true));
            ControlsManager.AddDescriptor("ColumnThree", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnThree", "ttColumnThree", "tdColumnThree",
                null, "miColumnThree",
                "ColumnThree", "ColumnThree_large",
                null, true));
            ControlsManager.AddDescriptor("ColumnLeft", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnLeft", "ttColumnLeft", "tdColumnLeft",
                null, "miColumnLeft",
                "ColumnLeft", "ColumnLeft_large",
                null, true));
            ControlsManager.AddDescriptor("ColumnRight", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnRight", "ttColumnRight", "tdColumnRight",
                null, "miColumnRight",
                "ColumnRight", "ColumnRight_large",
                null, true));
            // Positions six and seven do not come from the key here: "ArrangeShape" uses "Arrange"
            // and "Arrange_large". The other five strings are the key with its usual prefixes.
            ControlsManager.AddDescriptor("ArrangeShape", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ArrangeShape", "ttArrangeShape", "tdArrangeShape",
                "btArrangeShape", "miArrangeShape",
                "Arrange", "Arrange_large",
                "atArrangeShape", true));
            // Position four is the bare key, "ParagraphDecreaseIndent", with no prefix, and
            // position seven is null, so only the plain string is given for the six and seven
            // pair. ParagraphIncreaseIndent, next, mirrors this shape.
            ControlsManager.AddDescriptor("ParagraphDecreaseIndent", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ParagraphDecreaseIndent", "ttParagraphDecreaseIndent", "tdParagraphDecreaseIndent",
                "ParagraphDecreaseIndent", "miParagraphDecreaseIndent",
                "ParagraphDecreaseIndent", null,
                "atParagraphDecreaseIndent", true));
            ControlsManager.AddDescriptor("ParagraphIncreaseIndent", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ParagraphIncreaseIndent", "ttParagraphIncreaseIndent", "tdParagraphIncreaseIndent",
                "ParagraphIncreaseIndent", "miParagraphIncreaseIndent",
                "ParagraphIncreaseIndent", null,
                "atParagraphIncreaseIndent", true));
            // Positions two, three and eight are null, while four, five, six and seven are filled.
            // The undo and redo entries that follow fill positions two and three but still leave
            // position eight null.
            ControlsManager.AddDescriptor("AutoCorrectButton", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AutoCorrectButton", null, null,
                "btAutoCorrectButton", "miAutoCorrectButton",
                "AutoCorrectButton", "AutoCorrectButton_large",
                null, true));
            // Positions six and seven here are "UndoLastAction" and "UndoLastAction_large", not
            // strings built from the key. Six entries in this method use that pair and six others
            // use "RedoLastAction", so changing either string affects all of the matching entries
            // at once.
            ControlsManager.AddDescriptor("ChangeBackAutoCorrect", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeBackAutoCorrect", "ttChangeBackAutoCorrect", "tdChangeBackAutoCorrect",
                "btChangeBackAutoCorrect", "miChangeBackAutoCorrect",
                "UndoLastAction", "UndoLastAction_large",
                null, true));
            // The only entry in the autocorrect run with positions six, seven and eight all null.
            // Only the key and positions two to five are filled.
            ControlsManager.AddDescriptor("StopAutoCorrect", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "StopAutoCorrect", "ttStopAutoCorrect", "tdStopAutoCorrect",
                "btStopAutoCorrect", "miStopAutoCorrect",
                null, null,
                null, true));
            ControlsManager.AddDescriptor("RedoAutoCorrect", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoAutoCorrect", "ttRedoAutoCorrect", "tdRedoAutoCorrect",
                "btRedoAutoCorrect", "miRedoAutoCorrect",
                "RedoLastAction", "RedoLastAction_large",
                null, true));
            // The hyperlink undo and redo pair reuses the shared Undo and Redo strings at
            // positions six and seven. Unlike the autocorrect entries around it, it also fills
            // position eight with "atChangeBackHyperlink" and "atRedoHyperlink".
            ControlsManager.AddDescriptor("ChangeBackHyperlink", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeBackHyperlink", "ttChangeBackHyperlink", "tdChangeBackHyperlink",
                "btChangeBackHyperlink", "miChangeBackHyperlink",
                "UndoLastAction", "UndoLastAction_large",
                "atChangeBackHyperlink", true));
            ControlsManager.AddDescriptor("RedoHyperlink", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoHyperlink", "ttRedoHyperlink", "tdRedoHyperlink",
                "btRedoHyperlink", "miRedoHyperlink",
                "RedoLastAction", "RedoLastAction_large",
                "atRedoHyperlink", true));
            // Starts four matching Undo/Redo pairs, for capitalization, numbering, bullets and
            // continue-list. Each Undo entry takes "UndoLastAction" and each Redo entry takes
            // "RedoLastAction" at positions six and seven, and position eight is null in all eight
            // of these entries.
            ControlsManager.AddDescriptor("UndoAutoCapitalization", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UndoAutoCapitalization", "ttUndoAutoCapitalization", "tdUndoAutoCapitalization",
                "btUndoAutoCapitalization", "miUndoAutoCapitalization",
                "UndoLastAction", "UndoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("RedoAutoCapitalization", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoAutoCapitalization", "ttRedoAutoCapitalization", "tdRedoAutoCapitalization",
                "btRedoAutoCapitalization", "miRedoAutoCapitalization",
                "RedoLastAction", "RedoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("UndoAutomaticNumbering", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UndoAutomaticNumbering", "ttUndoAutomaticNumbering", "tdUndoAutomaticNumbering",
                "btUndoAutomaticNumbering", "miUndoAutomaticNumbering",
                "UndoLastAction", "UndoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("RedoAutomaticNumbering", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoAutomaticNumbering", "ttRedoAutomaticNumbering", "tdRedoAutomaticNumbering",
                "btRedoAutomaticNumbering", "miRedoAutomaticNumbering",
                "RedoLastAction", "RedoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("UndoAutomaticBullets", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UndoAutomaticBullets", "ttUndoAutomaticBullets", "tdUndoAutomaticBullets",
                "btUndoAutomaticBullets", "miUndoAutomaticBullets",
                "UndoLastAction", "UndoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("RedoAutomaticBullets", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoAutomaticBullets", "ttRedoAutomaticBullets", "tdRedoAutomaticBullets",
                "btRedoAutomaticBullets", "miRedoAutomaticBullets",
                "RedoLastAction", "RedoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("UndoAutomaticContinueList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UndoAutomaticContinueList", "ttUndoAutomaticContinueList", "tdUndoAutomaticContinueList",
                "btUndoAutomaticContinueList", "miUndoAutomaticContinueList",
                "UndoLastAction", "UndoLastAction_large",
                null, true));
            ControlsManager.AddDescriptor("RedoAutomaticContinueList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RedoAutomaticContinueList", "ttRedoAutomaticContinueList", "tdRedoAutomaticContinueList",
                "btRedoAutomaticContinueList", "miRedoAutomaticContinueList",
                "RedoLastAction", "RedoLastAction_large",
                null, true));
            // Starts the paste-formatting entries. Each one fills the key, positions two to five
            // and position eight, and leaves six and seven null. For PasteUseThemeFormatting that
            // gives "ttPasteUseThemeFormatting", "tdPasteUseThemeFormatting",
            // "btPasteUseThemeFormatting", "miPasteUseThemeFormatting" and
            // "atPasteUseThemeFormatting".
            ControlsManager.AddDescriptor("PasteUseThemeFormatting", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteUseThemeFormatting", "ttPasteUseThemeFormatting", "tdPasteUseThemeFormatting",
                "btPasteUseThemeFormatting", "miPasteUseThemeFormatting",
                null, null,
                "atPasteUseThemeFormatting", true));
            ControlsManager.AddDescriptor("PasteKeepSourceFormatting", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteKeepSourceFormatting", "ttPasteKeepSourceFormatting", "tdPasteKeepSourceFormatting",
                "btPasteKeepSourceFormatting", "miPasteKeepSourceFormatting",
                null, null,
                "atPasteKeepSourceFormatting", true));
            ControlsManager.AddDescriptor("PasteMergeFormatting", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteMergeFormatting", "ttPasteMergeFormatting", "tdPasteMergeFormatting",
                "btPasteMergeFormatting", "miPasteMergeFormatting",
                null, null,
                "atPasteMergeFormatting", true));
            ControlsManager.AddDescriptor("PastePicture", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PastePicture", "ttPastePicture", "tdPastePicture",
                "btPastePicture", "miPastePicture",
                null, null,
                "atPastePicture", true));
            ControlsManager.AddDescriptor("PasteKeepTextOnly", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteKeepTextOnly", "ttPasteKeepTextOnly", "tdPasteKeepTextOnly",
                "btPasteKeepTextOnly", "miPasteKeepTextOnly",
                null, null,
                "atPasteKeepTextOnly", true));
            // HFCloseHeaderFooter sits among the paste entries and has exactly their shape, with
            // six and seven null and every other string derived from the key.
            ControlsManager.AddDescriptor("HFCloseHeaderFooter", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "HFCloseHeaderFooter", "ttHFCloseHeaderFooter", "tdHFCloseHeaderFooter",
                "btHFCloseHeaderFooter", "miHFCloseHeaderFooter",
                null, null,
                "atHFCloseHeaderFooter", true));
            // The four list-paste entries (new, continue, merge, don't merge) repeat the paste
            // shape without exception. Each one changes only the name after the prefix.
            ControlsManager.AddDescriptor("PasteNewList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteNewList", "ttPasteNewList", "tdPasteNewList",
                "btPasteNewList", "miPasteNewList",
                null, null,
                "atPasteNewList", true));
            ControlsManager.AddDescriptor("PasteContinueList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteContinueList", "ttPasteContinueList", "tdPasteContinueList",
                "btPasteContinueList", "miPasteContinueList",
                null, null,
                "atPasteContinueList", true));
            ControlsManager.AddDescriptor("PasteMergeList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteMergeList", "ttPasteMergeList", "tdPasteMergeList",
                "btPasteMergeList", "miPasteMergeList",
                null, null,
                "atPasteMergeList", true));
            ControlsManager.AddDescriptor("PasteDontMergeList", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteDontMergeList", "ttPasteDontMergeList", "tdPasteDontMergeList",
                "btPasteDontMergeList", "miPasteDontMergeList",
                null, null,
                "atPasteDontMergeList", true));
            // The five ChangeCase entries share the paste shape too: positions six and seven are
            // null, and the other strings carry the full key, such as "atChangeCaseToggleCase".
            ControlsManager.AddDescriptor("ChangeCaseSentenceCase", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeCaseSentenceCase", "ttChangeCaseSentenceCase", "tdChangeCaseSentenceCase",
                "btChangeCaseSentenceCase", "miChangeCaseSentenceCase",
                null, null,
                "atChangeCaseSentenceCase", true));
            ControlsManager.AddDescriptor("ChangeCaseLowerCase", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeCaseLowerCase", "ttChangeCaseLowerCase", "tdChangeCaseLowerCase",
                "btChangeCaseLowerCase", "miChangeCaseLowerCase",
                null, null,
                "atChangeCaseLowerCase", true));
            ControlsManager.AddDescriptor("ChangeCaseUpperCase", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeCaseUpperCase", "ttChangeCaseUpperCase", "tdChangeCaseUpperCase",
                "btChangeCaseUpperCase", "miChangeCaseUpperCase",
                null, null,
                "atChangeCaseUpperCase", true));
            ControlsManager.AddDescriptor("ChangeCaseCapitalizeWords", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeCaseCapitalizeWords", "ttChangeCaseCapitalizeWords", "tdChangeCaseCapitalizeWords",
                "btChangeCaseCapitalizeWords", "miChangeCaseCapitalizeWords",
                null, null,
                "atChangeCaseCapitalizeWords", true));
            ControlsManager.AddDescriptor("ChangeCaseToggleCase", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeCaseToggleCase", "ttChangeCaseToggleCase", "tdChangeCaseToggleCase",
                "btChangeCaseToggleCase", "miChangeCaseToggleCase",
                null, null,
                "atChangeCaseToggleCase", true));
            // Here the strings are not all built from the key. Positions two, three and five use
            // "LayoutCustomMargins", which has no "Menu" and adds a plural "s". Positions four and
            // eight use the full key, "LayoutMenuCustomMargin". Any lookup by one of these strings
            // has to use the exact spelling given here.
            ControlsManager.AddDescriptor("LayoutMenuCustomMargin", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LayoutMenuCustomMargin", "ttLayoutCustomMargins", "tdLayoutCustomMargins",
                "btLayoutMenuCustomMargin", "miLayoutCustomMargins",
                null, null,
                "atLayoutMenuCustomMargin", true));
            // Follows the same split as the custom-margin entry: positions two, three and five use
            // "LayoutCustomPaperSize", while positions four and eight use
            // "LayoutMenuCustomPaperSize".
            ControlsManager.AddDescriptor("LayoutMenuCustomPaperSize", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LayoutMenuCustomPaperSize", "ttLayoutCustomPaperSize", "tdLayoutCustomPaperSize",
                "btLayoutMenuCustomPaperSize", "miLayoutCustomPaperSize",
                null, null,
                "atLayoutMenuCustomPaperSize", true));

            // Starts the insert group. In most of these entries positions four and five are both
            // the "mi" string, and six and seven are the key and its "_large" form. For
            // InsertPageBreak that gives "miInsertPageBreak" twice, then "InsertPageBreak" and
            // "InsertPageBreak_large".
            ControlsManager.AddDescriptor("InsertPageBreak", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertPageBreak", "ttInsertPageBreak", "tdInsertPageBreak",
                "miInsertPageBreak", "miInsertPageBreak",
                "InsertPageBreak", "InsertPageBreak_large",
                "atInsertPageBreak", true));
            ControlsManager.AddDescriptor("InsertPicture", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertPicture", "ttInsertPicture", "tdInsertPicture", 
                "miInsertPicture", "miInsertPicture",
                "InsertPicture", "InsertPicture_large",
                "atInsertPicture", true));
            ControlsManager.AddDescriptor("InsertOnlinePicture", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertOnlinePicture", "ttInsertOnlinePicture", "tdInsertOnlinePicture",
                "miInsertOnlinePicture", "miInsertOnlinePicture",
                "InsertOnlinePicture", "InsertOnlinePicture_large",
                "atInsertOnlinePicture", true));
            // Position four is "InsertTableSubMenu" rather than the "mi" string that position five
            // holds. This breaks the repeated-"mi" pattern of the entries around it.
            ControlsManager.AddDescriptor("InsertTableXxY", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertTableXxY", "ttInsertTableXxY", "tdInsertTableXxY",
                "InsertTableSubMenu", "miInsertTableXxY",
                "InsertTableXxY", "InsertTableXxY_large",
                "atInsertTableXxY", true));
            ControlsManager.AddDescriptor("InsertShape", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertShape", "ttInsertShape", "tdInsertShape",
                "miInsertShape", "miInsertShape",
                "InsertShape", "InsertShape_large",
                "atInsertShape", true));
            ControlsManager.AddDescriptor("InsertHyperlink", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertHyperlink", "ttInsertHyperlink", "tdInsertHyperlink",
                "miInsertHyperlink", "miInsertHyperlink",
                "InsertHyperlink", "InsertHyperlink_large",
                "atInsertHyperlink", true));
            ControlsManager.AddDescriptor("InsertBookmark", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertBookmark", "ttInsertBookmark", "tdInsertBookmark",
                "miInsertBookmark", "miInsertBookmark",
                "InsertBookmark", "InsertBookmark_large",
                "atInsertBookmark", true));
            // The Word-prefixed insert entries keep "Word" inside every derived string. For
            // example, WordInsertTextBox yields "miWordInsertTextBox" and
            // "WordInsertTextBox_large".
            ControlsManager.AddDescriptor("WordInsertTextBox", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertTextBox", "ttWordInsertTextBox", "tdWordInsertTextBox",
                "miWordInsertTextBox", "miWordInsertTextBox",
                "WordInsertTextBox", "WordInsertTextBox_large",
                "atWordInsertTextBox", true));
             ControlsManager.AddDescriptor("WordInsertComment", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertComment", "ttWordInsertComment", "tdWordInsertComment",
                "miWordInsertComment", "miWordInsertComment",
                "InsertComment", "WordInsertComment_large",
                "atWordInsertComment", true));
            ControlsManager.AddDescriptor("WordInsertFootnote", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertFootnote", "ttWordInsertFootnote", "tdWordInsertFootnote",
                "miWordInsertFootnote", "miWordInsertFootnote",
                "WordInsertFootnote", "WordInsertFootnote_large",
                "atWordInsertFootnote", true));
            ControlsManager.AddDescriptor("WordInsertEndnote", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertEndnote", "ttWordInsertEndnote", "tdWordInsertEndnote",
                "miWordInsertEndnote", "miWordInsertEndnote",
                "WordInsertEndnote", "WordInsertEndnote_large",
                "atWordInsertEndnote", true));
            ControlsManager.AddDescriptor("WordInsertHeader", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertHeader", "ttWordInsertHeader", "tdWordInsertHeader",
                "miWordInsertHeader", "miWordInsertHeader",
                "WordInsertHeader", "WordInsertHeader_large",
                "atWordInsertHeader", true));
            ControlsManager.AddDescriptor("WordInsertFooter", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordInsertFooter", "ttWordInsertFooter", "tdWordInsertFooter",
                "miWordInsertFooter", "miWordInsertFooter",
                "WordInsertFooter", "WordInsertFooter_large",
                "atWordInsertFooter", true));
            // HFPageNumberDialog, InsertSymbol and InsertWatermark use the plain insert shape,
            // with every string derived from the full key.
            ControlsManager.AddDescriptor("HFPageNumberDialog", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "HFPageNumberDialog", "ttHFPageNumberDialog", "tdHFPageNumberDialog",
                "miHFPageNumberDialog", "miHFPageNumberDialog",
                "HFPageNumberDialog", "HFPageNumberDialog_large",
                "atHFPageNumberDialog", true));
            ControlsManager.AddDescriptor("InsertSymbol", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertSymbol", "ttInsertSymbol", "tdInsertSymbol",
                "miInsertSymbol", "miInsertSymbol",
                "InsertSymbol", "InsertSymbol_large",
                "atInsertSymbol", true));
            // ChangeThemeSideBar is added with the same nine-argument shape as the insert entries,
            // so each derived string contains "SideBar" as well.
            ControlsManager.AddDescriptor("ChangeThemeSideBar", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ChangeThemeSideBar", "ttChangeThemeSideBar", "tdChangeThemeSideBar",
                "miChangeThemeSideBar", "miChangeThemeSideBar",
                "ChangeThemeSideBar", "ChangeThemeSideBar_large",
                "atChangeThemeSideBar", true));
            ControlsManager.AddDescriptor("InsertWatermark", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertWatermark", "ttInsertWatermark", "tdInsertWatermark",
                "miInsertWatermark", "miInsertWatermark",
                "InsertWatermark", "InsertWatermark_large",
                "atInsertWatermark", true));
            // Passes true even though its key ends in "Menu". So the closing flag cannot be
            // inferred from the key's spelling: TableOfContentsMenu passes false while this entry
            // passes true.
            ControlsManager.AddDescriptor("ColumnLayoutMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ColumnLayoutMenu", "ttColumnLayoutMenu", "tdColumnLayoutMenu",
                "miColumnLayoutMenu", "miColumnLayoutMenu",
                "ColumnLayoutMenu", "ColumnLayoutMenu_large",
                "atColumnLayoutMenu", true));
            // Position six is "PageSetup" while position seven is
            // "OpenPageSetupDialogContextMenu_large", so the pair does not share a base name here.
            // Every other string uses the full key.
            ControlsManager.AddDescriptor("OpenPageSetupDialogContextMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "OpenPageSetupDialogContextMenu", "ttOpenPageSetupDialogContextMenu", "tdOpenPageSetupDialogContextMenu",
                "miOpenPageSetupDialogContextMenu", "miOpenPageSetupDialogContextMenu",
                "PageSetup", "OpenPageSetupDialogContextMenu_large",
                "atOpenPageSetupDialogContextMenu", true));
            // WordCount, SetLanguage and ProofingOptions follow the insert shape, with the "mi"
            // string at positions four and five and a key and "_large" pair.
            ControlsManager.AddDescriptor("WordCount", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WordCount", "ttWordCount", "tdWordCount",
                "miWordCount", "miWordCount",
                "WordCount", "WordCount_large",
                "atWordCount", true));
            ControlsManager.AddDescriptor("SetLanguage", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "SetLanguage", "ttSetLanguage", "tdSetLanguage",
                "miSetLanguage", "miSetLanguage",
                "SetLanguage", "SetLanguage_large",
                "atSetLanguage", true));
            ControlsManager.AddDescriptor("ProofingOptions", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ProofingOptions", "ttProofingOptions", "tdProofingOptions",
                "miProofingOptions", "miProofingOptions",
                "ProofingOptions", "ProofingOptions_large",
                "atProofingOptions", true));

            // Starts the revision entries. ReviewTrackChanges and the accept and reject entries
            // build every string from their own key.
            ControlsManager.AddDescriptor("ReviewTrackChanges", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewTrackChanges", "ttReviewTrackChanges", "tdReviewTrackChanges",
                "miReviewTrackChanges", "miReviewTrackChanges",
                "ReviewTrackChanges", "ReviewTrackChanges_large",
                "atReviewTrackChanges", true));
            // Positions four and five are "miNextAction" rather than strings built from the key.
            // ReviewNextCommentBalloon uses the same string, so editing it affects both entries.
            ControlsManager.AddDescriptor("ReviewNextChange", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewNextChange", "ttReviewNextChange", "tdReviewNextChange",
                "miNextAction", "miNextAction",
                "ReviewNextChange", "ReviewNextChange_large",
                "atReviewNextChange", true));
            // Mirrors the next-change entry: "miPreviousAction" at positions four and five is
            // shared with ReviewPrevCommentBalloon.
            ControlsManager.AddDescriptor("ReviewPreviousChange", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewPreviousChange", "ttReviewPreviousChange", "tdReviewPreviousChange",
                "miPreviousAction", "miPreviousAction",
                "ReviewPreviousChange", "ReviewPreviousChange_large",
                "atReviewPreviousChange", true));
            // The four accept and reject entries (single change and all changes) derive every
            // string from their keys. For example, ReviewAcceptAllChanges gives
            // "miReviewAcceptAllChanges" twice and "ReviewAcceptAllChanges_large".
            ControlsManager.AddDescriptor("ReviewAcceptChange", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewAcceptChange", "ttReviewAcceptChange", "tdReviewAcceptChange",
                "miReviewAcceptChange", "miReviewAcceptChange",
                "ReviewAcceptChange", "ReviewAcceptChange_large",
                "atReviewAcceptChange", true));
            ControlsManager.AddDescriptor("ReviewRejectChange", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewRejectChange", "ttReviewRejectChange", "tdReviewRejectChange",
                "miReviewRejectChange", "miReviewRejectChange",
                "ReviewRejectChange", "ReviewRejectChange_large",
                "atReviewRejectChange", true));
            ControlsManager.AddDescriptor("ReviewAcceptAllChanges", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewAcceptAllChanges", "ttReviewAcceptAllChanges", "tdReviewAcceptAllChanges",
                "miReviewAcceptAllChanges", "miReviewAcceptAllChanges",
                "ReviewAcceptAllChanges", "ReviewAcceptAllChanges_large",
                "atReviewAcceptAllChanges", true));
            ControlsManager.AddDescriptor("ReviewRejectAllChanges", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewRejectAllChanges", "ttReviewRejectAllChanges", "tdReviewRejectAllChanges",
                "miReviewRejectAllChanges", "miReviewRejectAllChanges",
                "ReviewRejectAllChanges", "ReviewRejectAllChanges_large",
                "atReviewRejectAllChanges", true));


            // The comment-balloon navigation entries reuse "miNextAction" and "miPreviousAction"
            // from the change navigation above. Their positions six and seven still come from
            // their own keys.
            ControlsManager.AddDescriptor("ReviewNextCommentBalloon", new MiraLor.ResourceManagement.RibbonControlDescriptor(		
                "ReviewNextCommentBalloon", "ttReviewNextCommentBalloon", "tdReviewNextCommentBalloon",		
                "miNextAction", "miNextAction",		
                "ReviewNextCommentBalloon", "ReviewNextCommentBalloon_large",		
                "atReviewNextCommentBalloon", true));		
            ControlsManager.AddDescriptor("ReviewPrevCommentBalloon", new MiraLor.ResourceManagement.RibbonControlDescriptor(		
                "ReviewPrevCommentBalloon", "ttReviewPrevCommentBalloon", "tdReviewPrevCommentBalloon",		
                "miPreviousAction", "miPreviousAction",		
                "ReviewPrevCommentBalloon", "ReviewPrevCommentBalloon_large",		
                "atReviewPrevCommentBalloon", true));		
            // Position six here, "ReviewDeleteCommentBalloon", is used again at position six by
            // ReviewDeleteCommentMenu further down.
            ControlsManager.AddDescriptor("ReviewDeleteCommentBalloon", new MiraLor.ResourceManagement.RibbonControlDescriptor(		
                "ReviewDeleteCommentBalloon", "ttReviewDeleteCommentBalloon", "tdReviewDeleteCommentBalloon",		
                "miReviewDeleteCommentBalloon", "miReviewDeleteCommentBalloon",		
                "ReviewDeleteCommentBalloon", "ReviewDeleteCommentBalloon_large",		
                "atReviewDeleteCommentBalloon", true));		

            // The four GoTo entries use the insert shape: the "mi" string twice, a key and
            // "_large" pair, and "tt", "td" and "at" strings. Only the name after the prefix
            // changes.
            ControlsManager.AddDescriptor("GoToTop", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "GoToTop", "ttGoToTop", "tdGoToTop",
                "miGoToTop", "miGoToTop",
                "GoToTop", "GoToTop_large",
                "atGoToTop", true));
            ControlsManager.AddDescriptor("GoToBottom", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "GoToBottom", "ttGoToBottom", "tdGoToBottom",
                "miGoToBottom", "miGoToBottom",
                "GoToBottom", "GoToBottom_large",
                "atGoToBottom", true));
            ControlsManager.AddDescriptor("GoToPage", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "GoToPage", "ttGoToPage", "tdGoToPage",
                "miGoToPage", "miGoToPage",
                "GoToPage", "GoToPage_large",
                "atGoToPage", true));
            ControlsManager.AddDescriptor("GoToBookmark", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "GoToBookmark", "ttGoToBookmark", "tdGoToBookmark",
                "miGoToBookmark", "miGoToBookmark",
                "GoToBookmark", "GoToBookmark_large",
                "atGoToBookmark", true));
            // The view and toggle entries from PageView to ShowTableGridLines share one unvaried
            // shape, with every string derived from the key.
            ControlsManager.AddDescriptor("PageView", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageView", "ttPageView", "tdPageView",
                "miPageView", "miPageView",
                "PageView", "PageView_large",
                "atPageView", true));
            ControlsManager.AddDescriptor("WebView", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "WebView", "ttWebView", "tdWebView",
                "miWebView", "miWebView",
                "WebView", "WebView_large",
                "atWebView", true));
            ControlsManager.AddDescriptor("ShowRuler", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ShowRuler", "ttShowRuler", "tdShowRuler",
                "miShowRuler", "miShowRuler",
                "ShowRuler", "ShowRuler_large",
                "atShowRuler", true));
            ControlsManager.AddDescriptor("RevealFormatting", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RevealFormatting", "ttRevealFormatting", "tdRevealFormatting",
                "miRevealFormatting", "miRevealFormatting",
                "RevealFormatting", "RevealFormatting_large",
                "atRevealFormatting", true));
            ControlsManager.AddDescriptor("ShowDebugPanel", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ShowDebugPanel", "ttShowDebugPanel", "tdShowDebugPanel",
                "miShowDebugPanel", "miShowDebugPanel",
                "ShowDebugPanel", "ShowDebugPanel_large",
                "atShowDebugPanel", true));
            ControlsManager.AddDescriptor("EnableSpellchecker", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "EnableSpellchecker", "ttEnableSpellchecker", "tdEnableSpellchecker",
                "miEnableSpellchecker", "miEnableSpellchecker",
                "EnableSpellchecker", "EnableSpellchecker_large",
                "atEnableSpellchecker", true));
            ControlsManager.AddDescriptor("ShowTableGridLines", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ShowTableGridLines", "ttShowTableGridLines", "tdShowTableGridLines",
                "miShowTableGridLines", "miShowTableGridLines",
                "ShowTableGridLines", "ShowTableGridLines_large",
                "atShowTableGridLines", true));

            // Positions six and seven drop "ContextMenu" from the key: "OpenFontDialog" and
            // "OpenFontDialog_large". The prefixed strings keep the full key.
            // OpenParagraphDialogContextMenu, next, does the same.
            ControlsManager.AddDescriptor("OpenFontDialogContextMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "OpenFontDialogContextMenu", "ttOpenFontDialogContextMenu", "tdOpenFontDialogContextMenu",
                "btOpenFontDialogContextMenu", "miOpenFontDialogContextMenu",
                "OpenFontDialog", "OpenFontDialog_large",
                "atOpenFontDialogContextMenu", true));
            ControlsManager.AddDescriptor("OpenParagraphDialogContextMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "OpenParagraphDialogContextMenu", "ttOpenParagraphDialogContextMenu", "tdOpenParagraphDialogContextMenu",
                "btOpenParagraphDialogContextMenu", "miOpenParagraphDialogContextMenu",
                "OpenParagraphDialog", "OpenParagraphDialog_large",
                "atOpenParagraphDialogContextMenu", true));
            // For the table insert entries, position six is a separate name ("InsertColumnsLeft"),
            // while position seven uses the key ("TableInsertColumnLeft_large"). The pair
            // therefore does not share a base name.
            ControlsManager.AddDescriptor("TableInsertColumnLeft", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableInsertColumnLeft", "ttTableInsertColumnLeft", "tdTableInsertColumnLeft",
                "btTableInsertColumnLeft", "miTableInsertColumnLeft",
                "InsertColumnsLeft", "TableInsertColumnLeft_large",
                "atTableInsertColumnLeft", true));
            ControlsManager.AddDescriptor("TableInsertColumnRight", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableInsertColumnRight", "ttTableInsertColumnRight", "tdTableInsertColumnRight",
                "btTableInsertColumnRight", "miTableInsertColumnRight",
                "InsertColumnsRight", "TableInsertColumnRight_large",
                "atTableInsertColumnRight", true));
            ControlsManager.AddDescriptor("TableInsertRowsAbove", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableInsertRowsAbove", "ttTableInsertRowsAbove", "tdTableInsertRowsAbove",
                "btTableInsertRowsAbove", "miTableInsertRowsAbove",
                "InsertRowsAbove", "TableInsertRowsAbove_large",
                "atTableInsertRowsAbove", true));
            ControlsManager.AddDescriptor("TableInsertRowsBelow", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableInsertRowsBelow", "ttTableInsertRowsBelow", "tdTableInsertRowsBelow",
                "btTableInsertRowsBelow", "miTableInsertRowsBelow",
                "InsertRowsBelow", "TableInsertRowsBelow_large",
                "atTableInsertRowsBelow", true));
            // Apart from the key, this entry's strings all use "DeleteCellsLeft", for example
            // "ttDeleteCellsLeft" and "atDeleteCellsLeft", and position seven is null.
            ControlsManager.AddDescriptor("TableDeleteCells", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableDeleteCells", "ttDeleteCellsLeft", "tdDeleteCellsLeft",
                "btDeleteCellsLeft", "miDeleteCellsLeft",
                "DeleteCellsLeft", null,
                "atDeleteCellsLeft", true));
            // TableDeleteColumn, TableDeleteRows and TableDeleteEntireTable use short names at
            // position six ("DeleteColumns", "DeleteRows", "DeleteTable") and key-based names at
            // seven.
            ControlsManager.AddDescriptor("TableDeleteColumn", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableDeleteColumn", "ttTableDeleteColumn", "tdTableDeleteColumn",
                "btTableDeleteColumn", "miTableDeleteColumn",
                "DeleteColumns", "TableDeleteColumn_large",
                "atTableDeleteColumn", true));
            ControlsManager.AddDescriptor("TableDeleteRows", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableDeleteRows", "ttTableDeleteRows", "tdTableDeleteRows",
                "btTableDeleteRows", "miTableDeleteRows",
                "DeleteRows", "TableDeleteRows_large",
                "atTableDeleteRows", true));
            ControlsManager.AddDescriptor("TableDeleteEntireTable", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableDeleteEntireTable", "ttTableDeleteEntireTable", "tdTableDeleteEntireTable",
                "btTableDeleteEntireTable", "miTableDeleteEntireTable",
                "DeleteTable", "TableDeleteEntireTable_large",
                "atTableDeleteEntireTable", true));
            // Like TableDeleteCells, this entry takes its strings from a separate name,
            // "DeleteCellsUp", rather than its key. Position seven is null.
            ControlsManager.AddDescriptor("TableDeleteCellsShiftUp", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableDeleteCellsShiftUp", "ttDeleteCellsUp", "tdDeleteCellsUp",
                "btDeleteCellsUp", "miDeleteCellsUp",
                "DeleteCellsUp", null,
                "atDeleteCellsUp", true));

            // The four style entries fill positions two to five and eight from their keys and
            // leave six and seven null.
            ControlsManager.AddDescriptor("UpdateStyleToMatch", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UpdateStyleToMatch", "ttUpdateStyleToMatch", "tdUpdateStyleToMatch",
                "btUpdateStyleToMatch", "miUpdateStyleToMatch",
                null, null,
                "atUpdateStyleToMatch", true));
            ControlsManager.AddDescriptor("RenameStyle", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RenameStyle", "ttRenameStyle", "tdRenameStyle",
                "btRenameStyle", "miRenameStyle",
                null, null,
                "atRenameStyle", true));
            ControlsManager.AddDescriptor("RemoveStyle", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RemoveStyle", "ttRemoveStyle", "tdRemoveStyle",
                "btRemoveStyle", "miRemoveStyle",
                null, null,
                "atRemoveStyle", true));
            ControlsManager.AddDescriptor("AddStyleToGallery", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AddStyleToGallery", "ttAddStyleToGallery", "tdAddStyleToGallery",
                "btAddStyleToGallery", "miAddStyleToGallery",
                null, null,
                "atAddStyleToGallery", true));

            // The one entry in this method whose position six is null while position seven is set,
            // to "PasteSpecialOptions_large".
            ControlsManager.AddDescriptor("PasteSpecialOptions", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialOptions", "ttPasteSpecialOptions", "tdPasteSpecialOptions",
                "btPasteSpecialOptions", "miPasteSpecialOptions",
                null, "PasteSpecialOptions_large",
                "atPasteSpecialOptions", true));
            // Starts nine paste-format entries. Each leaves positions two, three, six and seven
            // null, and drops "Special" from its other strings: "PasteSpecialDOCXformat" yields
            // "btPasteDOCXformat", "miPasteDOCXformat" and "atPasteDOCXformat".
            ControlsManager.AddDescriptor("PasteSpecialDOCXformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialDOCXformat", null, null,
                "btPasteDOCXformat", "miPasteDOCXformat",
                null, null,
                "atPasteDOCXformat", true));
             ControlsManager.AddDescriptor("PasteSpecialRTFformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialRTFformat", null, null,
                "btPasteRTFformat", "miPasteRTFformat",
                null, null,
                "atPasteRTFformat", true));
            ControlsManager.AddDescriptor("PasteSpecialTEXTformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialTEXTformat", null, null,
                "btPasteTEXTformat", "miPasteTEXTformat",
                null, null,
                "atPasteTEXTformat", true));
            ControlsManager.AddDescriptor("PasteSpecialPNGformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialPNGformat", null, null,
                "btPastePNGformat", "miPastePNGformat",
                null, null,
                "atPastePNGformat", true));
            ControlsManager.AddDescriptor("PasteSpecialBMPformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialBMPformat", null, null,
                "btPasteBMPformat", "miPasteBMPformat",
                null, null,
                "atPasteBMPformat", true));
            ControlsManager.AddDescriptor("PasteSpecialEMFformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialEMFformat", null, null,
                "btPasteEMFformat", "miPasteEMFformat",
                null, null,
                "atPasteEMFformat", true));
            // Follows the paste-format pattern. Its strings keep the "EMF2PNG" part unchanged, as
            // in "btPasteEMF2PNGformat".
            ControlsManager.AddDescriptor("PasteSpecialEMF2PNGformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialEMF2PNGformat", null, null,
                "btPasteEMF2PNGformat", "miPasteEMF2PNGformat",
                null, null,
                "atPasteEMF2PNGformat", true));
            ControlsManager.AddDescriptor("PasteSpecialJPGformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialJPGformat", null, null,
                "btPasteJPGformat", "miPasteJPGformat",
                null, null,
                "atPasteJPGformat", true));
            ControlsManager.AddDescriptor("PasteSpecialGIFformat", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteSpecialGIFformat", null, null,
                "btPasteGIFformat", "miPasteGIFformat",
                null, null,
                "atPasteGIFformat", true));

            // The four text-direction entries leave positions two and three null and fill every
            // other position from the key. For example, TextDirection90 gives "btTextDirection90"
            // and "TextDirection90_large".
            ControlsManager.AddDescriptor("TextDirection", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirection", null, null,
                "btTextDirection", "miTextDirection",
                "TextDirection", "TextDirection_large",
                "atTextDirection", true));
            ControlsManager.AddDescriptor("TextDirectionHorizontal", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirectionHorizontal", null, null,
                "btTextDirectionHorizontal", "miTextDirectionHorizontal",
                "TextDirectionHorizontal", "TextDirectionHorizontal_large",
                "atTextDirectionHorizontal", true));
            ControlsManager.AddDescriptor("TextDirection90", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirection90", null, null,
                "btTextDirection90", "miTextDirection90",
                "TextDirection90", "TextDirection90_large",
                "atTextDirection90", true));
            ControlsManager.AddDescriptor("TextDirection270", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirection270", null, null,
                "btTextDirection270", "miTextDirection270",
                "TextDirection270", "TextDirection270_large",
                "atTextDirection270", true));

            // These two text-direction entries leave position eight null, unlike the four above
            // them.
            ControlsManager.AddDescriptor("TextDirectionComplexScript270", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirectionComplexScript270", null, null,
                "btTextDirectionComplexScript270", "miTextDirectionComplexScript270",
                "TextDirectionComplexScript270", "TextDirectionComplexScript270_large",
                null, true));
            ControlsManager.AddDescriptor("TextDirectionLatin90", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TextDirectionLatin90", null, null,
                "btTextDirectionLatin90", "miTextDirectionLatin90",
                "TextDirectionLatin90", "TextDirectionLatin90_large",
                null, true));

            // Position seven is null, and position six is the bare key. Each "Add" entry fills
            // positions two and three, while its matching "Remove" entry leaves them null.
            ControlsManager.AddDescriptor("AddParagraphSpaceBefore", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AddParagraphSpaceBefore", "ttAddParagraphSpaceBefore", "tdAddParagraphSpaceBefore",
                "btAddParagraphSpaceBefore", "miAddParagraphSpaceBefore",
                "AddParagraphSpaceBefore", null,
                "atAddParagraphSpaceBefore", true));
            ControlsManager.AddDescriptor("RemoveParagraphSpaceBefore", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RemoveParagraphSpaceBefore", null, null,
                "btRemoveParagraphSpaceBefore", "miRemoveParagraphSpaceBefore",
                "RemoveParagraphSpaceBefore", null,
                "atRemoveParagraphSpaceBefore", true));

            ControlsManager.AddDescriptor("AddParagraphSpaceAfter", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AddParagraphSpaceAfter", "ttAddParagraphSpaceAfter", "tdAddParagraphSpaceAfter",
                "btAddParagraphSpaceAfter", "miAddParagraphSpaceAfter",
                "AddParagraphSpaceAfter", null,
                "atAddParagraphSpaceAfter", true));
            ControlsManager.AddDescriptor("RemoveParagraphSpaceAfter", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RemoveParagraphSpaceAfter", null, null,
                "btRemoveParagraphSpaceAfter", "miRemoveParagraphSpaceAfter",
                "RemoveParagraphSpaceAfter", null,
                "atRemoveParagraphSpaceAfter", true));

            // Position six is set and seven is null, the same split as the paragraph-spacing
            // entries above.
            ControlsManager.AddDescriptor("ParagraphDirectionRTL", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ParagraphDirectionRTL", "ttParagraphDirectionRTL", "tdParagraphDirectionRTL",
                null, null, //sidebar and MoreOptions
                "ParagraphDirectionRTL", null,
                "atParagraphDirectionRTL", true));
            ControlsManager.AddDescriptor("ParagraphDirectionLTR", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ParagraphDirectionLTR", "ttParagraphDirectionLTR", "tdParagraphDirectionLTR",
                null, null, //sidebar and MoreOptions
                "ParagraphDirectionLTR", null,
                "atParagraphDirectionLTR", true));

            // One of the two entries after the opening block that pass false. Every string here is
            // built from the key.
            ControlsManager.AddDescriptor("TableOfContentsMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableOfContentsMenu", "ttTableOfContentsMenu", "tdTableOfContentsMenu",
                "miTableOfContentsMenu", "miTableOfContentsMenu",
                "TableOfContentsMenu", "TableOfContentsMenu_large",
                "atTableOfContentsMenu", false));
            // Only the key, positions two and three, and position eight are set; positions four to
            // seven are all null.
            ControlsManager.AddDescriptor("InsertTableOfContents", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsertTableOfContents", "ttInsertTableOfContents", "tdInsertTableOfContents",
                null, null, //sidebar and MoreOptions
                null, null,
                "atInsertTableOfContents", true));
            ControlsManager.AddDescriptor("UpdateTableOfContents", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UpdateTableOfContents", "ttUpdateTableOfContents", "tdUpdateTableOfContents",
                "miUpdateTableOfContents", "miUpdateTableOfContents",
                "UpdateTableOfContents", "UpdateTableOfContents_large",
                "atUpdateTableOfContents", true));
            // Unlike the update entry just above, this one leaves positions two and three null.
            ControlsManager.AddDescriptor("DeleteTableOfContents", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "DeleteTableOfContents", null, null,
                "miDeleteTableOfContents", "miDeleteTableOfContents",
                "DeleteTableOfContents", "DeleteTableOfContents_large",
                "atDeleteTableOfContents", true));

            
            
            // Fills only positions two, three and five from the key. Position six is
            // "PageBorders", and positions four, seven and eight are null.
            ControlsManager.AddDescriptor("PageBordersSideBar", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                 "PageBordersSideBar", "ttPageBordersSideBar", "tdPageBordersSideBar",
                 null, "miPageBordersSideBar",
                 "PageBorders", null,
                 null, true));

            // ToggleSubscript, ToggleSuperscript and ShowSpecialSymbols fill all seven string
            // positions from their keys.
            ControlsManager.AddDescriptor("ToggleSubscript", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ToggleSubscript", "ttToggleSubscript", "tdToggleSubscript",
                "btToggleSubscript", "miToggleSubscript",
                "ToggleSubscript", "ToggleSubscript_large",
                "atToggleSubscript", true));            
            ControlsManager.AddDescriptor("ToggleSuperscript", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ToggleSuperscript", "ttToggleSuperscript", "tdToggleSuperscript",
                "btToggleSuperscript", "miToggleSuperscript",
                "ToggleSuperscript", "ToggleSuperscript_large",
                "atToggleSuperscript", true));
            ControlsManager.AddDescriptor("ShowSpecialSymbols", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ShowSpecialSymbols", "ttShowSpecialSymbols", "tdShowSpecialSymbols",
                "btShowSpecialSymbols", "miShowSpecialSymbols",
                "ShowSpecialSymbols", "ShowSpecialSymbols_large",
                "atShowSpecialSymbols", true));

            // Shares positions six, seven and eight with UpdateTableOfContents, and its position
            // five is "btUpdateTableOfContents". Changing these strings in one entry leaves the
            // other entry with the old value.
            ControlsManager.AddDescriptor("UpdateCurrentTableOfContents", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "UpdateCurrentTableOfContents", null, null,
                "btUpdateCurrentTableOfContents", "btUpdateTableOfContents",
                "UpdateTableOfContents", "UpdateTableOfContents_large",
                "atUpdateTableOfContents", true));
            // Every string at positions four to eight matches DeleteTableOfContents. Only the key
            // differs, and positions two and three stay null in both entries.
            ControlsManager.AddDescriptor("DeleteCurrentTableOfContents", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "DeleteCurrentTableOfContents", null, null,
                "miDeleteTableOfContents", "miDeleteTableOfContents",
                "DeleteTableOfContents", "DeleteTableOfContents_large",
                "atDeleteTableOfContents", true));

            // The five page-border sidebar entries use the same "bt", "mi" and "at" strings as the
            // plain border entries later on. Their position six adds "Docs", as in
            // "TopBorderDocs", and position seven is null.
            ControlsManager.AddDescriptor("PageBordersSidebarTopBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBordersSidebarTopBorder", null, null,
                "btTopBorder", "miTopBorder",
                "TopBorderDocs", null,
                "atTopBorder", true));
            ControlsManager.AddDescriptor("PageBordersSidebarRightBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBordersSidebarRightBorder", null, null,
                "btRightBorder", "miRightBorder",
                "RightBorderDocs", null,
                "atRightBorder", true));
            ControlsManager.AddDescriptor("PageBordersSidebarBottomBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBordersSidebarBottomBorder", null, null,
                "btBottomBorder", "miBottomBorder",
                "BottomBorderDocs", null,
                "atBottomBorder", true));
            ControlsManager.AddDescriptor("PageBordersSidebarLeftBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBordersSidebarLeftBorder", null, null,
                "btLeftBorder", "miLeftBorder",
                "LeftBorderDocs", null,
                "atLeftBorder", true));
            // Position four, "btOutsideBorders", also appears in the OutsideBorders entry further
            // down.
            ControlsManager.AddDescriptor("PageBordersSidebarOutsideBorders", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PageBordersSidebarOutsideBorders", null, null,
                "btOutsideBorders", "miOutsideBorders",
                "OutsideBordersDocs", null,
                "atOutsideBorders", true));

            // Every string except the key comes from "TableStyles" rather than
            // "TableStyleSideBar", for example "ttTableStyles" and "TableStyles_large".
            ControlsManager.AddDescriptor("TableStyleSideBar", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                 "TableStyleSideBar", "ttTableStyles", "tdTableStyles",
                 "btTableStyles", "miTableStyles",
                 "TableStyles", "TableStyles_large",
                 "atTableStyles", true));

            // The three wrapping entries leave positions two, three and four null and fill five to
            // eight from the key.
            ControlsManager.AddDescriptor("TableWrapping", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableWrapping", null, null,
                null, "miTableWrapping",
                "TableWrapping", "TableWrapping_large",
                "atTableWrapping", true));            
            ControlsManager.AddDescriptor("TableWrappingInline", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableWrappingInline", null, null,
                null, "miTableWrappingInline",
                "TableWrappingInline", "TableWrappingInline_large",
                "atTableWrappingInline", true));
            ControlsManager.AddDescriptor("TableWrappingAround", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TableWrappingAround", null, null,
                null, "miTableWrappingAround",
                "TableWrappingAround", "TableWrappingAround_large",
                "atTableWrappingAround", true));

            // The four alignment entries use "AlignContent" in their keys and in positions two and
            // three. Positions four to eight drop "Content": AlignContentLeft gives "btAlignLeft",
            // "AlignLeft_large" and "atAlignLeft".
            ControlsManager.AddDescriptor("AlignContentLeft", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AlignContentLeft", "ttAlignContentLeft", "tdAlignContentLeft",
                "btAlignLeft", "miAlignLeft",
                "AlignLeft", "AlignLeft_large",
                "atAlignLeft", true));
            ControlsManager.AddDescriptor("AlignContentHCenter", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AlignContentHCenter", "ttAlignContentHCenter", "tdAlignContentHCenter",
                "btAlignHCenter", "miAlignHCenter",
                "AlignHCenter", "AlignHCenter_large",
                "atAlignHCenter", true));
            ControlsManager.AddDescriptor("AlignContentRight", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AlignContentRight", "ttAlignContentRight", "tdAlignContentRight",
                "btAlignRight", "miAlignRight",
                "AlignRight", "AlignRight_large",
                "atAlignRight", true));
            ControlsManager.AddDescriptor("AlignContentJustify", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AlignContentJustify", "ttAlignContentJustify", "tdAlignContentJustify",
                "btAlignJustify", "miAlignJustify",
                "AlignJustify", "AlignJustify_large",
                "atAlignJustify", true));

            // The two table-paste entries have the paste shape, with six and seven null and every
            // other string taken from the key.
            ControlsManager.AddDescriptor("PasteTableOverwrite", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                 "PasteTableOverwrite", "ttPasteTableOverwrite", "tdPasteTableOverwrite",
                 "btPasteTableOverwrite", "miPasteTableOverwrite",
                 null, null,
                 "atPasteTableOverwrite", true));
            ControlsManager.AddDescriptor("PasteTableNested", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "PasteTableNested", "ttPasteTableNested", "tdPasteTableNested",
                "btPasteTableNested", "miPasteTableNested",
                null, null,
                "atPasteTableNested", true));

            // The test-operation entries use the insert shape, with the "mi" string at positions
            // four and five.
            ControlsManager.AddDescriptor("TestLongOperation", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                 "TestLongOperation", "ttTestLongOperation", "tdTestLongOperation",
                 "miTestLongOperation", "miTestLongOperation",
                 "TestLongOperation", "TestLongOperation_large",
                 "atTestLongOperation", true));
            ControlsManager.AddDescriptor("TestLongSelectionOperation", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TestLongSelectionOperation", "ttTestLongSelectionOperation", "tdTestLongSelectionOperation",
                "miTestLongSelectionOperation", "miTestLongSelectionOperation",
                "TestLongSelectionOperation", "TestLongSelectionOperation_large",
                "atTestLongSelectionOperation", true));
            // Positions six and seven here are "TestLongSelectionOperation" and its "_large" form,
            // the same as the entry above, while every other string uses this entry's own key.
            ControlsManager.AddDescriptor("TestLongClipboardOperation", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                 "TestLongClipboardOperation", "ttTestLongClipboardOperation", "tdTestLongClipboardOperation",
                 "miTestLongClipboardOperation", "miTestLongClipboardOperation",
                 "TestLongSelectionOperation", "TestLongSelectionOperation_large",
                 "atTestLongClipboardOperation", true));

            // The eight border-side entries use "td" plus "Docs" at position three
            // ("tdDocsNoBorder") but plain "tt" at position two ("ttNoBorder"). Their other
            // strings come from the key.
            ControlsManager.AddDescriptor("NoBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "NoBorder", "ttNoBorder", "tdDocsNoBorder",
                "btNoBorder", "miNoBorder",
                "NoBorder", "NoBorder_large",
                "atNoBorder", true));
            ControlsManager.AddDescriptor("OutsideBorders", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "OutsideBorders", "ttOutsideBorders", "tdDocsOutsideBorders",
                "btOutsideBorders", "miOutsideBorders",
                "OutsideBorders", "OutsideBorders_large",
                "atOutsideBorders", true));
            ControlsManager.AddDescriptor("InsideBorders", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "InsideBorders", "ttInsideBorders", "tdDocsInsideBorders",
                "btInsideBorders", "miInsideBorders",
                "InsideBorders", "InsideBorders_large",
                "atInsideBorders", true));
            ControlsManager.AddDescriptor("TopBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "TopBorder", "ttTopBorder", "tdDocsTopBorder",
                "btTopBorder", "miTopBorder",
                "TopBorder", "TopBorder_large",
                "atTopBorder", true));
            ControlsManager.AddDescriptor("BottomBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "BottomBorder", "ttBottomBorder", "tdDocsBottomBorder",
                "btBottomBorder", "miBottomBorder",
                "BottomBorder", "BottomBorder_large",
                "atBottomBorder", true));
            ControlsManager.AddDescriptor("LeftBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "LeftBorder", "ttLeftBorder", "tdDocsLeftBorder",
                "btLeftBorder", "miLeftBorder",
                "LeftBorder", "LeftBorder_large",
                "atLeftBorder", true));
            ControlsManager.AddDescriptor("RightBorder", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "RightBorder", "ttRightBorder", "tdDocsRightBorder",
                "btRightBorder", "miRightBorder",
                "RightBorder", "RightBorder_large",
                "atRightBorder", true));
            ControlsManager.AddDescriptor("AllBorders", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "AllBorders", "ttAllBorders", "tdDocsAllBorders",
                "btAllBorders", "miAllBorders",
                "AllBorders", "AllBorders_large",
                "atAllBorders", true));
            // Positions six, seven and eight use "TableBorders" rather than the key, giving
            // "TableBorders", "TableBorders_large" and "atTableBorders".
            ControlsManager.AddDescriptor("Borders", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "Borders", "ttBorders", "tdBorders",
                "btBorders", "miBorders",
                "TableBorders", "TableBorders_large",
                "atTableBorders", true));

             // Position six is "MultipleMarkUp", and positions four, seven and eight are null. The
             // other strings follow the key.
             ControlsManager.AddDescriptor("ToggleCommentsSidebar", new MiraLor.ResourceManagement.RibbonControlDescriptor(		
                "ToggleCommentsSidebar", "ttToggleCommentsSidebar", "tdToggleCommentsSidebar",		
                null, "miToggleCommentsSidebar",		
                "MultipleMarkUp", null,		
                null, true));		

            // Passes false and sets only position five and position six, which reuses
            // "ReviewDeleteCommentBalloon".
            ControlsManager.AddDescriptor("ReviewDeleteCommentMenu", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewDeleteCommentMenu", null, null,
                null, "miReviewDeleteCommentMenu",
                "ReviewDeleteCommentBalloon", null,
                null, false));
            // The three comment-deletion entries set only the key and positions two, three and
            // five; everything else is null.
            ControlsManager.AddDescriptor("ReviewDeleteComment", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewDeleteComment", "ttReviewDeleteComment", "tdReviewDeleteComment",
                null, "miReviewDeleteComment",
                null, null,
                null, true));
            ControlsManager.AddDescriptor("ReviewDeleteAllCommentsForPage", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewDeleteAllCommentsForPage", "ttReviewDeleteAllCommentsForPage", "tdReviewDeleteAllCommentsForPage",
                null, "miReviewDeleteAllCommentsForPage",
                null, null,
                null, true));
            ControlsManager.AddDescriptor("ReviewDeleteAllComments", new MiraLor.ResourceManagement.RibbonControlDescriptor(
                "ReviewDeleteAllComments", "ttReviewDeleteAllComments", "tdReviewDeleteAllComments",
                null, "miReviewDeleteAllComments",
                null, null,
                null, true));

            // Runs after every explicit AddDescriptor call above. Whatever it adds comes after the
            // entries in this method, and any entry placed after this call would be added after
            // the automatic ones.
            InitAutomaticDescriptors();
        }

        #endregion
    }
}
