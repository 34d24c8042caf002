/*
 * Tracks a view model's ViewModelStatus, raises StatusChanged, and hands out disposable busy and
 * locked scopes.
 */
using System;

namespace NorreRo.Engine.ViewModels
{
    public interface IViewInteractionBroker
    {
        event EventHandler<ViewModelStatusChangedEventArgs> StatusChanged;

        ViewModelStatus Status { get; }

        IDisposable BusyScope();
        IDisposable LockedScope();
    }
}
