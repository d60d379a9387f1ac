// Stands in for the native document engine: collects an engine path as WPF path markup and as polylines.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace quarefen.wordbe
{
    /// <summary>
    /// What a path builds into: <see cref="PathMarkup"/> (WPF path mini-language) and, for the
    /// straight parts, <see cref="LinePoints"/> (one list of points per figure).
    /// </summary>
    public class BuildWPFPath
    {
        private readonly StringBuilder _markup = new StringBuilder();

        public string PathMarkup => _markup.ToString();

        public List<PointCollection> LinePoints { get; } = new List<PointCollection>();

        internal void MoveTo(double x, double y)
        {
            Append("M", x, y);
            LinePoints.Add(new PointCollection { new Point(x, y) });
        }

        internal void LineTo(double x, double y)
        {
            Append("L", x, y);
            if (LinePoints.Count == 0)
            {
                LinePoints.Add(new PointCollection());
            }
            LinePoints[LinePoints.Count - 1].Add(new Point(x, y));
        }

        internal void CubicTo(double x1, double y1, double x2, double y2, double x, double y)
        {
            Append("C", x1, y1);
            Append(string.Empty, x2, y2);
            Append(string.Empty, x, y);
        }

        internal void Close()
        {
            _markup.Append(" Z");
        }

        private void Append(string command, double x, double y)
        {
            _markup.Append(_markup.Length == 0 ? string.Empty : " ").Append(command)
                .Append(command.Length > 0 ? " " : string.Empty)
                .Append(x.ToString(CultureInfo.InvariantCulture)).Append(',').Append(y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
