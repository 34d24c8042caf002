/*
 * Starts a static repeatability test for a test id by placing a test model in the keyed entity
 * repository, where the add, modify, remove, set-data and accept handlers later look it up. If the
 * static tests repository already holds a repetition test for the id, that test is reused.
 * Otherwise a new model is created with the ROUNDING-STATICTEST rounding service. Its initial test
 * load is 90% of the range capacity, rounded and built from weight sets. Events are suppressed on
 * a fresh dispatcher throughout and re-enabled in a finally block.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands.Handlers
{
    public partial class InitiateStaticRepeatabilityTestCommandHandler : AsyncRequestHandler<InitiateStaticRepeatabilityTestCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> _testEntityRepository;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IRepeatabilityRoundingServiceFactory _repeatabilityRoundingServiceFactory;
        private readonly IRoundingService _roundingService;

        public InitiateStaticRepeatabilityTestCommandHandler(IUoWManager uowManager, IStaticTestsRepository staticTestsRepository, IAnyEventDispatcherFactory domainEventDispatcherFactory, IRepeatabilityTestFactory repeatabilityTestFactory, IEntityRepository<Domain.TestsData.Static.Repeatability.RepeatabilityTestModel, SharedTypes.StaticTestId> testEntityRepository, ITestLoadFactory testLoadFactory, IAwiccDeviceRepository awiccDeviceRepository, IRepeatabilityRoundingServiceFactory repeatabilityRoundingServiceFactory, IRoundingService roundingService)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _repeatabilityRoundingServiceFactory = repeatabilityRoundingServiceFactory ?? throw new ArgumentNullException(nameof(repeatabilityRoundingServiceFactory));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        protected override async Task Handle(InitiateStaticRepeatabilityTestCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();
            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            // The flag is set before the factory receives the dispatcher, so a newly created test
            // gets it already suppressed.
            dispatcher.SuppressEvents = true;
            try
            {
                // test stays null when the existence check is false, because GetRepTest is called
                // only after CheckRepTestExists returns true.
                Domain.TestsData.Static.Repeatability.RepeatabilityTestModel? test = null;
                var existsStatus = await _staticTestsRepository.CheckRepTestExists(request.TestId, cancellationToken).ConfigureAwait(true);
                if (existsStatus)
                {
                    test = await _staticTestsRepository.GetRepTest(request.TestId, cancellationToken).ConfigureAwait(true);
                }

                // Testing for null instead of existsStatus also covers GetRepTest returning null
                // for an id reported as existing, so a new test is created in that case too.
                if (test is null)
                {
                    // A new GUID becomes the model's own id, while request.TestId ties it to the
                    // static range. The dispatcher passed here is the suppressed one.
                    test = _repeatabilityTestFactory.CreateRepeatabilityTest(GuidKeyHelper.NewGuid(), request.TestId, dispatcher, _repeatabilityRoundingServiceFactory.CreateService("ROUNDING-STATICTEST"));
                    var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                    // The load is 90% of the capacity of the range found for the test id, then
                    // rounded by the rule named TestLoadRuleName. For a capacity of 150, 150 ×
                    // 0.9m gives 135 before rounding.
                    var testLoad = _roundingService.RoundValue(device.FindRange(request.TestId).Capacity * 0.9m, TestLoadRuleName);
                    // The factory receives only the computed load, null and true. The set-data
                    // handler, by contrast, passes the user's used weights and tare.
                    var testLoadResult = await _testLoadFactory.CreateTestLoadFromWeightSets(testLoad, null, true, cancellationToken).ConfigureAwait(true);
                    // The load is set only on a newly created test; a reused test keeps the load
                    // it already had.
                    await test.SetTestLoad(testLoadResult.Value, cancellationToken).ConfigureAwait(true);
                }

                // Reused and new tests alike are added under request.TestId, so later commands
                // find the staged test by that id. This happens before AcceptChanges.
                await _testEntityRepository.AddToRepository(request.TestId, test, cancellationToken).ConfigureAwait(true);
                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                // Re-enabling in finally keeps the dispatcher from staying suppressed if any step
                // above throws.
                dispatcher.SuppressEvents = false;
            }
        }
    }
}
