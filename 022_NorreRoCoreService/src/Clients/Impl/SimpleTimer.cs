/*
 * Runs a caller's action repeatedly on a System.Timers.Timer until it is stopped or disposed. Any
 * exception the action throws is logged as a warning instead of escaping the callback. Start
 * discards any timer already running, so one instance drives at most one schedule at a time.
 */
using Castle.Core.Logging;
using System;
using System.Timers;

namespace NorreRo.Core.Service.Clients.Impl
{
    /// <summary>
    /// Simple implementation of the <see cref="ITimer"/> interface.
    /// </summary>
    public class SimpleTimer : ITimer, IDisposable
    {
        private System.Timers.Timer _timer;
        private Action _action;

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <inheritdoc />
        public void Start(Action action, double interval)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));

            Stop();

            // The interval is in milliseconds. AutoReset makes Elapsed fire once per interval
            // instead of only once, and setting Enabled starts the countdown.
            _timer = new System.Timers.Timer(interval);
            _timer.Elapsed += _timer_Elapsed;
            _timer.AutoReset = true;
            _timer.Enabled = true;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _action();
            }
            catch (Exception ex)
            {
                Logger.Warn("Exception occurred during elapsed action", ex);
            }
        }

        /// <inheritdoc />
        public void Stop()
        {
            // Stop on an idle instance does nothing, which lets Start call it without checking
            // first.
            if (_timer == null) return;

            _timer.Stop();
            _timer.Dispose();
            _timer = null;
        }

        #region Dispose Pattern

        private void Dispose(bool disposing)
        {
            // On the finalizer path (disposing false), the managed timer is not touched.
            if (disposing)
            {
                _timer?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~SimpleTimer()
        {
            Dispose(false);
        }
        #endregion
    }
}
