/*
 * Applies a new readability value to the external scale entity held in the repository and commits
 * it in one unit of work. The entity is read with GetFromRepository and updated through its async
 * SetReadability rather than a property setter. AcceptChanges runs last, so if either earlier step
 * throws it is never reached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.Handlers
{
    public class ModifyExternalScaleReadabilityCommandHandler : AsyncRequestHandler<ModifyExternalScaleReadabilityCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IEntityRepository<ExternalScaleModel> _entityRepository;

        public ModifyExternalScaleReadabilityCommandHandler(
            IUoWManager uowManager,
            IEntityRepository<ExternalScaleModel> entityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
        }

        protected override async Task Handle(ModifyExternalScaleReadabilityCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The using declaration disposes the unit of work when Handle returns, either after
            // AcceptChanges or on an exception thrown before it.
            using var uow = _uowManager.CreateUnitOfWork();

            var entity = await _entityRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
            // Awaited before AcceptChanges so the commit sees the new readability.
            await entity.SetReadability(request.Readability, cancellationToken).ConfigureAwait(true);

            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
