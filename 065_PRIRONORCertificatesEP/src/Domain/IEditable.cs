/*
 * A lockable object that also reports whether it can currently be edited.
 */
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.EP.Domain
{
    public interface IEditable : ILockable
    {
        bool CanEdit { get; }
    }
}
