/*
 * Single-method contract for objects whose setup can be locked.
 */
namespace PRIRONOR.Certificates.EP.Domain
{
    public interface ILockableSetup
    {
        void LockSetup();
    }
}
