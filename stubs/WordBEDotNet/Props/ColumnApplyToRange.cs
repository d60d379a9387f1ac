// Stands in for the native document engine: the range that a columns change applies to.
namespace quarefen.wordbe
{
    public enum ColumnApplyToRange
    {
        ThisSection,
        ThisPointOn,
        SelectedSections,
        SelectedText,
        WholeDocument,
    }
}
