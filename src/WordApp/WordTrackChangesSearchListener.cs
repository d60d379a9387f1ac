/*
 * Connects a track-changes search to the UI. The search manager reports results to the listener,
 * which posts each one to the application dispatcher so it is handled on the UI thread.
 * WordTrackChangesViewModel builds the pair, links the manager back to the listener, and tears
 * both down in ClearTrackChangesManager.
 */
using System;
using quarefen.wordbe;
using System.Windows.Threading;
using System.Windows;
using MiraLor;
using OfficeSuite.Localization;

namespace WordApp
{
    public class WordTrackChangesSearchListener : TrackChangesSearchListener
	    {
	        private WordBasePresenterViewModel _documentPresentation;
	        private TrackChangesSearchManager _wordTrackChangesViewModel;
	
	        public WordTrackChangesSearchListener(WordBasePresenterViewModel documentPresentation)
	        {
	            _documentPresentation = documentPresentation;
	        }
	
	        /// <summary>
	        /// Until this is called, and after it is reset to null, the null-conditional calls make
	        /// any callback that needs the manager do nothing.
	        /// </summary>
	        public void setManagerTrackChanges(TrackChangesSearchManager wordTrackChangesViewModel)
	        {
	            _wordTrackChangesViewModel = wordTrackChangesViewModel;
	        }
	
	        /// <summary>
	        /// The manager moves to the change at Normal priority. Scrolling the selection into
	        /// view is queued at ApplicationIdle, which is lower, so it runs after that move and
	        /// any other pending normal work.
	        /// </summary>
	        public override void changeFound(int position, int length)
	        {
	            MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => _wordTrackChangesViewModel?.handleChangeFoundAt(position, length)));
	            MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() => _documentPresentation.MakeSelectionVisible(true)));
	        }
	
	        public override void beginOfDocumentReached()
	        {
	            MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => _wordTrackChangesViewModel?.prevChangeFromBegin()));
	        }
	
	        public override void endOfDocumentReached()
	        {
	            MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => _wordTrackChangesViewModel?.nextChangeFromEnd()));
	        }
	
	        /// <summary>
	        /// Only shows an information message box on the UI thread; it does not use the manager.
	        /// </summary>
	        public override void noChangesInDocument()
	        {
	            MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => MSMessageBox.Show(LocalizersRegistry.Localize("TrackChanges_NoMoreChanges"), LocalizersRegistry.Localize("TrackChanges_Title"), MSMessageBoxButton.OK, MSMessageBoxImage.Asterisk, null)));
	        }
	    }
	
	    public class WordTrackChangesViewModel : ViewModelBase
	    {
	        private TrackChangesSearchManager _managerTrackChanges;
	        private WordTrackChangesSearchListener _listener;
	
	
	        /// <summary>
	        /// The listener must exist before the manager, which receives it through
	        /// TrackChangesListener. Only then can the manager be linked back to the listener.
	        /// </summary>
	        public WordTrackChangesViewModel(EditorView editorView, WordBasePresenterViewModel documentPresentation)
	        {
	            _listener = new WordTrackChangesSearchListener(documentPresentation);
	            _managerTrackChanges = new TrackChangesSearchManager(TrackChangesListener, editorView);
	            _listener.setManagerTrackChanges(_managerTrackChanges);
	        }
	
	        public TrackChangesSearchManager ManagerTrackChanges
	        {
	            get { return _managerTrackChanges; }
	        }
	
	        public WordTrackChangesSearchListener TrackChangesListener
	        {
	            get
	            {
	                return _listener;
	            }
	        }
	
	        /// <summary>
	        /// Stops and disposes the manager, then unlinks it from the listener, so callbacks
	        /// still queued on the dispatcher find no manager. Once both fields are null, a second
	        /// call does nothing.
	        /// </summary>
	        public void ClearTrackChangesManager()
	        {
	            _managerTrackChanges?.stop();
	            _managerTrackChanges?.Dispose();
	            _listener?.setManagerTrackChanges(null);
	            _managerTrackChanges = null;
	            _listener = null;
	        }
	    }
}
