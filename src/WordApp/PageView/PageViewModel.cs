/*
 * Per-page view model that extends TextInRectViewModel with three overlays: track-change
 * rectangles, comment balloons, and comment indicators. It also exposes the page's HeaderFooter
 * editor model. Balloons are built from the engine's CommentInfoVector, converting twips to IPs
 * through PixelsTwipsAndIPs. They are rebuilt only when forced or when the comment ids differ.
 * When the base scaleRect yields a scale, existing balloons are rescaled in place instead of
 * rebuilt. Indicators arrive raw in AllCommentIndicators. UpdatePageCombinedIndicators queues
 * background dispatcher work that merges nearby ones into the bound CommentIndicators.
 */
using CommonServiceLocator;
using MiraLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using WordApp.PageView;
using WordApp.Sidebars.Comments;
using WordApp.Utils;

namespace WordApp.PageView
{
    internal class PageViewModel : TextInRectViewModel
    {
        private List<SimpleTrackChangeViewModel> _simpleTrackChanges = new List<SimpleTrackChangeViewModel>();
        /// <summary>A storage for the parent collection of pages</summary>
        protected WordPagesViewModel _parentPagesViewModel;
        public List<BalloonCommentViewModel> Balloons => _balloons;

        private List<WordCommentIndicatorViewModel> _allCommentIndicators;
        /// <summary>
        /// Raw input for MergeComments. Its setter raises no notification, whereas the merged
        /// CommentIndicators notifies through SetProperty.
        /// </summary>
        public List<WordCommentIndicatorViewModel> AllCommentIndicators 
        { 
            get
            {
                return _allCommentIndicators;
            }
            set
            {
                _allCommentIndicators = value;
            }
        }


        private IList<WordCommentIndicatorViewModel> _CommentIndicators;
        public IList<WordCommentIndicatorViewModel> CommentIndicators 
        { 
            get
            {
                return _CommentIndicators;
            }
            set
            {
                SetProperty(ref _CommentIndicators, value);
            }
        }

        List<BalloonCommentViewModel> _balloons = new List<BalloonCommentViewModel>();

        public List<SimpleTrackChangeViewModel> SimpleTrackChanges
        {
            get => _simpleTrackChanges;
            private set
            {
                // SequenceEqual uses SimpleTrackChangeViewModel.Equals, so an element-wise equal
                // list raises no notification. The value must be non-null, because SequenceEqual
                // throws on a null argument.
                if (!_simpleTrackChanges.SequenceEqual(value))
                {
                    _simpleTrackChanges = value;
                    NotifyPropertyChanged(nameof(SimpleTrackChanges));
                }
            }
        }

        /// <summary>
        /// Each engine tile is turned into a Rect (left, top, width, height) and passed through
        /// rcConverter into view coordinates. Brushes and stroke width keep their defaults.
        /// </summary>
        private List<SimpleTrackChangeViewModel> prepareSimpleTrackChangeVM(quarefen.wordbe.RectFVector tiles, ConvertRectDelegate rcConverter)
        {
            var result = new List<SimpleTrackChangeViewModel>(tiles.Count);
            foreach (quarefen.wordbe.RectF tile in tiles)
            {
                SimpleTrackChangeViewModel viewModel = new SimpleTrackChangeViewModel();
                // apply converter
                Rect rc = new Rect(tile.left, tile.top, tile.width(), tile.height());
                rc = rcConverter(rc);
                viewModel.rect = rc;
                result.Add(viewModel);
            }
            return result;
        }

        internal void UpdateSimpleTrackChangeView(quarefen.wordbe.RectFVector selectionTiles, ConvertRectDelegate rcConverter)
        {
            SimpleTrackChanges = prepareSimpleTrackChangeVM(selectionTiles, rcConverter);
        }

        /// <summary>
        /// A 405-twip square, converted to IPs anew on each balloon update.
        /// </summary>
        private static readonly Size DeleteButtonSizeInTwips = new Size(405, 405);

