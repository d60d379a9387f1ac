/*
 * Holds the linked-text-boxes view model, taken from a document view model's active editing view
 * model once that model is a WordLinkedTextBoxesViewModel. SetDocumentViewModel stores the
 * viewport and sub-document container and tries to pick the model up at once. If that fails, it
 * subscribes to the document's PropertyChanged and retries whenever ActiveEditingViewModel
 * changes. Each model picked up first receives the stored viewport and container, then is
 * published through LinkedTextBoxes, whose change notification lets bindings follow.
 */
using System.ComponentModel;
using System.Windows;
using MiraLor;
using quarefen.wordbe;

namespace WordApp.SubDocumentViews
{
    public class WordLinkedTextBoxesHolderModel : ViewModelBase
    {
        WordDocumentViewModel _documentViewModel;
        private Rect _viewPort;
        private ISubDocumentContainer _subDocumentContainer;
        WordLinkedTextBoxesViewModel _linkedTextBoxes;

        public WordLinkedTextBoxesViewModel LinkedTextBoxes
        {
            get { return _linkedTextBoxes; }
            private set
            {
                if (_linkedTextBoxes != value)
                {
                    _linkedTextBoxes = value;
                    NotifyPropertyChanged(nameof(LinkedTextBoxes));
                }
            }
        }

        public bool HasLinkedTextBoxes => LinkedTextBoxes != null;

        public WordLinkedTextBoxesHolderModel()
        {
            
        }

        /// <summary>
        /// Returns false and changes nothing when there is no document or its active editing model
        /// is of another type; in that case the handler stays subscribed for later retries.
        /// </summary>
        private bool TrySetViewModel()
        {
            var model = _documentViewModel?.ActiveEditingViewModel as WordLinkedTextBoxesViewModel;

            if (model != null)
            {
                model.Viewport = _viewPort;
                model.SubDocumentContainer = _subDocumentContainer;
                LinkedTextBoxes = model;
                return true;
            }

            return false;
        }

        public void WordDocumentViewModel_PropertyChangedEventHandler (object sender, PropertyChangedEventArgs e)
        {
            // nameof yields just the member name "ActiveEditingViewModel", so this matches that
            // property's change notifications.
            if (e.PropertyName == nameof(_documentViewModel.ActiveEditingViewModel))
            {
                TrySetViewModel();
            }
        }
        public void SetDocumentViewModel(WordDocumentViewModel documentViewModel, Rect viewPort, ISubDocumentContainer subDocumentContainer)
        {
            // The handler is removed only when null is passed; passing another document does not
            // detach it from the current one.
            if (_documentViewModel != null && documentViewModel == null)
            {
                _documentViewModel.PropertyChanged -= WordDocumentViewModel_PropertyChangedEventHandler;
            }
            _documentViewModel = documentViewModel;

            if (_documentViewModel == null)
            {
                LinkedTextBoxes = null;
            }

            _viewPort = viewPort;
            _subDocumentContainer = subDocumentContainer;
            if (_documentViewModel != null)
            {
                // If the active model is already linked text boxes, no subscription is made.
                // Otherwise the view is emptied and the handler waits for ActiveEditingViewModel
                // to change.
                if (!TrySetViewModel())
                {
                    LinkedTextBoxes = null;
                    _documentViewModel.PropertyChanged += WordDocumentViewModel_PropertyChangedEventHandler;
                }
            }
        }
    }
}
