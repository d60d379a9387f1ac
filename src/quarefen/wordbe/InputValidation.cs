/*
 * Input check results: valid, or which dimension or margin does not fit.
 */
namespace quarefen.wordbe;

public enum InputValidation
{
    Valid,
    HorizontalNotFit,
    LeftMarginNotFit,
    RightMarginNotFit,
    VerticalNotFit,
    TopMarginNotFit,
    BottomMarginNotFit,
}
