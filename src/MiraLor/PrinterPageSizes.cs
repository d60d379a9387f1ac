using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.Printing;
using quarefen.MeasureTypes;

namespace MiraLor
{
    /// <summary>
    /// One paper size: its name, its kind (Letter, A4 ... or custom) and its width and height in
    /// inches, portrait (the width not larger than the height for the printer's sizes).
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay}")]
    public class PrinterPageSizes
    {
        private const char IdentifierSeparator = ';';

        private const double TwipsPerInch = 1440.0;

        /// <summary>
        /// Sizes closer than this (in inches) count as the same paper, which absorbs the rounding
        /// of printers that give sizes in hundredths of an inch or whole millimetres.
        /// </summary>
        private const double Tolerance = 0.02;

        public PrinterPageSizes()
        {
            PaperName = string.Empty;
            Kind = PaperKind.Custom;
        }

        /// <summary>
        /// Takes a printer's paper size, which is given in hundredths of an inch.
        /// </summary>
        public PrinterPageSizes(PaperSize paperSize)
        {
            PaperName = paperSize.PaperName;
            Kind = paperSize.Kind;
            Width = FromHundredthsOfInch(paperSize.Width);
            Height = FromHundredthsOfInch(paperSize.Height);
        }

        public string PaperName { get; set; }

        public PaperKind Kind { get; set; }

        public Inches Width { get; set; }

        public Inches Height { get; set; }

        /// <summary>
        /// The size in a form that does not depend on the language, for the settings: width and
        /// height in twips, the kind and the name.
        /// </summary>
        public string UniqueIdentifier
        {
            get
            {
                return string.Join(IdentifierSeparator.ToString(),
                    ToTwips(Width).ToString(CultureInfo.InvariantCulture),
                    ToTwips(Height).ToString(CultureInfo.InvariantCulture),
                    ((int)Kind).ToString(CultureInfo.InvariantCulture),
                    PaperName ?? string.Empty);
            }
        }

        public string DebuggerDisplay => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##} x {2:0.##} in, {3})", PaperName, InchValue(Width), InchValue(Height), Kind);

        /// <summary>
        /// Reads the size back from its <see cref="UniqueIdentifier"/>. A string that is not one
        /// leaves the size unchanged.
        /// </summary>
        public void InitFromString(string identifier)
        {
            string[] parts = identifier?.Split(new[] { IdentifierSeparator }, 4);
            if (parts == null || parts.Length < 2
                || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int widthTw)
                || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int heightTw))
            {
                return;
            }

            Width = new Inches(widthTw / TwipsPerInch);
            Height = new Inches(heightTw / TwipsPerInch);
            Kind = parts.Length > 2 && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int kind)
                ? (PaperKind)kind
                : PaperKind.Custom;
            PaperName = parts.Length > 3 ? parts[3] : string.Empty;
        }

        /// <summary>
        /// Whether this paper has the given width and height, in this orientation.
        /// </summary>
        public bool Equals(Inches width, Inches height)
        {
            return IsClose(Width, width) && IsClose(Height, height);
        }

        /// <summary>
        /// Whether this paper has the given sides, in either orientation.
        /// </summary>
        public bool EqualsOrientationIrrelevant(Inches width, Inches height)
        {
            return Equals(width, height) || Equals(height, width);
        }

        /// <summary>
        /// Two paper sizes are equal when their width and height are; the name does not count.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PrinterPageSizes;
            return other != null && Equals(other.Width, other.Height);
        }

        public override int GetHashCode()
        {
            return Math.Round(InchValue(Width), 1).GetHashCode() ^ Math.Round(InchValue(Height), 1).GetHashCode();
        }

        public PrinterPageSizes Clone()
        {
            return (PrinterPageSizes)MemberwiseClone();
        }

        /// <summary>
        /// The size as a print ticket's media size (in 1/96 inch, short side first), named when
        /// it is a standard paper.
        /// </summary>
        public PageMediaSize ToPageMediaSize()
        {
            double width = InchValue(Width) * 96.0;
            double height = InchValue(Height) * 96.0;
            double shortSide = Math.Min(width, height);
            double longSide = Math.Max(width, height);

            PageMediaSizeName? name = PaperSizeNames.ToMediaSizeName(Kind);
            return name.HasValue
                ? new PageMediaSize(name.Value, shortSide, longSide)
                : new PageMediaSize(shortSide, longSide);
        }

        public override string ToString()
        {
            return PaperName ?? string.Empty;
        }

        private static Inches FromHundredthsOfInch(int hundredths)
        {
            return new Inches(hundredths / 100.0);
        }

        private static int ToTwips(Inches value)
        {
            return (int)Math.Round(InchValue(value) * TwipsPerInch);
        }

        private static bool IsClose(Inches a, Inches b)
        {
            if (a == null || b == null)
            {
                return false;
            }

            return Math.Abs(InchValue(a) - InchValue(b)) < Tolerance;
        }

        private static double InchValue(Inches value)
        {
            return value == null ? 0.0 : value.Value;
        }
    }
}
