/*
 * Holds the table selection and move delegates for every page rectangle, and tracks which table
 * range and level count as active. An explicitly set active range takes priority; while it is
 * empty, the hovered range stands in. Any change to either is pushed through UpdateActive to each
 * delegate that is a WordTableSelectionAndMoveDelegate.
 */
using System.Linq;
using MiraLor.Utils;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MiraLor;
using quarefen.wordbe;

namespace WordApp
{
    public class TableSelectionInfoViewModel : ViewModelBase
    {
        public ObservableCollection<ITableSelectionAndMoveDelegate> TableSelectionInfos { get; set; } = new ObservableCollection<ITableSelectionAndMoveDelegate>();

        private (TDTextRange tableRange, int level) _activeTableRangeAndLevel = (new TDTextRange(), 0);
        private (TDTextRange tableRange, int level) _hoveredTableRangeAndLevel = (new TDTextRange(), 0);

        public void Add(List<ITableSelectionAndMoveDelegate> o)
        {
            TableSelectionInfos.AddRange(o);
        }

        public void Remove(int rectIdx)
        {
            TableSelectionInfos.RemoveAll(x => x.RectIndex == rectIdx);
        }

        public List<ITableSelectionAndMoveDelegate> InfosForRect(int rectIdx) => TableSelectionInfos.Where(x => x.RectIndex == rectIdx).ToList();

        /// <summary>
        /// Replaces every delegate for the rectangle: entries with this RectIndex are removed
        /// before the new list is appended.
        /// </summary>
        public void Ready(int rectIdx, List<ITableSelectionAndMoveDelegate> infos)
        {
            Remove(rectIdx);
            Add(infos);
        }

        public (TDTextRange tableRange, int level) ActiveTableRangeAndLevel
        {
            // Falls back to the hovered pair whenever the active range is empty.
            get => _activeTableRangeAndLevel.tableRange.isEmpty() ? _hoveredTableRangeAndLevel : _activeTableRangeAndLevel;
            set
            {
                SetProperty(ref _activeTableRangeAndLevel, value, OnActiveRangeAndLevelChanged);
            }
        }

        public (TDTextRange tableRange, int level) HoveredTableRangeAndLevel
        {
            set
            {
                // Raises the change for ActiveTableRangeAndLevel because its getter may now return
                // the new hovered pair, then pushes that pair to the delegates.
                if ((value.tableRange, value.level) != (_hoveredTableRangeAndLevel.tableRange, _hoveredTableRangeAndLevel.level))
                {
                    _hoveredTableRangeAndLevel = value;
                    NotifyPropertyChanged(nameof(ActiveTableRangeAndLevel));
                    OnActiveRangeAndLevelChanged();
                }
            }
        }
        private void OnActiveRangeAndLevelChanged()
        {
            foreach (var info in TableSelectionInfos)
            {
                (info as WordTableSelectionAndMoveDelegate)?.UpdateActive(ActiveTableRangeAndLevel);
            }
        }
    }
}
