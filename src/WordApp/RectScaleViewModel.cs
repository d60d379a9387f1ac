/*
 * View models that expose a rectangle as Top, Left, Width and Height for binding.
 * RectScaleViewModel passes the stored rectangle through an optional converter and caches the
 * result until the rectangle or converter changes. RectViewModel exposes the stored rectangle as
 * it is and compares instances by value.
 */
using System;
using System.Windows;
using MiraLor;

namespace WordApp
{
    public class RectScaleViewModel : MiraLor.ViewModelBase
    {
        public double Top { get { return ConvertedRect.Top; } }
        public virtual double Left { get { return ConvertedRect.Left; } }
        public double Width { get { return ConvertedRect.Width; } }
        public double Height { get { return ConvertedRect.Height; } }


        private Rect _rect;
        /// <summary>
        /// The getter returns the converted rectangle, while the setter stores the raw one and
        /// compares against the raw value. When a converter is set, writing back a value read here
        /// may count as a change.
        /// </summary>
        public Rect rect
        {
            get
            {
                return ConvertedRect;
            }
            set
            {
                if (_rect != value)
                {
                    _rect = value;
                    _convertedRect = null;
                    NotifyUpdatedRects();
                }
            }
        }

        /// <summary>
        /// Null marks the cache stale; it is refilled on the next read of any size property.
        /// </summary>
        private Rect? _convertedRect;
        private Rect ConvertedRect
        {
            get
            {
                if (_convertedRect == null)
                {
                    if (null != RcConverter)
                    {
                        _convertedRect = RcConverter(_rect);
                    }
                    else
                    {
                        _convertedRect = _rect;
                    }
                }
                return _convertedRect.Value;
            }
        }

        /// <summary>
        /// Changing the converter drops the cached result and notifies all bound values, even when
        /// the same converter is set again.
        /// </summary>
        internal ConvertRectDelegate RcConverter
        {
            get { return rcConverter; }
            set
            {
                _convertedRect = null;
                rcConverter = value;
                NotifyUpdatedRects();
            }
        }

        private ConvertRectDelegate rcConverter = null;

        void NotifyUpdatedRects()
        {
            NotifyPropertyChanged("rect");
            NotifyPropertyChanged("Top");
            NotifyPropertyChanged("Left");
            NotifyPropertyChanged("Width");
            NotifyPropertyChanged("Height");

        }
    }
    public class RectViewModel : MiraLor.ViewModelBase
    {
        public double Top { get { return _rect.Top; } }
        public double Left { get { return _rect.Left; } }
        public double Width { get { return _rect.Width; } }
        public double Height { get { return _rect.Height; } }

        private Rect _rect;
        public Rect rect
        {
            get { return _rect; }
            set
            {
                if (_rect != value)
                {
                    _rect = value;
                    NotifyPropertyChanged("rect");
                    NotifyPropertyChanged("Top");
                    NotifyPropertyChanged("Left");
                    NotifyPropertyChanged("Width");
                    NotifyPropertyChanged("Height");
                }
            }
        }

        #region Object override methods

        /// <summary>
        /// Two instances are equal when they wrap equal rectangles. The hash code uses the same
        /// rectangle, so equal instances hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            RectViewModel vm = obj as RectViewModel;
            return (vm != null) && _rect.Equals(vm._rect);
        }

        public override int GetHashCode()
        {
            return _rect.GetHashCode();
        }

        #endregion
    }

    class SelectionOverlayViewModel : RectViewModel
    {
    }

}
