/*
 * Shows live word-count statistics while a collector works through the document. Assigning
 * Statistics starts a 50 ms repeating timer whose ticks move to the UI thread and put the
 * collector's latest snapshot in DataContext. Polling stops once progress reaches 1000 per mille.
 * Closing the window stops the timer, then stops and disposes the collector.
 */
using quarefen.wordbe;

using System.Windows;
using System.Timers;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for WordCountDialog.xaml
    /// </summary>
    public partial class WordCountDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        private DocumentStatisticCollector _statistics;

        private Timer _updateTimer;

        public WordCountDialog()
        {
            InitializeComponent();

            this.Closed += WordCountDialog_Closed;
        }

        private void WordCountDialog_Closed(object sender, System.EventArgs e)
        {
            if (_updateTimer != null)
            {
                _updateTimer.Stop();
                _updateTimer = null;
            }

            if (_statistics != null)
            {
                _statistics.stopCollector();
                _statistics.Dispose();
                _statistics = null;
            }
        }

        public DocumentStatisticCollector Statistics
        {
            set
            {
                this._statistics = value;
                this.startTimer();
            }
        }

        private void startTimer()
        {
            // A second assignment replaces the running timer instead of leaving two timers
            // ticking.
            if (_updateTimer != null)
            {
                _updateTimer.Stop();
                _updateTimer = null;
            }

            _updateTimer = new Timer(50.0);

            _updateTimer.Elapsed += _updateTimer_Elapsed;

            _updateTimer.AutoReset = true;
            _updateTimer.Start();
        }


        private void _updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the work is posted to
            // the dispatcher before it touches DataContext.
            this.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                var statistic = _statistics?.getStatistic();

                if (statistic != null)
                {
                    this.DataContext = statistic;

                    // Polling ends at 1000 per mille, the full amount, and the last snapshot stays
                    // in DataContext.
                    if (statistic.ParsedProgressInPromills >= 1000 &&
                        _updateTimer != null)
                    {
                        _updateTimer.Stop();
                        _updateTimer = null;
                    }
                }
            }));
        }
    }
}
