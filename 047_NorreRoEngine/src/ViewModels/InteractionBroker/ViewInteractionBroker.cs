/*
 * Tracks a single view-model status and lets callers change it for a limited span. BusyScope and
 * LockedScope save the current status and set Busy or Locked. Each returns a Scope whose Dispose
 * writes the saved value back through the private setter. Every actual change notifies
 * StatusChanged subscribers first and then PropertyChanged listeners. Nested changes unwind
 * correctly when scopes are disposed in the reverse order of their creation.
 */
using System;
using System.ComponentModel;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels.InteractionBroker
{
    public class ViewInteractionBroker : IViewInteractionBroker, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelStatus Status
        {
            get => _status;
            // Assigning the value already held raises no events, so disposing a Scope whose saved
            // status matches the current one has no visible effect.
            private set
            {
                if (value == _status)
                {
                    return;
                }

                _status = value;
                _statusChangedEventSource.Raise(this, new ViewModelStatusChangedEventArgs(_status));

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }

        public event EventHandler<ViewModelStatusChangedEventArgs> StatusChanged
        {
            add => _statusChangedEventSource.Subscribe(value);
            remove => _statusChangedEventSource.Unsubscribe(value);
        }

        public IDisposable BusyScope()
        {
            // The status is read before it changes so Dispose can restore it. For example, with an
            // outer BusyScope and an inner LockedScope, disposing the inner scope returns to Busy,
            // and disposing the outer one then returns to the first status.
            ViewModelStatus currentStatus = Status;

            Status = ViewModelStatus.Busy;

            return new Scope(currentStatus, this);
        }

        public IDisposable LockedScope()
        {
            ViewModelStatus currentStatus = Status;

            Status = ViewModelStatus.Locked;

            return new Scope(currentStatus, this);
        }

        private ViewModelStatus _status;

        private readonly WeakEventSource<ViewModelStatusChangedEventArgs> _statusChangedEventSource
            = new WeakEventSource<ViewModelStatusChangedEventArgs>();

        internal class Scope : IDisposable
        {
            private readonly ViewModelStatus _currentStatus;
            private readonly ViewInteractionBroker _interactionBroker;

            internal Scope(ViewModelStatus currentStatus, ViewInteractionBroker interactionBroker)
            {
                _currentStatus = currentStatus;
                _interactionBroker = interactionBroker ?? throw new ArgumentNullException(nameof(interactionBroker));
            }

            public void Dispose()
            {
                _interactionBroker.Status = _currentStatus;
            }
        }
    }
}
