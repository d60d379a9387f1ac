/*
 * Backs one entry of a paper-size menu. It holds the page size, its dimensions in twips and the
 * command that applies it, and Dimension formats those twips as text in the user's current
 * measurement unit. SetAutomationId derives an id from the paper kind. NotifyPageSizeChanged makes
 * bound views re-read Dimension, because the unit can change while the stored size stays the same.
 */
using MiraLor;
using quarefen.MeasureTypes;
using OfficeSuite.Localization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Input;

namespace WordApp
{
    [DebuggerDisplay("{PageSize.DebuggerDisplay}")]
    internal class SizeMenuModel: ViewModelBase
    {
        public SizeMenuModel()
        {
        }

        public PrinterPageSizes PageSize { get; set; }
        public Size SizeTwips { get; set; }

        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public object CommandTarget { get; set; }
        internal static Dictionary<string, Size> pageSizes = new Dictionary<string, Size>();
        public string Header
        {
            get
            {
                return ControlId;
            }
        }

        public string Dimension
        {
            get
            {
                return ConvertMetrics();
            }
        }

        public string ControlId { get; set; }

        public string AutomationId { get; protected set; }

        public void SetAutomationId(PrinterPageSizes pageSize)
        {
            // Every custom size shares one PaperKind, so the id encodes the size instead: a
            // 210.004 by 297 custom page gives "Custom_210x297".
            if (pageSize.Kind == PaperKind.Custom)
            {
                // For custom, we will build the id manually as WxH (rounded to 2 decimals)

                AutomationId = string.Format(
                        "Custom_{0}x{1}",
                        Math.Round(pageSize.Width, 2),
                        Math.Round(pageSize.Height, 2));
            }
            else
            {
                // For the id for the rest of the options comes from enum PaperKind
                AutomationId = pageSize.Kind.ToString();
            }
        }

        public void NotifyPageSizeChanged()
        {
            NotifyPropertyChanged("Dimension");
        }

        /// <summary>
        /// Converts the width and height separately, with the converter set to go from twips to the
        /// user's unit, then places both values in a localized format. For a unit other than
        /// centimeter or inch, the converter's display type is left unset and the plain "{0} x {1}"
        /// format is used.
        /// </summary>
        private string ConvertMetrics()
        {
            UnitConverter converter = new UnitConverter();
            string formatString = "{0} x {1}";

            if (MeasureUnitsManager.CurrentUserMeasureUnit == UnitType.UnitCentimeter)
            {
                converter.DisplayValueType = UnitType.UnitCentimeter;
                formatString = LocalizersRegistry.Localize("SizeMenuCmFormat");
            }
            else if (MeasureUnitsManager.CurrentUserMeasureUnit == UnitType.UnitInch)
            {
                converter.DisplayValueType = UnitType.UnitInch;
                formatString = LocalizersRegistry.Localize("SizeMenuInchFormat");
            }

            converter.ValueType = UnitType.UnitTwip;

            object w = converter.Convert(SizeTwips.Width, typeof(string), null, null);
            object h = converter.Convert(SizeTwips.Height, typeof(string), null, null);

            return string.Format(formatString, w, h);
        }
    }
}
