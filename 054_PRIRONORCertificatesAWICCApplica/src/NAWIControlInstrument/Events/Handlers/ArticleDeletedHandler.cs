/*
 * Reacts to an ArticleDeletedEvent published through MediatR by removing control-instrument
 * pre-test data through the repository and then clearing the NAWI audit. Both steps run inside one
 * ValidationStateBuilder chain started from the notification, and the event's contents are never
 * read.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers
{
    public class ArticleDeletedHandler : INotificationHandler<ArticleDeletedEvent>
    {
        private readonly INAWIControlInstrumentPreTestRepository _controlInstrumentPreTestRepository;
        private readonly INAWIAuditService _nAWIAuditService;

        public ArticleDeletedHandler(
            INAWIControlInstrumentPreTestRepository controlInstrumentPreTestRepository, 
            INAWIAuditService nAWIAuditService)
        {
            // A missing dependency fails here, at construction, rather than later inside Handle.
            _controlInstrumentPreTestRepository = controlInstrumentPreTestRepository ?? throw new ArgumentNullException(nameof(controlInstrumentPreTestRepository));
            _nAWIAuditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
        }

        public async Task Handle(ArticleDeletedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification throws ArgumentNullException before either the repository or the
            // audit service is called.
            await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification))) 
                .Tap(() => 
                {
                    // RemoveAsync is given only the cancellation token, so nothing from the
                    // deleted article is passed to the repository.
                    return _controlInstrumentPreTestRepository.RemoveAsync(cancellationToken);
                })
                .Tap(() => 
                {
                    // Clearing the audit is the second Tap, so it comes after the repository
                    // removal in the chain.
                    return _nAWIAuditService.ClearAudit(cancellationToken);
                })
                .ConfigureAwait(false);
        }
    }
}
