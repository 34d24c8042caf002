/*
 * Small contracts for restarting with a context of type T and for unlocking a setup, either
 * directly or through an evaluating service of type T.
 */
namespace PRIRONOR.Certificates.EP.Domain
{
    public interface IRestartable<T>
    {
        void Restart(T context);
    }

    public interface IUnlockableSetup
    {
        void UnlockSetup();
    }

    public interface IUnlockableSetup<T>
    {
        void UnlockSetup(Shared.Domain.Services.Editing.Unlocking.IUnlockSetupEvaluatingService<T> evaluatingService);
    }
}
