/*
 * Paragraph input check results: valid, or which measurement does not fit.
 */
namespace quarefen.wordbe;

public enum InputParagraphValidation
{
    ValidParagraph,
    FirstLineNotFit,
    LeftIndentNotFit,
    RightIndentNotFit,
    SpaceBeforeNotFit,
    SpaceAfterNotFit,
    LineSpacingNotFit,
}
