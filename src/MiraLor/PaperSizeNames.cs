using System;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;

namespace MiraLor
{
    /// <summary>
    /// The standard papers with both of their names (the printer settings' kind and the print
    /// ticket's media name) and their real sizes in inches, short side first.
    /// </summary>
    internal static class PaperSizeNames
    {
        private static readonly (PaperKind Kind, PageMediaSizeName Name, double Width, double Height)[] Papers =
        {
            (PaperKind.Letter, PageMediaSizeName.NorthAmericaLetter, 8.5, 11.0),
            (PaperKind.Legal, PageMediaSizeName.NorthAmericaLegal, 8.5, 14.0),
            (PaperKind.Executive, PageMediaSizeName.NorthAmericaExecutive, 7.25, 10.5),
            (PaperKind.Tabloid, PageMediaSizeName.NorthAmericaTabloid, 11.0, 17.0),
            (PaperKind.Statement, PageMediaSizeName.NorthAmericaStatement, 5.5, 8.5),
            (PaperKind.A3, PageMediaSizeName.ISOA3, 297 / 25.4, 420 / 25.4),
            (PaperKind.A4, PageMediaSizeName.ISOA4, 210 / 25.4, 297 / 25.4),
            (PaperKind.A5, PageMediaSizeName.ISOA5, 148 / 25.4, 210 / 25.4),
            (PaperKind.A6, PageMediaSizeName.ISOA6, 105 / 25.4, 148 / 25.4),
            (PaperKind.B4, PageMediaSizeName.JISB4, 257 / 25.4, 364 / 25.4),
            (PaperKind.B5, PageMediaSizeName.JISB5, 182 / 25.4, 257 / 25.4),
            (PaperKind.Number10Envelope, PageMediaSizeName.NorthAmericaNumber10Envelope, 4.125, 9.5),
            (PaperKind.MonarchEnvelope, PageMediaSizeName.NorthAmericaMonarchEnvelope, 3.875, 7.5),
            (PaperKind.DLEnvelope, PageMediaSizeName.ISODLEnvelope, 110 / 25.4, 220 / 25.4),
            (PaperKind.C5Envelope, PageMediaSizeName.ISOC5Envelope, 162 / 25.4, 229 / 25.4),
            (PaperKind.B5Envelope, PageMediaSizeName.ISOB5Envelope, 176 / 25.4, 250 / 25.4),
        };

        /// <summary>
        /// Sizes closer than this, in inches, are the same paper.
        /// </summary>
        private const double Tolerance = 0.02;

        public static PageMediaSizeName? ToMediaSizeName(PaperKind kind)
        {
            var paper = Papers.FirstOrDefault(p => p.Kind == kind);
            return paper.Kind == kind && kind != PaperKind.Custom ? paper.Name : (PageMediaSizeName?)null;
        }

        /// <summary>
        /// The media name of the standard paper with these sides, in either orientation; null for
        /// any other size.
        /// </summary>
        public static PageMediaSizeName? FindMediaSizeName(double widthInches, double heightInches)
        {
            double shortSide = Math.Min(widthInches, heightInches);
            double longSide = Math.Max(widthInches, heightInches);

            foreach (var paper in Papers)
            {
                if (Math.Abs(paper.Width - shortSide) < Tolerance && Math.Abs(paper.Height - longSide) < Tolerance)
                {
                    return paper.Name;
                }
            }

            return null;
        }
    }
}
