using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MiraLor
{
    /// <summary>
    /// Runs tasks one after another on a background thread of the single-threaded apartment, for
    /// work that needs one (rich text and HTML conversion through WPF documents, the clipboard).
    /// The thread starts with the first task and lives as long as the process.
    /// </summary>
    public sealed class StaTaskScheduler : TaskScheduler
    {
        private static readonly Lazy<StaTaskScheduler> LazyInstance = new Lazy<StaTaskScheduler>(() => new StaTaskScheduler());

        private readonly BlockingCollection<Task> _tasks = new BlockingCollection<Task>();
        private readonly Thread _thread;

        private StaTaskScheduler()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = nameof(StaTaskScheduler) };
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        /// <summary>
        /// The application's one STA scheduler.
        /// </summary>
        public static StaTaskScheduler Instance => LazyInstance.Value;

        public override int MaximumConcurrencyLevel => 1;

        protected override void QueueTask(Task task)
        {
            _tasks.Add(task);
        }

        /// <summary>
        /// A task runs inline only when the caller already is the scheduler's thread.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Thread.CurrentThread == _thread && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _tasks.ToArray();
        }

        private void Run()
        {
            foreach (Task task in _tasks.GetConsumingEnumerable())
            {
                TryExecuteTask(task);
            }
        }
    }
}
