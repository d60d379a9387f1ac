using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// A margin setting for facing pages: the left and right margins are the inside and outside
    /// ones.
    /// </summary>
    public class FileMenuPrintMirrorMarginItem : FileMenuPrintMarginItem
    {
        public override string LeftMarginTitle => LocalizersRegistry.Localize("miMarginInside");

        public override string RightMarginTitle => LocalizersRegistry.Localize("miMarginOutside");
    }
}
