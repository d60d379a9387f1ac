using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// What a document view remembers to come back to the same place: zoom, scroll position and the two
    /// ends of the selection. A view with more to remember derives from it.
    /// </summary>
    public class BasePresenterViewModelState
    {
        /// <summary>Scroll offset of the view.</summary>
        public Point _scroll;

        /// <summary>Zoom scale of the view (1 is 100%).</summary>
        public float _zoom = 1f;

        /// <summary>Text position of the selection's fixed end.</summary>
        public int _staticPos;

        /// <summary>Text position of the selection's moving end.</summary>
        public int _movingPos;

        /// <summary>Whether the state was saved from the page view (false for the web view).</summary>
        public bool _inPageView;
    }
}
