/*
 * Schedules one job per visible page rectangle at background dispatcher priority. Each job asks
 * the model for that rectangle's table selection infos and hands them to the listener. A job
 * already recorded for a rectangle is aborted and awaited before its replacement is queued, and
 * CancelAll does the same for every job.
 */
using CommonServiceLocator;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using WordApp.Utils;

namespace WordApp
{
    public class TableSelectionTaskManager
    {
        private TableSelectionInfosReady Listener { get; set; }

        private ITableSelectionModel Model { get; set; }

        /// <summary>
        /// Keyed by rectangle index. An entry stays after its job completes, until the next
        /// reschedule replaces it or CancelAll clears it.
        /// </summary>
        Dictionary<int, IDispatcherOperation> Tasks = new Dictionary<int, IDispatcherOperation>();

        public TableSelectionTaskManager(ITableSelectionModel model, TableSelectionInfosReady listener)
        {
            Listener = listener;
            Model = model;
            dispatcher = ServiceLocator.Current.GetInstance<IDispatcher>();
        }

        public void VisibleRectsChanged(int firstVisibleRect, int lastVisibleRect)
        {
            for (int idx = firstVisibleRect; idx <= lastVisibleRect; ++idx)
            {
                if (Tasks.ContainsKey(idx))
                {
                    Tasks[idx].Abort();
                    Tasks[idx].Wait();
                    Tasks.Remove(idx);
                }
                // A per-iteration copy is needed because the for-loop variable is shared, and the
                // lambda would otherwise see its final value.
                int tempRectIdx = idx;
                var task = dispatcher.BeginInvoke(DispatcherPriority.Background, (() => GenerateTableSelectionInfos(tempRectIdx)));
                Tasks.Add(idx, task);
            }
        }

        public void GenerateTableSelectionInfos(int rectIdx)
        {
            Listener(rectIdx, Model.GetTableSelectionInfos(rectIdx));
        }

        public void CancelAll()
        {
            foreach ((int _, IDispatcherOperation task) in Tasks.Select(x => (x.Key, x.Value)))
            {
                task.Abort();
                task.Wait();
            }
            Tasks.Clear();
        }

        private IDispatcher dispatcher;
    }
}
