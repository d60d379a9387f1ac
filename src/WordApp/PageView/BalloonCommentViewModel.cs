/*
 * View-model for a comment balloon drawn as a rectangle, adding the balloon's brush, connector
 * line points and stroke width, plus a delete command, the comment's id and the delete button's
 * size. Setters store the value and raise change notification through the inherited
 * NotifyPropertyChanged, so bound views refresh.
 */
namespace WordApp.PageView
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;

    internal class BalloonCommentViewModel : RectViewModel
    {
        Brush _balloonColor;
        PointCollection _linePoints;
        double _strokeWidth;

        ICommand _deleteCommand;
        Size _deleteButtonSize;

        #region Mobile properties

        public Brush BalloonColor
        {
            get { return _balloonColor; }
            set
            {
                _balloonColor = value;
                NotifyPropertyChanged("BalloonColor");
            }
        }

        /// <summary>
        /// The getter never returns null: on first read, or after null is assigned, it creates an
        /// empty collection without raising a notification.
        /// </summary>
        public PointCollection LinePoints
        {
            get
            {
                if (_linePoints == null)
                    _linePoints = new PointCollection();

                return _linePoints;
            }
            set
            {
                _linePoints = value;
                NotifyPropertyChanged("LinePoints");
            }
        }


        public double StrokeWidth
        {
            get { return _strokeWidth; }
            set
            {
                _strokeWidth = value;
                NotifyPropertyChanged("StrokeWidth");
            }
        }

        #endregion

        #region Desktop properties

        /// <summary>
        /// Derived from DeleteCommand rather than stored, so it is true exactly when a command is
        /// assigned.
        /// </summary>
        public bool CanDelete
        {
            get { return _deleteCommand != null; }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                _deleteCommand = value;
                NotifyPropertyChanged("DeleteCommand");
                // CanDelete has no setter of its own, so its change is announced here.
                NotifyPropertyChanged("CanDelete");
            }
        }

        /// <summary>
        /// Plain auto-property, so changing the id raises no notification.
        /// </summary>
        public int CommentId
        {
            get;
            set;
        }

        public Size DeleteButtonSize
        {
            get { return _deleteButtonSize; }
            set
            {
                // Unlike the other setters, this one raises a notification only when the size
                // actually changes.
                if (_deleteButtonSize != value)
                {
                    _deleteButtonSize = value;
                    NotifyPropertyChanged("DeleteButtonSize");
                }
            }
        }

        #endregion
    }
}
