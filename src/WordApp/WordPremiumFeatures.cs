/*
 * Premium feature names as string constants, usable in attributes, switch labels and other
 * constant contexts.
 */
namespace WordApp;

public static class WordPremiumFeatures
{
    public const string ChangeTracking = "Track Changes";
    public const string AddWatermark = "Add Watermark";
    public const string ColumnActions = "Column Actions";
    public const string TableStyling = "Table Style";
    public const string InsertCaption = "Insert Caption";
}
