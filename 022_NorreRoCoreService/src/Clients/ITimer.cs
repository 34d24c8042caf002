using System;

namespace NorreRo.Core.Service.Clients
{
    /// <summary>
    /// Runs an action repeatedly. Interval is in milliseconds, so 1500 means one and a half
    /// seconds.
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// Start the timer.
        /// </summary>
        /// <param name="action">Action to execute after <paramref name="interval"/> milliseconds</param>
        /// <param name="interval">Action repeat interval in milliseconds</param>
        void Start(Action action, double interval);

        /// <summary>
        /// Stop the timer.
        /// </summary>
        void Stop();
    }
}
