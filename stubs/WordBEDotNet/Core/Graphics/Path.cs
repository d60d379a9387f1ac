// Stands in for the native document engine: a path in twips (comment balloons and their connectors).
using System.Collections.Generic;
using System.Windows;

namespace quarefen.wordbe
{
    /// <summary>
    /// A path of straight figures: the engine fills it (see the pages presentation's
    /// getPathForComment), the app transforms it and builds it into WPF markup.
    /// </summary>
    public partial class Path
    {
        private readonly List<List<Point>> _figures = new List<List<Point>>();
        private readonly List<bool> _closed = new List<bool>();

        public Path()
        {
        }

        internal void Clear()
        {
            _figures.Clear();
            _closed.Clear();
        }

        internal void MoveTo(double x, double y)
        {
            _figures.Add(new List<Point> { new Point(x, y) });
            _closed.Add(false);
        }

        internal void LineTo(double x, double y)
        {
            if (_figures.Count == 0)
            {
                MoveTo(x, y);
                return;
            }
            _figures[_figures.Count - 1].Add(new Point(x, y));
        }

        internal void Close()
        {
            if (_closed.Count > 0)
            {
                _closed[_closed.Count - 1] = true;
            }
        }

        /// <summary>
        /// Adds a closed rectangle figure.
        /// </summary>
        internal void AddRect(Rect rect)
        {
            MoveTo(rect.Left, rect.Top);
            LineTo(rect.Right, rect.Top);
            LineTo(rect.Right, rect.Bottom);
            LineTo(rect.Left, rect.Bottom);
            Close();
        }

        /// <summary>
        /// Maps every point through the matrix (x' = M00 x + M01 y + M02, y' = M10 x + M11 y + M12).
        /// </summary>
        public void transform(Matrix3 matrix)
        {
            foreach (List<Point> figure in _figures)
            {
                for (int i = 0; i < figure.Count; i++)
                {
                    Point p = figure[i];
                    figure[i] = new Point(matrix.M00 * p.X + matrix.M01 * p.Y + matrix.M02, matrix.M10 * p.X + matrix.M11 * p.Y + matrix.M12);
                }
            }
        }

        public void buildPath(BuildWPFPath builder)
        {
            for (int f = 0; f < _figures.Count; f++)
            {
                List<Point> figure = _figures[f];
                builder.MoveTo(figure[0].X, figure[0].Y);
                for (int i = 1; i < figure.Count; i++)
                {
                    builder.LineTo(figure[i].X, figure[i].Y);
                }
                if (_closed[f])
                {
                    builder.Close();
                }
            }
        }
    }
}
