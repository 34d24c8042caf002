/*
 * Reacts to a published SkipAsFoundSelectedEvent by calling RemoveAllAsync on the conditions
 * repository, viewed as its ConditionEssence/CertificateStage data-collection base. MediatR builds
 * the handler with both repositories injected and calls Handle on publish; the event's contents
 * are never read.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.Shared.Repositories;
using NorreRo.Common.Domain.Common.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Events.Handlers
{
    public record SkipAsFoundSelectedHandler : INotificationHandler<SkipAsFoundSelectedEvent>
    {
        private readonly IConditionsRepository _conditionsRepository;
        private readonly ICertificateRepository _certificateRepository;
        public SkipAsFoundSelectedHandler(IConditionsRepository conditionsRepository,
            ICertificateRepository certificateRepository)
        {
            // Null dependencies fail at construction instead of later inside Handle.
            _conditionsRepository = conditionsRepository ?? throw new ArgumentNullException(nameof(conditionsRepository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task Handle(SkipAsFoundSelectedEvent notification, CancellationToken cancellationToken)
        {
            // The cast picks the base-interface RemoveAllAsync and throws InvalidCastException if
            // the repository lacks that interface; the task is returned unawaited, so failures
            // reach whoever awaits the publish.
            return ((IDataCollectionRepositoryBase<ConditionEssence, CertificateStage>)_conditionsRepository).RemoveAllAsync(cancellationToken);
        }
    }
}
