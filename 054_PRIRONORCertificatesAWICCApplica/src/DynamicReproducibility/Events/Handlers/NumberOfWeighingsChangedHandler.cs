/*
 * Handles the MediatR NumberOfWeighingsChanged notification by recording a restart in the
 * reproducibility audit. The domain test id is converted to its DTO through the type mapper. Each
 * domain indication is projected into an audit indication DTO carrying value, range number,
 * timestamp, position and reason. The projection is a deferred sequence handed straight to the
 * audit service.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Events.Handlers;

public record NumberOfWeighingsChangedHandler : INotificationHandler<NumberOfWeighingsChanged>
{
    private readonly IReproducibilityAuditService _auditService;
    private readonly ITypeMapper _typeMapper;

    public NumberOfWeighingsChangedHandler(IReproducibilityAuditService auditService, ITypeMapper typeMapper)
    {
        // Both dependencies are required, so a missing registration fails when the handler is
        // built, not on the first notification.
        _auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }
    
    public async Task Handle(NumberOfWeighingsChanged notification, CancellationToken cancellationToken)
    {
        // A null notification throws before any mapping or audit call is made.
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        // The cancellation token is passed through to the audit service, and ConfigureAwait(false)
        // keeps the continuation off the caller's context.
        await _auditService
            .UpdateReproducibilityAuditOnRestart(
                _typeMapper.Map<CertificateTestId, CertificateTestIdDto>(notification.TestId),
                notification.Indications.Select(d => new Dto.DynamicReproducibilityAuditIndicationDto(d.Value, d.RangeNo, d.Timestamp, d.Position, d.Reason)),
                cancellationToken)
            .ConfigureAwait(false);
    }
}
