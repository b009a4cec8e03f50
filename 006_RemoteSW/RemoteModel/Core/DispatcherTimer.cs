/*
 * ITimer that raises Tick through the SynchronizationContext of the thread that called Start, so
 * in the program each tick runs on the WPF thread; a thread without a context gets its ticks on
 * the thread pool. The next interval is counted from the end of a tick, so slow handlers never
 * pile up ticks, and a tick queued before Stop is dropped.
 */
using System;
using System.Threading;

namespace RemoteModel.Core
{
    public class DispatcherTimer : ITimer
    {
        private readonly object _lock = new object();
        private Timer _timer;
        private SynchronizationContext _context;
        private int _interval;
        /// <summary>
        /// Counts the Start and Stop calls; a tick carries the value it was scheduled under and is
        /// dropped once that value is stale.
        /// </summary>
        private int _run;

        public event EventHandler Tick;

        public int Interval
        {
            get { return _interval; }
            set
            {
                lock (_lock)
                {
                    _interval = value;
                    if (_timer != null)
                    {
                        _timer.Change(DueTime, Timeout.Infinite);
                    }
                }
            }
        }

        public DispatcherTimer()
            : this(0)
        {
        }

        /// <param name="interval">Time between ticks in milliseconds.</param>
        public DispatcherTimer(int interval)
        {
            _interval = interval;
        }

        public void Start()
        {
            lock (_lock)
            {
                Stop();
                _context = SynchronizationContext.Current;
                _timer = new Timer(Elapsed, _run, DueTime, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _run++;
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private int DueTime
        {
            get { return Math.Max(1, _interval); }
        }

        private void Elapsed(object run)
        {
            if (_context != null)
            {
                _context.Post(RaiseTick, run);
            }
            else
            {
                RaiseTick(run);
            }
        }

        private void RaiseTick(object run)
        {
            if ((int)run != _run)
            {
                return;
            }
            EventHandler handler = Tick;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            lock (_lock)
            {
                if ((int)run == _run)
                {
                    _timer.Change(DueTime, Timeout.Infinite);
                }
            }
        }
    }
}
