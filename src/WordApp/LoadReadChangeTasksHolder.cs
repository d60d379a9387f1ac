/*
 * Tracks a document's background tasks in three slots: one load task, one change task and a list
 * of read tasks. A load or change may start only when nothing else is held, while reads may join a
 * load or other reads but never a running change. Each registered task is watched through
 * PropertyChanged. When its Status leaves running, it is removed inside the dispatcher's Invoke
 * and TasksChanged is raised, as it also is after each Set or Add call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WordApp.utils;

namespace WordApp
{
    class LoadReadChangeTasksHolder
    {
        AsyncTask _loadTask = null;
        readonly List<AsyncTask> _readTasks = new List<AsyncTask>();
        AsyncTask _changeTask = null;

        readonly Utils.IDispatcher _dispatcher;

        public LoadReadChangeTasksHolder()
        {
            // The dispatcher is resolved once; every removal of a finished task runs through it.
            _dispatcher = CommonServiceLocator.ServiceLocator.Current.GetInstance<Utils.IDispatcher>();
        }

        public event TasksStateChanged TasksChanged;

        public bool HasLoadTask
        {
            get
            {
                return _loadTask != null;
            }
        }

        public bool HasReadTask
        {
            get
            {
                return _readTasks.Count > 0;
            }
        }

        public bool HasChangeTask
        {
            get
            {
                return _changeTask != null;
            }
        }

        public bool HasActiveTask
        {
            get
            {
                return HasChangeTask || HasLoadTask || HasReadTask;
            }
        }

        public AsyncTask ActiveTask
        {
            get
            {
                // Priority when several are held: the change task, then the load task, then the
                // earliest-added read; null when nothing is held.
                return _changeTask ?? _loadTask ?? _readTasks.FirstOrDefault();
            }
        }

        public void SetLoadTask(AsyncTask newLoadTask)
        {
            // A null argument skips this check, empties the slot and still raises TasksChanged.
            if (newLoadTask != null && HasActiveTask)
                throw new InvalidOperationException("Starting load when there is other task running.");

            ListenForFinish(newLoadTask);

            _loadTask = newLoadTask;

            if (TasksChanged != null)
            {
                TasksChanged();
            }
        }

        public void SetChangeTask(AsyncTask newChangeTask)
        {
            if (newChangeTask != null && HasActiveTask)
                throw new InvalidOperationException("Starting change when there is other task running.");

            ListenForFinish(newChangeTask);

            _changeTask = newChangeTask;

            if (TasksChanged != null)
            {
                TasksChanged();
            }
        }

        public void AddReadTask(AsyncTask newReadTask)
        {
            // Reads are blocked only by a change task, so several reads can run together or
            // alongside a load.
            if (newReadTask != null && HasChangeTask)
                throw new InvalidOperationException("Starting read when there is change task running.");

            ListenForFinish(newReadTask);

            _readTasks.Add(newReadTask);

            if (TasksChanged != null)
            {
                TasksChanged();
            }
        }

        public bool AreAllTasksCancelable()
        {
            // With no tasks at all this returns true, since the Aggregate over an empty read list
            // also yields true.
            if ((_changeTask == null || _changeTask.Cancelable) &&
                (_loadTask == null || _loadTask.Cancelable))
                return _readTasks.Aggregate(true, (a, task) => a && task.Cancelable);

            return false;
        }

        public void CancelAll()
        {
            if (_changeTask != null)
                _changeTask.Cancel();

            if (_loadTask != null)
                _loadTask.Cancel();

            _readTasks.ForEach(task => { task.Cancel(); });
        }

        private void ListenForFinish(AsyncTask task)
        {
            if (task == null)
                return;

            task.PropertyChanged += Task_StatusChanged;
        }

        /// <summary>
        /// A task's status leaves running only once it has finished, failed or been canceled, and
        /// the task then leaves the holder.
        /// </summary>
        void Task_StatusChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AsyncTask.Status))
            {
                AsyncTask task = sender as AsyncTask;
                // Only a transition out of running unregisters the task; other property changes on
                // it are ignored.
                if (task.Status != AsyncTask.TaskStatus.running)
                    UnregisterTask(task);
            }
        }

        private void UnregisterTask(AsyncTask task)
        {
            // The handler is detached before the dispatcher call, so later status changes from the
            // same task do not trigger another removal.
            task.PropertyChanged -= Task_StatusChanged;

            _dispatcher.Invoke(() =>
            {
                if (task == _loadTask)
                {
                    _loadTask = null;
                }
                else if (task == _changeTask)
                {
                    _changeTask = null;
                }
                else
                {
                    // A task matching neither slot is treated as a read; List.Remove does nothing
                    // if it is absent.
                    _readTasks.Remove(task);
                }

                if (TasksChanged != null)
                {
                    TasksChanged();
                }
            });
        }

    }

}
