/*
 * Event data carrying a ViewModelStatus value, fixed at construction, for status-change
 * notifications.
 */
namespace NorreRo.Engine.ViewModels
{
    using System;
    
    public class ViewModelStatusChangedEventArgs : EventArgs
    {
        public ViewModelStatus Status { get; }

        public ViewModelStatusChangedEventArgs(ViewModelStatus status)
        {
            Status = status;
        }
    }
}
