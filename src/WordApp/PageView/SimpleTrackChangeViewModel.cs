/*
 * View model for one tracked-change rectangle, adding stroke and fill brushes and a stroke width
 * to RectViewModel. The setters notify even when the value is unchanged. Equality combines base
 * RectViewModel equality with the brushes and the width. PageViewModel.SimpleTrackChanges relies
 * on it through SequenceEqual to decide whether to notify. TrackChangeId is not part of equality
 * or the hash.
 */
using MiraLor;
using System;
using System.Windows;
using System.Windows.Media;

namespace WordApp.PageView
{
    class SimpleTrackChangeViewModel : RectViewModel
    {
        /// <summary>
        /// Translucent grey with alpha 31 of 255, the same default as the fill.
        /// </summary>
        Brush _strokeColor = new SolidColorBrush(new Color { A = 31, R = 79, G = 79, B = 79 });


        public Brush StrokeColor
        {
            get => _strokeColor;
            set
            {
                _strokeColor = value;
                NotifyPropertyChanged(nameof(StrokeColor));
            }
        }

        Brush _fillColor = new SolidColorBrush(new Color { A = 31, R = 79, G = 79, B = 79 });

        public Brush FillColor
        {
            get => _fillColor;
            set
            {
                _fillColor = value;
                NotifyPropertyChanged(nameof(FillColor));
            }
        }

        double _strokeWidth = 0;

        public double StrokeWidth
        {
            get => _strokeWidth;
            set
            {
                _strokeWidth = value;
                NotifyPropertyChanged(nameof(StrokeWidth));
            }
        }

        public int TrackChangeId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is SimpleTrackChangeViewModel viewModel))
            {
                return false;
            }
            else
            {
                // The brushes are compared with their own Equals, and the stroke width with exact
                // double equality.
                return base.Equals(obj) &&
                    this._strokeColor.Equals(viewModel._strokeColor) &&
                    this._fillColor.Equals(viewModel._fillColor) &&
                    this._strokeWidth == viewModel._strokeWidth;
            }
        }

        /// <summary>
        /// Hashes the same fields that Equals compares, leaving out TrackChangeId, so objects that
        /// are equal give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), _strokeColor.GetHashCode(), _fillColor.GetHashCode(), _strokeWidth.GetHashCode());
        }
    }
}
