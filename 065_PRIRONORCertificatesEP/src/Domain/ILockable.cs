/*
 * Single-method contract for objects that can be locked.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.EP.Domain
{
    public interface ILockable
    {
        void Lock();
    }
}
