using System;
using System.Globalization;
using OfficeSuite.Localization;
using quarefen.MeasureTypes;

namespace MiraLor
{
    /// <summary>
    /// One page margin setting of the margin menus and the print panel: its four margins in
    /// twips, its title and picture, and whether the user made it (custom) or it is a preset.
    /// </summary>
    public class FileMenuPrintMarginItem : FileMenuComboBoxItem
    {
        private const char IdentifierSeparator = ';';

        /// <summary>
        /// The preset's number, or a number past the presets for a custom margin.
        /// </summary>
        public int Id { get; set; }

        public bool IsCustom { get; set; }

        /// <summary>
        /// The left, right, top and bottom margins in twips.
        /// </summary>
        public (int left, int right, int top, int bottom) InTwips { get; set; }

        public string TopMargin => FormatInUserUnit(InTwips.top);

        public string BottomMargin => FormatInUserUnit(InTwips.bottom);

        public string LeftMargin => FormatInUserUnit(InTwips.left);

        public string RightMargin => FormatInUserUnit(InTwips.right);

        public virtual string TopMarginTitle => LocalizersRegistry.Localize("miMarginTop");

        public virtual string BottomMarginTitle => LocalizersRegistry.Localize("miMarginBottom");

        public virtual string LeftMarginTitle => LocalizersRegistry.Localize("miMarginLeft");

        public virtual string RightMarginTitle => LocalizersRegistry.Localize("miMarginRight");

        /// <summary>
        /// The margins in a form that does not depend on the language, for the settings: the four
        /// twip values and a mirror flag.
        /// </summary>
        public string UniqueIdentifier
        {
            get
            {
                return string.Join(IdentifierSeparator.ToString(),
                    InTwips.left.ToString(CultureInfo.InvariantCulture),
                    InTwips.right.ToString(CultureInfo.InvariantCulture),
                    InTwips.top.ToString(CultureInfo.InvariantCulture),
                    InTwips.bottom.ToString(CultureInfo.InvariantCulture),
                    this is FileMenuPrintMirrorMarginItem ? "1" : "0");
            }
        }

        /// <summary>
        /// Reads an item back from its <see cref="UniqueIdentifier"/>: a mirror item when the
        /// mirror flag is set. Returns false for anything else.
        /// </summary>
        public static bool TryCreateFromUniqueIdentifier(string identifier, out FileMenuPrintMarginItem item)
        {
            item = null;
            string[] parts = identifier?.Split(IdentifierSeparator);
            if (parts == null || parts.Length < 4)
            {
                return false;
            }

            var values = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                {
                    return false;
                }
            }

            bool mirrored = parts.Length > 4 && parts[4] == "1";
            item = mirrored ? new FileMenuPrintMirrorMarginItem() : new FileMenuPrintMarginItem();
            item.InTwips = (values[0], values[1], values[2], values[3]);
            return true;
        }

        /// <summary>
        /// Whether the other item is of the same kind (mirrored or not) and each of its margins
        /// differs from this one's by at most delta, in the user's measure unit.
        /// </summary>
        public bool Equals(FileMenuPrintMarginItem other, double delta)
        {
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }

            return NearlyEqual(InTwips.left, other.InTwips.left, delta)
                && NearlyEqual(InTwips.right, other.InTwips.right, delta)
                && NearlyEqual(InTwips.top, other.InTwips.top, delta)
                && NearlyEqual(InTwips.bottom, other.InTwips.bottom, delta);
        }

        public FileMenuPrintMarginItem Clone()
        {
            var clone = (FileMenuPrintMarginItem)MemberwiseClone();
            clone.ClearPropertyChangedHandlers();
            return clone;
        }

        private static bool NearlyEqual(int twips, int otherTwips, double delta)
        {
            double value = MeasureUnitsManager.ConvertToPredefinedUserUnit(UnitType.Twip, twips);
            double otherValue = MeasureUnitsManager.ConvertToPredefinedUserUnit(UnitType.Twip, otherTwips);
            return Math.Abs(value - otherValue) <= delta;
        }

        private static string FormatInUserUnit(int twips)
        {
            UnitType unit = MeasureUnitsManager.CurrentUserMeasureUnit;
            double value = MeasureUnitsManager.ConvertToPredefinedUserUnit(UnitType.Twip, twips);
            return string.Format(CultureInfo.CurrentCulture, LocalizersRegistry.Localize(UnitFormatKey(unit)) ?? "{0:0.##}", value);
        }

        /// <summary>
        /// The key of the format that shows a length in the unit, such as {0:0.##}" for inches.
        /// </summary>
        private static string UnitFormatKey(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.CentimeterUnit:
                    return "MarginFormatCentimeters";
                case UnitType.MilimeterUnit:
                    return "MarginFormatMillimeters";
                case UnitType.PointUnit:
                    return "MarginFormatPoints";
                default:
                    return "MarginFormatInches";
            }
        }
    }
}
