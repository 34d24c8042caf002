/*
 * Base for comparable entities whose identifier is a long.
 */
namespace PRIRONOR.Certificates.Shared.Domain
{
    public abstract class ComparableEntity : ComparableEntity<long>
    {
        protected ComparableEntity()
        {
        }
    }
}
