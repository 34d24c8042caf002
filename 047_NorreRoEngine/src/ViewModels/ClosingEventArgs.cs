using System;

namespace NorreRo.Engine.ViewModels
{
    /// <summary>
    /// Raised by a workspace as it closes; Result is the dialog result its window ends with.
    /// </summary>
    public class ClosingEventArgs : EventArgs
    {
        public ClosingEventArgs(bool? result)
        {
            Result = result;
        }

        public bool? Result { get; }
    }
}
