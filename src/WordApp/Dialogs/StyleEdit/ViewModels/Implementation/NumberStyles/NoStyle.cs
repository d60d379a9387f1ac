/*
 * Number style that passes NumberFormatProperty.NO_FORMAT to its NumberStyle base.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs.StyleEdit.ViewModels.Implementation.NumberStyles;

public class NoStyle : NumberStyle
{
    public NoStyle() : base(NumberFormatProperty.NO_FORMAT)
    {
    }
}
