/*
 * Null-object audit: both commands do nothing and report that they cannot execute. The audit
 * command is created lazily on first access.
 */
using ISFS.WPF.Core;

using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public sealed class NoAudit : IReadingAudit
    {
        private ICommand _auditCommand;
        public ICommand AuditCommand => _auditCommand ?? (_auditCommand = new DelegateCommand(_ => { }, _ => false));
        public ICommand BeforeAuditCommand { get; } = new DelegateCommand(_ => { }, _ => false);
    }
}
