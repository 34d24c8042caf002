/*
 * Confirmation contracts. One covers a single confirmable object. The generic one tracks
 * confirmation per id of type T, and its event carries GenericEventArgs of T.
 */
using PRIRONOR.Certificates.Shared;
using System;

namespace PRIRONOR.Certificates.EP.Domain
{
    public interface IConfirmable
    {
        bool IsConfirmed { get; }

        void Confirm();

        event EventHandler Confirmed;
    }

    public interface IConfirmable<T>
    {
        bool IsConfirmed(T id);

        void Confirm(T id);

        event EventHandler<GenericEventArgs<T>> Confirmed;
    }
}
