// Stands in for the native document engine: a piece of work the engine hands to the program to run.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// Work for the program to run (on its UI thread); a copy runs the same work.
    /// </summary>
    public partial class WBERunnable : EngineObject
    {
        private readonly Action _work;

        internal WBERunnable(Action work)
        {
            _work = work;
        }

        public WBERunnable(WBERunnable other)
        {
            _work = other?._work;
        }

        public void run()
        {
            _work?.Invoke();
        }
    }
}
