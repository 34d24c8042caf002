/*
 * Reading audit that also reports whether it has been handled.
 */
namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public interface IHandledReadingAudit : IReadingAudit
    {
        bool Handled { get; }
    }
}