        internal void UpdateCommentBalloon(quarefen.wordbe.CommentInfoVector balloons, PixelsTwipsAndIPs pixelsAndIp, bool forceUpdate)
        {
            // The skip test compares only comment ids by position. A balloon that moved but kept
            // its id is therefore rebuilt only when forceUpdate is true.
            if (!forceUpdate && CheckEqualBalloons(balloons))
            {
                return;
            }

            var priv_balloons = new List<BalloonCommentViewModel>();
            for (int i = 0; i < balloons.Count; i++)
            {
                var curInfo = balloons[i];
                // Only non-null revision comments become balloons.
                if (curInfo == null || !curInfo.isRevisionComment())
                {
                    continue;
                }
                var userId = curInfo.getUserId();
                var balloonColor = System.Windows.Media.Colors.Black;
                // When the user id is -1, the balloon stays opaque black. Otherwise the user's
                // ARGB foreground color is copied channel by channel.
                if (userId != -1)
                {
                    var userColor = quarefen.wordbe.UserColorGetter.getForegroundColorForUser(userId);
                    balloonColor.A = (byte) userColor.getAlpha();
                    balloonColor.R = (byte) userColor.getRed();
                    balloonColor.G = (byte) userColor.getGreen();
                    balloonColor.B = (byte) userColor.getBlue();
                }

                var balloonPath = new quarefen.wordbe.Path();
                // The engine fills the path with the comment's rectangle in twips. BuildWPFPath
                // then collects its polylines as point lists.
                ParentPagesViewModel.getRectangleForComment(curInfo, balloonPath);
                var balloonWPF = new quarefen.wordbe.BuildWPFPath();
                balloonPath.buildPath(balloonWPF);
                // we suppose that the balloon is rectangle-like
                var boundingRect = new Rect();
                // A bounding rect is made only when the first polyline has exactly four points,
                // using points 0 and 2 as opposite corners. Otherwise the rect stays empty. For
                // example, corners (1440, 2880) and (4320, 3600) give a width of 4320 - 1440 - 20
                // = 2860 twips and a height of 720 twips before conversion. Each converted value
                // is floored.
                if (balloonWPF.LinePoints.Count > 0)
                {
                    var balloonPoints = balloonWPF.LinePoints[0];
                    if (balloonPoints.Count == 4)
                    {
                        var x = Math.Floor(pixelsAndIp.twipsToIP(balloonPoints[0].X));
                        var y = Math.Floor(pixelsAndIp.twipsToIP(balloonPoints[0].Y));
                        var width = Math.Floor(pixelsAndIp.twipsToIP(balloonPoints[2].X - balloonPoints[0].X - 20));// -20 is to compensate the delete button in commentView
                        var height = Math.Floor(pixelsAndIp.twipsToIP(balloonPoints[2].Y - balloonPoints[0].Y));
                        boundingRect = new Rect(x, y, width, height);
                    }
                }

                var newView = new BalloonCommentViewModel();
                newView.rect = boundingRect;
                // A 30-twip stroke that never drops below 1 IP, even at small zoom.
                newView.StrokeWidth = Math.Max((int)pixelsAndIp.twipsToIP(30), 1);
                newView.BalloonColor = new SolidColorBrush(balloonColor);

                // The connector path is transformed into IPs with a matrix before building,
                // whereas the rectangle corners above were converted one value at a time.
                ParentPagesViewModel.getPathForComment(curInfo, balloonPath);
                var pathWPF = new quarefen.wordbe.BuildWPFPath();
                balloonPath.transform(pixelsAndIp.twipsToIPinMatrix3());
                balloonPath.buildPath(pathWPF);
                if (pathWPF.LinePoints.Count > 0)
                {
                    var pathPoints = pathWPF.LinePoints[0];
                    newView.LinePoints = pathPoints;
                }

                newView.CommentId = curInfo.getCommentId();
                newView.DeleteButtonSize = pixelsAndIp.twipsToIP(DeleteButtonSizeInTwips);

                priv_balloons.Add(newView);
            }
            // The new list is swapped in whole and then announced, so bindings never see a
            // half-filled list.
            _balloons = priv_balloons;
            NotifyPropertyChanged("Balloons");
        }

