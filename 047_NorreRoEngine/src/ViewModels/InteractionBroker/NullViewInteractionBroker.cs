using System;

namespace NorreRo.Engine.ViewModels.InteractionBroker
{
    /// <summary>
    /// The broker of a model that no view has handed one to yet: always available, and its scopes
    /// change nothing.
    /// </summary>
    public sealed class NullViewInteractionBroker : IViewInteractionBroker
    {
        public static readonly NullViewInteractionBroker Instance = new NullViewInteractionBroker();

        private NullViewInteractionBroker()
        {
        }

        public event EventHandler<ViewModelStatusChangedEventArgs> StatusChanged
        {
            add { }
            remove { }
        }

        public ViewModelStatus Status => ViewModelStatus.Available;

        public IDisposable BusyScope() => new Scope();

        public IDisposable LockedScope() => new Scope();

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
