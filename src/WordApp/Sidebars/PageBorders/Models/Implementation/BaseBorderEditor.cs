/*
 * Base for border editors; it notes when any border has a real style and resets borders that match
 * the grid lines to NIL.
 */
using System.Windows.Threading;

using quarefen.wordbe;
using WordApp.GlobalDataProvider;

namespace WordApp.Sidebars.PageBorders.Models.Implementation;

public class BaseBorderEditor(
    IAppsLocalization localization,
    IAppsProvider appsProvider,
    IUserInterface userInterface,
    IDispatcherTimer dispatcherTimer,
    IGridLinesChecker gridLinesChecker) : ModelHistoryUi(localization, appsProvider, userInterface, dispatcherTimer)
{
    private readonly IGridLinesChecker gridLinesChecker = gridLinesChecker;

    protected bool ContainsNonNilBorderProp { get; set; }
    
    /// <summary>
    /// A null property is ignored; the NIL check runs before the grid-line reset, so a border
    /// cleared here still sets the flag.
    /// </summary>
    protected void SetInitialOrDefaultValues(BorderOptionalProperty borderProp)
    {
        if (borderProp == null)
        {
            return;
        }
        
        if (borderProp.Border.Style != BorderStyle.NIL)
        {
            ContainsNonNilBorderProp = true;
        }

        // All three must match: the grid-line style, an automatic color and the exact grid-line
        // width in twips.
        if (gridLinesChecker.IsStyleTheSameAsGridLines(borderProp.Border.Style) &&
            borderProp.Border.LineColorAutomatic &&
            borderProp.Border.Width == gridLinesChecker.GridLinesWidthTwips)
        {
            borderProp.Border.Style = BorderStyle.NIL;
        }
    }
}
