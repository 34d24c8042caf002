/*
 * Audit option that tests whether a given option satisfies it.
 */
namespace NorreRo.Core.Models.DataIntegrity.Options
{
    public interface ISatisfiedAuditOption : IAuditOption
    {
        bool IsSatisfied(IAuditOption option);
    }
}
