using CSharpFunctionalExtensions;
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Events.Handlers
{
    public record ArticleIdOrNameUpdatedHandler : INotificationHandler<ArticleIdOrNameUpdatedEvent>
    {
        private readonly IUncertaintyRepository _uncertaintyRepository;

        public ArticleIdOrNameUpdatedHandler(IUncertaintyRepository uncertaintyRepository)
        {
            _uncertaintyRepository = uncertaintyRepository ?? throw new System.ArgumentNullException(nameof(uncertaintyRepository));
        }

        /// <summary>
        /// Moves the stored uncertainty record from the original article id to the new one.
        /// </summary>
        public async Task Handle(ArticleIdOrNameUpdatedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification throws before the repository is queried. The update runs only
            // when a stored record is returned, and the record is then stored; with none, the
            // event changes nothing.
            await ValidationStateBuilder.Pure(notification ?? throw new System.ArgumentNullException(nameof(notification)))
                .Map(_ => _uncertaintyRepository.GetAsync(cancellationToken)
                    .CheckIf(unc => unc != null, unc => unc.UpdateArticleId(notification.OrginalArticleId, notification.NewArticleID!))
                    .CheckIf(unc => unc != null, unc => _uncertaintyRepository.AddOrUpdateAsync(unc, cancellationToken)))
                .ConfigureAwait(false);
        }
    }
}
