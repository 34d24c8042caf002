/*
 * Exposes a dirty flag with its change event, plus Accept and Rollback.
 */
using System;

namespace PRIRONOR.WPF.MVVM
{
    public interface ITrackable
    {
        bool IsDirty { get; }

        event EventHandler<EventArgs> DirtyStatusChanged;

        void Accept();

        void Rollback();
    }
}
