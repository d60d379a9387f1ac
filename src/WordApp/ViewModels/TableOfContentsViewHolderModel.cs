/*
 * Holds the current list of table-of-contents view models for binding. It routes drag and focus
 * requests to the owning presenter view model.
 */
using MiraLor;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe;
using WordApp.Dialogs;

namespace WordApp.ViewModels
{
    public class TableOfContentsViewHolderModel : ViewModelBase
    {
        public List<TableOfContentsViewModel> TableOfContentsList
        {
            get => _tableOfContentsList;
            set
            {
                // SequenceEqual uses each item's Equals override, so assigning an equal list keeps
                // the old instance and raises no notification. The value must not be null.
                if (!_tableOfContentsList.SequenceEqual(value))
                {
                    _tableOfContentsList = value;
                    NotifyPropertyChanged(nameof(TableOfContentsList));
                }
            }
        }

        private List<TableOfContentsViewModel> _tableOfContentsList = new List<TableOfContentsViewModel>();
        private WordBasePresenterViewModel _model;

        public TableOfContentsViewHolderModel(WordBasePresenterViewModel model)
        {
            _model = model;
        }

        public void StartDragDrop(object sender)
        {
            // Dragging starts only in the main text and only when the mouse status is not already
            // a drag source. If the model or the mouse status is null, the comparison is false and
            // nothing happens.
            if (_model?.DocumentTextId == DocumentEditorTextId.mainText
                && _model?.MouseStatus?.DragDropSource == false)
            {
                _model?.StartDragDrop(sender);
            }
        }

        public void EndSelect()
        {
            // Returns focus to the cursor while keeping the current selection.
            _model?.CursorViewModel?.RequestFocus(keepSelection: true);
        }
    }
}
