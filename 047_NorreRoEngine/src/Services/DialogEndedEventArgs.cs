/*
 * Event data carrying the result of a finished dialog, set once in the constructor.
 */
using System;

namespace NorreRo.Engine.Services
{
    public class DialogEndedEventArgs<T> : EventArgs
    {
        public DialogEndedEventArgs(T dialogResult)
        {
            DialogResult = dialogResult;
        }

        public T DialogResult { get; }
    }
}
