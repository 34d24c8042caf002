/*
 * Passes a changed confirmed NAWI indication from a ConfirmedNAWIIndicationChangedEvent to the
 * NAWI audit service. The event's indication fields are copied into a NAWIAuditIndicationDto and
 * sent with the event's ArticleId. The copy happens inside the single Tap of a
 * ValidationStateBuilder chain.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers
{
    public class ConfirmedNAWIIndicationChangedHandler : INotificationHandler<ConfirmedNAWIIndicationChangedEvent>
    {
        private readonly INAWIAuditService _auditService;

        public ConfirmedNAWIIndicationChangedHandler(INAWIAuditService nAWIAuditService)
        {
            // A null audit service throws at construction.
            _auditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
        }

        public async Task Handle(ConfirmedNAWIIndicationChangedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification throws before the audit call. The indication value is cast to
            // decimal for the DTO, and range number, timestamp, position and reason are passed
            // through in the constructor's argument order.
            await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
                .Tap(() => _auditService.UpdateAuditOnConfirmedValuechanged(new NAWIAuditIndicationDto(
                    (decimal) notification.Indication.Value,
                    notification.Indication.RangeNo,
                    notification.Indication.Timestamp,
                    notification.Indication.Position,
                    notification.Indication.Reason),
                notification.ArticleId,
                cancellationToken))
                .ConfigureAwait(false);
        }
    }
}
