/*
 * Turns change notifications arriving through onChange into five parameterless events, one per
 * change kind. Each is queued on the dispatcher with BeginInvoke instead of being invoked inline,
 * so subscribers run later on the dispatcher's context.
 */
namespace WordApp
{
    public class WordDocumentChangeEvents : quarefen.wordbe.IWordDocumentChangeListener
    {
        public event DocumentChangedDelegate BookmarksChanged;
        public event DocumentChangedDelegate ThemeChanged;
        public event DocumentChangedDelegate StyleChanged;
        public event DocumentChangedDelegate TrackingStateChanged;
        public event DocumentChangedDelegate AuthorsChanged;

        private readonly WordApp.Utils.IDispatcher _dispatcher;

        public WordDocumentChangeEvents(WordApp.Utils.IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// ChangeType values without a matching case fall through the switch and raise nothing.
        /// </summary>
        public override void onChange(quarefen.wordbe.ChangeType e)
        {
            switch (e)
            {
                case quarefen.wordbe.ChangeType.BookmarksChanged:
                    RaiseEvent(BookmarksChanged);
                    break;
                case quarefen.wordbe.ChangeType.ThemeChanged:
                    RaiseEvent(ThemeChanged);
                    break;
                case quarefen.wordbe.ChangeType.StyleChanged:
                    RaiseEvent(StyleChanged);
                    break;
                case quarefen.wordbe.ChangeType.TrackingStateChanged:
                    RaiseEvent(TrackingStateChanged);
                    break;
                case quarefen.wordbe.ChangeType.AuthorsChanged:
                    RaiseEvent(AuthorsChanged);
                    break;
            }
        }

        /// <summary>
        /// The handler list is captured when onChange runs, so subscribers added or removed before
        /// the queued action executes are not reflected; a null dispatcher drops the notification.
        /// </summary>
        private void RaiseEvent(DocumentChangedDelegate evt)
        {
            _dispatcher?.BeginInvoke(new System.Action(() => evt?.Invoke()));
        }
    }
}
