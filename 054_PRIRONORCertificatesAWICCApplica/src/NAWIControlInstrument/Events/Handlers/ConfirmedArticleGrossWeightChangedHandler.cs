/*
 * Responds to a ConfirmedArticleGrossWeightChangedEvent by deleting the stored NAWI
 * control-instrument pre-test and clearing the NAWI audit. Both steps are chained with Tap after
 * the notification is wrapped, so the removal is awaited before the audit is cleared. Nothing in
 * the event is read apart from its presence.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers;

public record ConfirmedArticleGrossWeightChangedHandler
    : INotificationHandler<ConfirmedArticleGrossWeightChangedEvent>
{
    private readonly INAWIControlInstrumentPreTestRepository _controlInstrumentPreTestRepository;
    private readonly INAWIAuditService _nAWIAuditService;

    public ConfirmedArticleGrossWeightChangedHandler(INAWIControlInstrumentPreTestRepository controlInstrumentPreTestRepository
        , INAWIAuditService nAWIAuditService)
    {
        // Both dependencies are required because every event uses both of them.
        _controlInstrumentPreTestRepository = controlInstrumentPreTestRepository ?? throw new ArgumentNullException(nameof(controlInstrumentPreTestRepository));
        _nAWIAuditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
    }

    public async Task Handle(ConfirmedArticleGrossWeightChangedEvent notification, CancellationToken cancellationToken)
    {
        // RemoveAsync is called without loading a pre-test first, so the delete runs whether or
        // not one is stored. A null notification throws before either call.
        _ = await Pure(notification ?? throw new ArgumentNullException(nameof(notification))) 
            // Delete even if null result otherwise a new Pretest will have the wrong (old) NAWI values in it
            .Tap(() => _controlInstrumentPreTestRepository.RemoveAsync(cancellationToken))
            .Tap(() => _nAWIAuditService.ClearAudit(cancellationToken))
            .ConfigureAwait(false);

    }
}
