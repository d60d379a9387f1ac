using System.Globalization;
using System.Windows;
using System.Windows.Media;
using MiraLor;
using MiraLor.Controls.SideBars.ThemesSideBar;
using EFontListItemType = MiraLor.FontListItemViewModel.EFontListItemType;

namespace WordApp
{
    /// <summary>
    /// The picture of the table of contents in the insert menu: three headings, one per level,
    /// each indented by its level and followed by a dotted leader and its page number, in the
    /// document's heading font. LeftRightMargin and TopBottomMargin are the blank border around
    /// it, in device-independent units. The picture is drawn by RefreshTOCPreview when the menu
    /// shows it; ResetTOCPreview drops it after each change of the document (its theme may have
    /// changed), so that the next showing draws it again.
    /// </summary>
    public class TOCPreviewViewModel : ViewModelBase
    {
        private const double Width = 180;
        private const double LineHeight = 18;
        private const double FontSize = 11;
        private const double IndentPerLevel = 12;
        private const string DefaultFontName = "Calibri";

        private readonly WordDocumentViewModel _documentViewModel;
        private ImageSource _preview;

        public TOCPreviewViewModel(WordDocumentViewModel documentViewModel)
        {
            _documentViewModel = documentViewModel;
        }

        public double LeftRightMargin { get; set; }

        public double TopBottomMargin { get; set; }

        public ImageSource Preview
        {
            get { return _preview; }
            private set { SetProperty(ref _preview, value); }
        }

        /// <summary>
        /// Drops the picture; the next RefreshTOCPreview draws it again.
        /// </summary>
        public void ResetTOCPreview()
        {
            Preview = null;
        }

        /// <summary>
        /// Draws the picture unless it is already drawn.
        /// </summary>
        public void RefreshTOCPreview()
        {
            if (Preview != null)
            {
                return;
            }

            string fontName = _documentViewModel?.WordDocumentThemeViewModel?.GetThemeFontName(EFontListItemType.Major, FontScriptType.Latin);
            var typeface = new Typeface(string.IsNullOrEmpty(fontName) ? DefaultFontName : fontName);

            var drawing = new DrawingGroup();
            using (DrawingContext context = drawing.Open())
            {
                double height = 3 * LineHeight + 2 * TopBottomMargin;
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, Width + 2 * LeftRightMargin, height));
                var leaderPen = new Pen(Brushes.Gray, 1) { DashStyle = new DashStyle(new double[] { 1, 2 }, 0) };

                for (int level = 0; level < 3; level++)
                {
                    double top = TopBottomMargin + level * LineHeight;
                    double baseline = top + LineHeight * 0.75;
                    var heading = Text("Heading " + (level + 1), typeface);
                    var page = Text("1", typeface);
                    double left = LeftRightMargin + level * IndentPerLevel;
                    double right = LeftRightMargin + Width;

                    context.DrawText(heading, new Point(left, baseline - heading.Baseline));
                    context.DrawText(page, new Point(right - page.Width, baseline - page.Baseline));
                    context.DrawLine(leaderPen, new Point(left + heading.Width + 3, baseline), new Point(right - page.Width - 3, baseline));
                }
            }
            drawing.Freeze();
            Preview = new DrawingImage(drawing);
        }

        private static FormattedText Text(string text, Typeface typeface)
        {
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, FontSize, Brushes.Black);
        }
    }
}
