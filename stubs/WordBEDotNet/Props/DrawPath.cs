// Stands in for the native document engine: one path of a shape, filled or stroked.
using System;

namespace quarefen.wordbe
{
    public class DrawPath
    {
        private readonly Action<BuildWPFPath> _build;
        private readonly bool _fill;
        private readonly bool _stroke;

        internal DrawPath(Action<BuildWPFPath> build, bool fill, bool stroke)
        {
            _build = build;
            _fill = fill;
            _stroke = stroke;
        }

        public bool isFill()
        {
            return _fill;
        }

        public bool isStroke()
        {
            return _stroke;
        }

        public void buildPath(BuildWPFPath path)
        {
            _build(path);
        }
    }
}
