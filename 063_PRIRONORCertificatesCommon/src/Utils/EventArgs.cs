using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Event data carrying one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
