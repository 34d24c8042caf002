/*
 * Binds the shared-limit value-change audit to error-of-indication readings, ignoring a parameter
 * that carries WhenAuditAlreadyRequested while _auditRequested is false.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core.Models.DataIntegrity.Options;

namespace NorreRo.Acc.Models.DataIntegrity.ErrorOfIndication
{
    internal sealed class EoiValueChangeSharedLimitAudit : ValueChangeSharedLimitAudit<ErrorOfIndicationTestViewModel>
    {
        public EoiValueChangeSharedLimitAudit(ErrorOfIndicationTestViewModel.ReadingItem readingVm)
            : base(readingVm)
        { }

        /// <summary>
        /// The skipped case returns an already-completed task; any other parameter, including null
        /// or a non-IAuditOption, reaches the base audit.
        /// </summary>
        protected override Task AuditReading(object param, CancellationToken cancellationToken)
        {
            // Only want to perform auditing once for each push when an audit was already requested.
            if (param is IAuditOption auditOption && auditOption.HasOption<WhenAuditAlreadyRequested>() && !_auditRequested)
            { return Task.CompletedTask; }

            return base.AuditReading(param, cancellationToken);
        }
    }
}
