/*
 * Exposes two commands: one for before the audit, one for the audit.
 */
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public interface IReadingAudit
    {
        ICommand BeforeAuditCommand { get; }
        ICommand AuditCommand { get; }
    }
}
