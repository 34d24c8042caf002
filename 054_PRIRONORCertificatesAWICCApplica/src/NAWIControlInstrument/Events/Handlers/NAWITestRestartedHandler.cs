/*
 * Passes the indications and article id from a NAWITestRestartedEvent to the NAWI audit service,
 * which updates the audit for the restart. Each indication is projected into a
 * NAWIAuditIndicationDto before the call.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers;

public record NAWITestRestartedHandler
    : INotificationHandler<NAWITestRestartedEvent>
{
    private readonly INAWIAuditService _auditService;

    public NAWITestRestartedHandler(INAWIAuditService nAWIAuditService)
    {
        _auditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
    }

    public async Task Handle(NAWITestRestartedEvent notification, CancellationToken cancellationToken)
    {
        // Value is cast to decimal. RangeNo, Timestamp, Position and Reason are passed unchanged
        // to the DTO constructor in that order. A null notification throws before the audit
        // service is called.
        _ = await Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
            .Tap(() => _auditService.UpdateAuditOnRestart(notification.Indications.Select(d => new NAWIAuditIndicationDto((decimal)d.Value, d.RangeNo, d.Timestamp, d.Position, d.Reason)), notification.ArticleId, cancellationToken))
            .ConfigureAwait(false);
    }
}
