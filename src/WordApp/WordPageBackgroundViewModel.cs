/*
 * Exposes the page background color as a ColorPropertyViewModel bound to an EditorView. It starts
 * from the editor's current background and writes picked colors back through an asynchronous
 * change command on the document view model. EditorView must be set before PageColor is first
 * read, because building PageColor reads the editor.
 */
using quarefen.wordbe;
using OfficeSuite.DependencyInjection;
using System;
using WordApp.DocProperties;

namespace WordApp
{
    public class WordPageBackgroundViewModel : BasePropertiesViewModel
    {
        private EditorView _editorView;

        /// <summary>
        /// Null assignments are ignored, so a view that has been set cannot be cleared.
        /// </summary>
        public EditorView EditorView
        {
            set
            {
                if(value != null)
                {
                    _editorView = value;
                }
            }
        }

        private ColorPropertyViewModel _pageColor;
        public ColorPropertyViewModel PageColor
        {
            get
            {
                // Built on first read and then kept; setting a different EditorView later does not
                // rebuild it.
                return _pageColor ?? (_pageColor = new ColorPropertyViewModel("PageColor",
                    this,
                    new SetEditColorValueDelegate(setPageColor),
                    _editorView.getBackgroundColor2(),
                    _documentViewModel,
                    InitialBackGroundColor,
                    WordDocumentViewModel.LastPageColor,
                    CanApplyProperty));
            }
        }

        private WordColorItem InitialBackGroundColor
        {
            get
            {
                    // When getBackgroundColor2 has no value, the integer from getBackgroundColor
                    // is cast to uint and converted with ColorFromInt, with null as the item's
                    // second argument.
                    if (!_editorView.getBackgroundColor2().hasValue())
                    {
                        return new WordColorItem(ColorPropertyViewModel.ColorFromInt((uint)_editorView.getBackgroundColor()), null);
                    }
                    else
                    {
                        return ColorPropertyViewModel.TranslateEditColorToWordColorItem(_editorView.getBackgroundColor2().value(), _documentViewModel.MainWordDocument);
                    }
            }
        }

        private void setPageColor(EditColor color)
        {
            CallAsyncAction(() =>
                {
                    _editorView.setBackgroundColor(color);
                });
        }

        public WordPageBackgroundViewModel(WordDocumentViewModel documentViewModel)
            : base(documentViewModel)
        {
        }

        /// <summary>
        /// Declared async void, so setPageColor returns without waiting for the queued change
        /// command to finish.
        /// </summary>
        private async void CallAsyncAction(Action action)
        {
            await _documentViewModel.callAsyncTask(action, CommandTypeFlags.ChangeCommand, "SetPageColorAsyncTask");
        }
    }
}
