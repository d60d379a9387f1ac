/*
 * View model for one table of contents drawn as a rectangle. It carries the table's text range and
 * commands that select, update or delete that range through the presenter's editor view. Equality
 * combines the base rectangle equality with the range and the modify-button flag, which lets the
 * holder skip notifications when a list is unchanged.
 */
using System.Windows;
using System.Windows.Input;
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using WordApp.Dialogs;

namespace WordApp.ViewModels
{
    public class TableOfContentsViewModel : RectViewModel
    {
        public TDTextRange Range { get; set; } = new TDTextRange();
        public bool ShowModifyButtons { get; set; }

        /// <summary>
        /// Each command is created on first access and cached in its backing field.
        /// </summary>
        public ICommand SelectCommand => _selectCommand ?? (_selectCommand = new DelegateCommand(Select));
        private ICommand _selectCommand;

        public ICommand UpdateCommand => _updateCommand ?? (_updateCommand = new DelegateCommand(Update));
        private ICommand _updateCommand;

        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(Delete));
        private ICommand _deleteCommand;

        private WordBasePresenterViewModel _model;

        public TableOfContentsViewModel(WordBasePresenterViewModel model)
        {
            _model = model;
        }

        private void Select(object param)
        {
            _model?.Model?.getEditorView()?.selectTOCInRange(Range);
        }

        private void Update(object param)
        {
            // ShowDialog blocks until the update dialog closes, and focus returns to the cursor
            // only after that.
            new UpdateTOCDialog(_model) { TextRange = Range }.ShowDialog();
            _model?.CursorViewModel?.RequestFocus(keepSelection: true);
        }

        private void Delete(object param)
        {
            // Each step is null-guarded, so a missing model or editor view skips the deletion.
            // Focus is still requested whenever the cursor view model exists.
            _model?.Model?.getEditorView()?.deleteTOCRange(Range);
            _model?.CursorViewModel?.RequestFocus(keepSelection: true);
        }

        public override bool Equals(object obj)
        {
            if (obj is TableOfContentsViewModel other)
            {
                return base.Equals(obj) &&
                       Range.Equals(other.Range) &&
                       ShowModifyButtons.Equals(other.ShowModifyButtons);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same three parts that Equals compares, so equal instances produce equal
            // hash codes.
            return MiraLor.Utils.HashCode.Combine(base.GetHashCode(), Range.GetHashCode(), ShowModifyButtons.GetHashCode());
        }

    }
}
