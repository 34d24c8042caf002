/*
 * Replaces the test load of a staged static repeatability test with one built from the request.
 * The test is fetched by request.TestId from the keyed entity repository. A new load is created
 * from the requested load value, its used weights and the tare, and the result is set on the test
 * before the unit of work accepts the change. The test is fetched before the load is built, so a
 * missing test stops the handler before the factory runs.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands.Handlers
{
    public class SetStaticRepeatabilityTestDataCommandHandler : AsyncRequestHandler<SetStaticRepeatabilityTestDataCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;

        public SetStaticRepeatabilityTestDataCommandHandler(IUoWManager uowManager, ITestLoadFactory testLoadFactory, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

        protected override async Task Handle(SetStaticRepeatabilityTestDataCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var entity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
            // Unlike the initiate handler, which passes only a computed load with null and true,
            // this call passes the requested value, the used weights and request.Tare. The final
            // argument true matches that call. testLoadResult.Value is handed on directly.
            var testLoadResult = await _testLoadFactory.CreateTestLoadFromWeightSets(request.TestLoad.TestLoad, request.TestLoad.UsedWeights, request.Tare, true, cancellationToken).ConfigureAwait(true);
            // SetTestLoad receives the new load, the same call the initiate handler uses to set
            // the first load, so a later call here supplies a load after the initial one.
            await entity.SetTestLoad(testLoadResult.Value, cancellationToken).ConfigureAwait(true);
            // AcceptChanges runs only after SetTestLoad completes, so a failure while building or
            // setting the load leaves nothing accepted.
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
