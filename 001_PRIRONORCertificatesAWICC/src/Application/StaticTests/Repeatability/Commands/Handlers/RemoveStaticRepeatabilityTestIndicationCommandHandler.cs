/*
 * Removes one indication, identified by request.Id, from the staged static repeatability test
 * stored under request.TestId in the keyed entity repository, then accepts the unit of work. The
 * staged test itself stays in the repository; only the accept handler removes it.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands.Handlers
{
    public class RemoveStaticRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<RemoveStaticRepeatabilityTestIndicationCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;

        public RemoveStaticRepeatabilityTestIndicationCommandHandler(IUoWManager uowManager, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

        protected override async Task Handle(RemoveStaticRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var entity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
            // RemoveIndication is awaited before AcceptChanges, so the removal is among the
            // accepted changes. Unlike the add and initiate handlers, no dispatcher suppression is
            // set up here.
            await entity.RemoveIndication(request.Id).ConfigureAwait(true);
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
