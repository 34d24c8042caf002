/*
 * Creates per-type setup evaluators that turn an entity into an UnlockEvaluation. Each created
 * service is handed back through Release, and the factory itself is disposable.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking
{
    public interface IUnlockEvaluatingServiceFactory : IDisposable
    {
        IUnlockSetupEvaluatingService<T> CreateSetupService<T>();
        void Release<T>(IUnlockSetupEvaluatingService<T> serviceComponent);
    }

    public interface IUnlockSetupEvaluatingService<T>
    {
        UnlockEvaluation<T> EvaluateUnlockableSetup(T entity);
    }
}
