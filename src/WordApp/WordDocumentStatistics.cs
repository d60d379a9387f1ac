/*
 * Polls a document statistics collector every 333 ms and publishes each result through Statistics,
 * until ParsedProgressInPromills reaches 1000. Assigning a collector starts polling. Assigning
 * null, or calling CloseStatistics, stops the timer and stops and disposes the held collector.
 * Timer ticks are marshaled onto the main window's dispatcher, where the timer and collector
 * fields are read and changed.
 */
using MiraLor;
using quarefen.wordbe;
using System;
using System.Timers;
using System.Windows;

namespace WordApp
{
    public class WordDocumentStatistics : ViewModelBase
    {
        private DocumentStatisticCollector _statisticsCollector;
        private Timer _updateTimer;
        private MSWindow _window;
        private DocumentStatistic _statistics;

        public WordDocumentStatistics()
        {
            // The main window is captured once, only for its Dispatcher.
            _window = MSApplication.CurrentMSApp.MainWindow as MSWindow;
        }

        public void CloseStatistics()
        {
            if (_updateTimer != null) {
                _updateTimer.Stop();
                _updateTimer = null;
            }
            if (_statisticsCollector != null) {
                _statisticsCollector.stopCollector();
                _statisticsCollector.Dispose();
                _statisticsCollector = null;
            }
        }

        public DocumentStatisticCollector StatisticsCollector {
            set {
                if (value == null) {
                    CloseStatistics();
                }
                _statisticsCollector = value;

                if (_statisticsCollector != null) {
                    startTimer();
                }
            }
        }

        public static readonly string StatisticsProperty = nameof(Statistics);

        public DocumentStatistic Statistics
        {
            get { return _statistics; }
            set
            {
                _statistics = value;
                base.NotifyPropertyChanged(StatisticsProperty);
            }
        }

        private void startTimer()
        {
            if (_updateTimer != null) {
                _updateTimer.Stop();
                _updateTimer = null;
            }
            // Each tick stops the timer before collecting and restarts it afterwards, so the next
            // 333 ms interval counts from the end of the last update.
            _updateTimer = new Timer(333);
            _updateTimer.Elapsed += new ElapsedEventHandler(_updateTimer_Elapsed);
            _updateTimer.AutoReset = true;
            _updateTimer.Start();
        }

        private void _updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _window.Dispatcher.Invoke(new Action(
                () =>
                {
                    if ((_updateTimer != null) && (_statisticsCollector != null)) {
                        _updateTimer.Stop();
                    }

                    if (_statisticsCollector != null) {
                        quarefen.wordbe.DocumentStatistic stat = _statisticsCollector.getStatistic();
                        Statistics = stat;
                        // At 1000 or more the timer is stopped and dropped, so Statistics stops
                        // changing; below that the timer restarts.
                        if (stat.ParsedProgressInPromills >= 1000 && _updateTimer != null) {
                            _updateTimer.Stop();
                            _updateTimer = null;
                        }
                        else if (_updateTimer != null) {
                            _updateTimer.Start();
                        }
                    }
                }
            ));
        }

    }
}