        /// <summary>
        /// Returns false if either side is null or the counts differ. Otherwise it compares ids
        /// index by index.
        /// </summary>
        private bool CheckEqualBalloons(quarefen.wordbe.CommentInfoVector balloons)
        {
            if (_balloons == null || balloons == null)
            {
                return false;
            }
            if (_balloons.Count != balloons.Count)
            {
                return false;
            }
            for (int i = 0; i < _balloons.Count; i++)
            {
                if (_balloons[i].CommentId != balloons[i].getCommentId())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// After a reset, the next update with any non-empty vector rebuilds because the counts
        /// differ. An empty vector still matches and is skipped.
        /// </summary>
        public void ResetBalloons()
        {
            _balloons = new List<BalloonCommentViewModel>();
            NotifyPropertyChanged("Balloons");
        }
        /// <summary>
        /// The X scale is applied to the rect's X and width, the point X values, the stroke width,
        /// and both delete-button dimensions. The Y scale is applied only to the rect's Y and
        /// height and the point Y values. For example, scale (2, 1.5) turns rect (10, 20, 100, 40)
        /// into (20, 30, 200, 60) and a 27×27 delete button into 54×54.
        /// </summary>
        private void ScaleBalloons(Point scale)
        {
            foreach (var b in Balloons)
            {
                var rwB = b.rect;
                rwB.X *= scale.X;
                rwB.Width *= scale.X;
                rwB.Y *= scale.Y;
                rwB.Height *= scale.Y;
                b.rect = rwB;
                // A new PointCollection is assigned through the LinePoints setter instead of
                // editing the existing points.
                var path = new PointCollection();
                for (int i = 0; i < b.LinePoints.Count; i++)
                {
                    var p = b.LinePoints[i];
                    var p1 = new Point(p.X * scale.X, p.Y * scale.Y);
                    path.Add(p1);    
                }
                b.LinePoints = path;
                b.StrokeWidth *= scale.X;

                var s = b.DeleteButtonSize;
                s.Width *= scale.X;
                s.Height *= scale.X;
                b.DeleteButtonSize = s;
            }
        }

        string _pageAutomationId;

        public string PageAutomationId => _pageAutomationId;

        /// <summary>A safe read-only property getter</summary>
        /// <value>A reference to the parent viewmodel collection</value>
        public WordPagesViewModel ParentPagesViewModel => _parentPagesViewModel;

        private HeaderFooterPageEditorViewModel _headerFooter = null;

        public HeaderFooterPageEditorViewModel HeaderFooter
        {
            get => _headerFooter;
            set
            {
                if ((object)_headerFooter != (object)value)
                {
                    _headerFooter = value;
                    NotifyPropertyChanged("HeaderFooter");
                }
            }
        }

        public PageViewModel(WordPagesViewModel parent, int pageIndex)
            : base(parent, pageIndex)
        {
            // The dispatcher is resolved once, through the service locator's IServiceProvider
            // interface.
            _dispatcher = (IDispatcher)((IServiceProvider)ServiceLocator.Current).GetService(typeof(IDispatcher));
            _parentPagesViewModel = parent;
            // For example, page index 3 gives the automation id "Page3".
            this._pageAutomationId ="Page"+ pageIndex.ToString();
        }

        /// <summary>
        /// A NaN X from the base means there is no scale to apply, so the balloons are left
        /// untouched.
        /// </summary>
        protected override Point scaleRect()
        {
            Point newScale = base.scaleRect();
            if (!double.IsNaN(newScale.X))
            {
                ScaleBalloons(newScale);
            }
            return newScale;
        }

        private IDispatcherOperation _updateIndicatorsOperation;
        private IDispatcher _dispatcher;

        /// <summary>
        /// At most one merge is pending at a time, and calls made while it is pending are dropped.
        /// The queued lambda reads AllCommentIndicators when it runs, so it still picks up the
        /// latest list.
        /// </summary>
        public void UpdatePageCombinedIndicators() 
        {
            if (_updateIndicatorsOperation == null || _updateIndicatorsOperation.Task.IsCompleted)
            {
                _updateIndicatorsOperation = _dispatcher.BeginInvoke(new Action(() =>
                {
                    // No merge is done while the parent has no model, since the zoom comes from
                    // that model.
                    if (_parentPagesViewModel.Model != null)
                    {
                        CommentIndicators = MergeComments(AllCommentIndicators);
                    }
                }), DispatcherPriority.Background);
            }
        }


        /// <summary>
        /// Distance in zoomed units under which two indicators are combined.
        /// </summary>
        private const int CommentCombineThreshold = 20;

        /// <summary>
        /// Combines the comment indicators that are near each other into a single view.
        /// </summary>
        /// <param name="inputComments">The list to be flattened.</param>
        /// <returns>Flattened collection.</returns>
        private IList<WordCommentIndicatorViewModel> MergeComments(IList<WordCommentIndicatorViewModel> inputComments) 
        {
            var outputList = new List<WordCommentIndicatorViewModel>();

            WordCommentIndicatorViewModel combinedComment = null;
            var zoom = _parentPagesViewModel.Model.getZoom();
            int startindex = 0;
            int combinedCommentsCount = 1;
            // Each candidate is compared to the first indicator of the current group, not to the
            // previous one. With tops 100, 105, 150 at zoom 1: 105 joins 100 (difference 5) and
            // 150 does not (difference 50). The group is output and the loop ends with startindex
            // 2. The tail step then adds the last indicator, giving two outputs.
            while ( startindex + combinedCommentsCount < inputComments.Count) 
            {
                // Cloning keeps AppendCommentIds from altering the input indicators.
                var currentComment = inputComments[startindex].Clone();
                var nextComment = inputComments[startindex + combinedCommentsCount];
                double scaledY = currentComment.Top * zoom;
                double scaledOldY = nextComment.Top * zoom;
                if (Math.Abs(scaledY - scaledOldY) < CommentCombineThreshold)
                {
                    (combinedComment ?? currentComment).AppendCommentIds(nextComment.CommentIds);
                    combinedComment = combinedComment ?? currentComment;
                    combinedCommentsCount++;
                }
                else
                {
                    outputList.Add(combinedComment ?? currentComment);
                    combinedComment = null;
                    startindex = startindex + combinedCommentsCount;
                    combinedCommentsCount = 1;
                }
            }
            if (inputComments.Count > 0)
            {
                // Adds the still-open group, or, if there is none, the original last indicator
                // without cloning it. An empty input yields an empty list.
                outputList.Add(combinedComment ?? inputComments.Last());
            }
            return outputList;
        }
    }
}
