/*
 * Setup editing contracts. The generic form additionally lets the setup be unlocked through an
 * evaluating service of type T.
 */
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.EP.Domain
{
    public interface IEditableSetup : ILockableSetup
    {
        bool CanEditSetup { get; }
    }

    public interface IEditableSetup<T> : ILockableSetup, IUnlockableSetup<T>
    {
        bool CanEditSetup { get; }
    }
}
