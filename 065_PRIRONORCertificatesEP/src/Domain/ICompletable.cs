/*
 * Contract for objects that can be finished, exposing the finished state and a Finished event.
 */
using System;

namespace PRIRONOR.Certificates.EP.Domain
{
    public interface ICompletable
    {
        event EventHandler Finished;
        bool IsFinished { get; }
        void Finish();
    }
}
