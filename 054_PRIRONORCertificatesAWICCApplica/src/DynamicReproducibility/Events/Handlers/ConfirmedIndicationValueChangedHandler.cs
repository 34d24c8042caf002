/*
 * Reacts to a MediatR notification that a confirmed indication value changed by passing it to the
 * reproducibility audit service. The handler maps the notification's test id to its DTO form. It
 * copies the indication's value, range number, timestamp, position and reason into an audit
 * indication DTO, then awaits the audit update with the caller's cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Events.Handlers
{
    public record ConfirmedIndicationValueChangedHandler : INotificationHandler<ConfirmedIndicationValueChanged>
    {
        private readonly IReproducibilityAuditService _auditService;
        private readonly ITypeMapper _typeMapper;

        public ConfirmedIndicationValueChangedHandler(IReproducibilityAuditService auditService, ITypeMapper typeMapper)
        {
            _auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task Handle(ConfirmedIndicationValueChanged notification, CancellationToken cancellationToken)
        {
            // A null notification is rejected up front instead of failing later on member access.
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // The indication value is cast to decimal for the DTO. Exceptions from the mapper or
            // the audit service propagate to the publisher.
            await _auditService.UpdateReproducibilityAuditOnConfirmedValuechanged(_typeMapper.Map<CertificateTestId, CertificateTestIdDto>(notification.TestId), new DynamicReproducibilityAuditIndicationDto((decimal)notification.Indication.Value, notification.Indication.RangeNo, notification.Indication.Timestamp, notification.Indication.Position, notification.Indication.Reason), cancellationToken).ConfigureAwait(false);
        }
    }
}
