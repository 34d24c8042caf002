/*
 * Answers the audit override reasons query with the Name of each entry in
 * AuditReason.OverrideReasons, copied into an array in their order. It reads only that static
 * member and awaits nothing, so it returns a completed task and only rejects a null request.
 */
using System.Collections.Generic;
using System.Linq;
using MediatR;
using NorreRo.Common.Application.Audit.Queries.GetAuditOverrideReasons;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Queries.GetAuditOverrideReasons
{
    public sealed class GetAuditOverrideReasonsQueryHandler : IRequestHandler<GetAuditOverrideReasonsQuery, IReadOnlyCollection<string>>
    {
        public Task<IReadOnlyCollection<string>> Handle(GetAuditOverrideReasonsQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new System.ArgumentNullException(nameof(request));

            return Task.FromResult<IReadOnlyCollection<string>>(AuditReason.OverrideReasons.Select(x => x.Name).ToArray());
        }
    }
}
