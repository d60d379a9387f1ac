/*
 * Listens to the text engine's document notifications and republishes them as events on the
 * dispatcher. Insert and delete events are queued once per notification. TextChanged and
 * TextMarkedAsDeleted are collapsed instead: inside a group bracketed by startGroupNotify and
 * endGroupNotify, only flags are set. When the outermost group ends, each flagged event is queued
 * once and its flag is reset. Every event therefore reaches subscribers asynchronously on the
 * dispatcher, not on the notifying thread.
 */
using quarefen.wordbe;
using WordApp.Utils;

namespace WordApp.ViewModels
{
    public class TextDocumentChangeEvents : ITextDocumentListener
    {
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Nesting depth of group notifications. The collapsed events wait while this is above
        /// zero.
        /// </summary>
        private int _inGroup = 0;
        private bool _textChanged = false;
        private bool _textMarkedAsDeleted = false;

        public event TextDocumentChangedDelegate TextChanged;
        public event TextDocumentChangedDelegate TextMarkedAsDeleted;
        public event TextInsertedDelegate TextInserted;
        public event TextDeletedDelegate TextDeleted;

        public TextDocumentChangeEvents(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public override void notifyTextAppended()
        {
            SetTextChanged();
        }

        public override void notifyTableResized(int pos, int length)
        {
            // no-op
        }

        public override void notifyTextInserted(int position, int length)
        {
            SetTextChanged();
            // Position and length are captured by the lambda, so each insertion is reported even
            // inside a group.
            _dispatcher?.BeginInvoke(() => { TextInserted?.Invoke(position, length); });
        }

        public override void notifyTextDeleted(int position, int length)
        {
            SetTextChanged();
            _dispatcher?.BeginInvoke(() => { TextDeleted?.Invoke(position, length); });
        }

        public override void notifyTextStyleChanged(int position, int length, int changeFlag, InvalidateInfo invalidateInfo)
        {

            // The two bits are tested independently, so a single style change can flag both
            // events.
            if ((changeFlag & TextChangesFlags.TRACK_DELETE) != 0)
            {
                SetTextMarkedAsDeleted();
            }

            if ((changeFlag & TextChangesFlags.TEXT_CHANGED) != 0)
            {
                SetTextChanged();
            }
        }

        public override void startGroupNotify(bool calledFromImporter)
        {
            _inGroup++;
        }

        public override void startGroupNotify()
        {
            _inGroup++;
        }

        public override void endGroupNotify()
        {
            // Each call must balance an earlier startGroupNotify. Pending events are raised only
            // when the depth returns to zero.
            _inGroup--;

            CheckRaiseEvents();
        }

        public override void notifyTextDocumentCleared(TextDocumentID textDocId, int textDocIdx)
        {
            // no_op 
        }

        private void CheckRaiseEvents()
        {
            if (_inGroup == 0)
            {
                // The flag is reset right after queuing, so several changes in one group produce a
                // single TextChanged. The queued lambda reads the event's subscribers when it
                // runs.
                if (_textChanged)
                {
                    _dispatcher?.BeginInvoke(() => { TextChanged?.Invoke(); });
                    _textChanged = false;
                }

                if (_textMarkedAsDeleted)
                {
                    _dispatcher?.BeginInvoke(() => { TextMarkedAsDeleted?.Invoke(); });
                    _textMarkedAsDeleted = false;
                }
            }
        }

        private void SetTextChanged()
        {
            _textChanged = true;

            CheckRaiseEvents();
        }

        private void SetTextMarkedAsDeleted()
        {
            _textMarkedAsDeleted = true;

            CheckRaiseEvents();
        }
    }
}
