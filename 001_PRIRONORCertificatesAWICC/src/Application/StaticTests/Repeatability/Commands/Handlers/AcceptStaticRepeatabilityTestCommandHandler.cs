/*
 * Accepts a staged static repeatability test. It copies the test from the keyed entity repository
 * into the certificate model, then removes the staged copy. Both the certificate and the staged
 * test are loaded in one unit of work. request.TestId selects the static range tests on the
 * certificate as well as the repository entry.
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
    public class AcceptStaticRepeatabilityTestCommandHandler : AsyncRequestHandler<AcceptStaticRepeatabilityTestCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccRepository _awiccRepository;
        /// <summary>
        /// Keyed by StaticTestId. The initiate handler fills the same repository, and the add,
        /// modify, remove and set-data handlers edit the staged test in it.
        /// </summary>
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;

        public AcceptStaticRepeatabilityTestCommandHandler(IUoWManager uowManager, IAwiccRepository awiccRepository, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

        protected override async Task Handle(AcceptStaticRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var cert = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            var entity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
            // FindStaticRangeTests picks the range tests for this test id, and
            // SetRepeatabilityTest attaches the staged entity to them.
            await cert.Tests.FindStaticRangeTests(request.TestId).SetRepeatabilityTest(entity, cancellationToken).ConfigureAwait(true);
            // Changes are accepted before the staged entry is removed. If AcceptChanges throws,
            // the staged test stays in the repository. If the removal after it fails, the
            // certificate already holds the test while the staged copy remains.
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            await _testEntityRepository.RemoveFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
        }
    }
}
