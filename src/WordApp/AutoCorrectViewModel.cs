using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using MiraLor;
using MiraLor.ResourceManagement;
using quarefen.wordbe;

namespace WordApp
{
    /// <summary>
    /// The buttons of the corrections that the document made as the user typed. While
    /// ShowAutoCorrectButtons is on (a proofing option), UpdateAppliedCorrections asks the editor
    /// for the corrections still applied and places a button under each; otherwise there are
    /// none.
    /// </summary>
    public class AutoCorrectViewModel : ViewModelBase
    {
        private bool _showAutoCorrectButtons = true;

        public ObservableCollection<AutoCorrectIndicatorViewModel> Indicators { get; } = new ObservableCollection<AutoCorrectIndicatorViewModel>();

        public bool ShowAutoCorrectButtons
        {
            get { return _showAutoCorrectButtons; }
            set { SetProperty(ref _showAutoCorrectButtons, value); }
        }

        /// <summary>
        /// Rebuilds the buttons from the corrections the editor keeps; rectInWholeView places a
        /// correction's button in the view, and one it cannot place (an empty rect) is left out.
        /// </summary>
        public void UpdateAppliedCorrections(EditorView editorView, GetAutoCorrectRectInWholeViewDelegate rectInWholeView)
        {
            var indicators = new List<AutoCorrectIndicatorViewModel>();
            if (ShowAutoCorrectButtons && editorView != null)
            {
                foreach (AppliedCorrection correction in editorView.getAppliedCorrections())
                {
                    AutoCorrectRulesID rule = correction.getRuleId();
                    Rect rect = rectInWholeView(correction.getCursor(), rule);
                    if (rect.IsEmpty)
                    {
                        continue;
                    }

                    var indicator = new AutoCorrectIndicatorViewModel(correction, IsFormattingRule(rule), CreateMenuItems(correction, rule));
                    indicator.rect = rect;
                    indicators.Add(indicator);
                }
            }
            UpdateAutoCorrectViewModel(indicators);
        }

        /// <summary>
        /// Shows these buttons in place of the previous ones.
        /// </summary>
        public void UpdateAutoCorrectViewModel(List<AutoCorrectIndicatorViewModel> indicators)
        {
            Indicators.Clear();
            foreach (AutoCorrectIndicatorViewModel indicator in indicators)
            {
                Indicators.Add(indicator);
            }
        }

        private static bool IsFormattingRule(AutoCorrectRulesID rule)
        {
            return rule == AutoCorrectRulesID.automaticNumbering
                || rule == AutoCorrectRulesID.automaticBullets
                || rule == AutoCorrectRulesID.automaticContinueList;
        }

        /// <summary>
        /// Undo (or redo, once undone) the correction, stop making such corrections, and the
        /// proofing options.
        /// </summary>
        private static IList<MenuItemViewModel> CreateMenuItems(AppliedCorrection correction, AutoCorrectRulesID rule)
        {
            string undoId;
            string redoId;
            switch (rule)
            {
                case AutoCorrectRulesID.recognizeHyperlink:
                    undoId = "ChangeBackHyperlink";
                    redoId = "RedoHyperlink";
                    break;
                case AutoCorrectRulesID.capitalizeFirstLetterOfSentence:
                case AutoCorrectRulesID.correctTWoINitialCApitals:
                    undoId = "UndoAutoCapitalization";
                    redoId = "RedoAutoCapitalization";
                    break;
                case AutoCorrectRulesID.automaticNumbering:
                    undoId = "UndoAutomaticNumbering";
                    redoId = "RedoAutomaticNumbering";
                    break;
                case AutoCorrectRulesID.automaticBullets:
                    undoId = "UndoAutomaticBullets";
                    redoId = "RedoAutomaticBullets";
                    break;
                case AutoCorrectRulesID.automaticContinueList:
                    undoId = "UndoAutomaticContinueList";
                    redoId = "RedoAutomaticContinueList";
                    break;
                default:
                    undoId = "ChangeBackAutoCorrect";
                    redoId = "RedoAutoCorrect";
                    break;
            }

            var items = new List<MenuItemViewModel>();
            if (correction.canUndo())
            {
                items.Add(CreateItem(undoId, correction, true));
            }
            else if (correction.canRedo())
            {
                items.Add(CreateItem(redoId, correction, true));
            }
            items.Add(CreateItem("StopAutoCorrect", correction, false));
            items.Add(CreateItem("ProofingOptions", null, false));
            return items;
        }

        private static MenuItemViewModel CreateItem(string controlId, AppliedCorrection correction, bool selected)
        {
            return new MenuItemViewModel
            {
                ControlId = controlId,
                Command = ControlsManager.GetCommand(controlId),
                CommandParameter = correction,
                ShouldBeSelectedWhenDisplayed = selected
            };
        }
    }
}
