using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MiraLor.MSValidation
{
    /// <summary>
    /// A tooltip that closes by itself a given time after it was last shown.
    /// </summary>
    public class TimeoutToolTip : ToolTip
    {
        private readonly DispatcherTimer _timer;

        public TimeoutToolTip(int timeoutMilliseconds)
        {
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeoutMilliseconds) };
            _timer.Tick += (sender, e) =>
            {
                _timer.Stop();
                IsOpen = false;
            };
            Closed += (sender, e) => _timer.Stop();
        }

        /// <summary>
        /// Opens the tooltip, or keeps it open, for the whole timeout from now.
        /// </summary>
        public void ShowOrResetTimer()
        {
            _timer.Stop();
            IsOpen = true;
            _timer.Start();
        }
    }
}
