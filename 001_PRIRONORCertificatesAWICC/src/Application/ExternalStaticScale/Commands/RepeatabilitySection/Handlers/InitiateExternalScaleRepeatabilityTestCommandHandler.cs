/*
 * Places a repeatability test for the external scale into the entity repository and commits in a
 * unit of work. The test is either the one already recorded in the static tests or a newly created
 * one. The existing test is looked up only when GetExternalScaleRepTestId returns something other
 * than StaticTestId.Empty. A new test is built when that id is empty or when GetRepTest returns
 * null. A new test gets a fresh Guid, a StaticTestId of RangeId.Empty at CertificateStage.Final,
 * the rounding service for "ROUNDING-EXTERNALSCALE" and a test load built from weight sets. Events
 * stay suppressed on the created dispatcher until the finally block restores them.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection.Handlers
{
    using System.Threading;
    using System.Threading.Tasks;
    using AWICC.Domain.TestsData.Static.Repeatability;
    using AWICC.Domain.TestsData.Static.Services;
    using AWICC.Repositories;
    using MediatR;
    using Shared.Domain.TestLoadData;
    using Shared.Domain.Services.Rounding;
    using SharedTypes;
    using System;
    using Shared;
    using DDD.Core;
    using DDD.Core.Infrastructure;
    using Shared.Enums;
    using Shared.Repositories;
    using Shared.Types;

    public partial class InitiateExternalScaleRepeatabilityTestCommandHandler : AsyncRequestHandler<InitiateExternalScaleRepeatabilityTestCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly IRepeatabilityRoundingServiceFactory _repeatabilityRoundingServiceFactory;
        /// <summary>
        /// General rounding service used only to round the starting test load. It is distinct from
        /// the repeatability rounding service the new test itself receives.
        /// </summary>
        private readonly IRoundingService _roundingService;

        public InitiateExternalScaleRepeatabilityTestCommandHandler(
            IUoWManager uowManager,
            IStaticTestsRepository staticTestsRepository,
            IAnyEventDispatcherFactory domainEventDispatcherFactory,
            IRepeatabilityTestFactory repeatabilityTestFactory,
            IEntityRepository<RepeatabilityTestModel> testTemporaryRepository,
            ITestLoadFactory testLoadFactory,
            IRepeatabilityRoundingServiceFactory repeatabilityRoundingServiceFactory,
            IRoundingService roundingService)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _repeatabilityRoundingServiceFactory = repeatabilityRoundingServiceFactory ?? throw new ArgumentNullException(nameof(repeatabilityRoundingServiceFactory));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        protected override async Task Handle(
            InitiateExternalScaleRepeatabilityTestCommand request,
            CancellationToken cancellationToken)
        {
            using var uow = _uowManager.CreateUnitOfWork();

            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            dispatcher.SuppressEvents = true;
            try
            {
                RepeatabilityTestModel test = null;
                var externalScaleRepTestId = await _staticTestsRepository.GetExternalScaleRepTestId(cancellationToken).ConfigureAwait(true);
                // StaticTestId.Empty means no repeatability test id is recorded for the external
                // scale, so the lookup is skipped and test stays null.
                if (externalScaleRepTestId != StaticTestId.Empty)
                {
                    test = await _staticTestsRepository.GetRepTest(externalScaleRepTestId, cancellationToken).ConfigureAwait(true);
                }

                // Also true when an id exists but GetRepTest returns null, so both cases fall
                // through to creating a new test.
                if (test == null)
                {
                    // The new test belongs to no range (RangeId.Empty), is tied to
                    // CertificateStage.Final and is handed the suppressing dispatcher.
                    test = _repeatabilityTestFactory.CreateRepeatabilityTest(
                        GuidKeyHelper.NewGuid(),
                        new StaticTestId(RangeId.Empty, CertificateStage.Final),
                        dispatcher,
                        _repeatabilityRoundingServiceFactory.CreateService("ROUNDING-EXTERNALSCALE"));

                    // The starting load is the value 10 rounded under the rule named by
                    // TestLoadRuleName. CreateTestLoadFromWeightSets then builds a load for it,
                    // with every parameter other than the load and the cancellation token left at
                    // its default.
                    var testLoad = _roundingService.RoundValue(10, TestLoadRuleName);
                    var result = await _testLoadFactory.CreateTestLoadFromWeightSets(testLoad, cancellationToken: cancellationToken).ConfigureAwait(true);
                    await test.SetTestLoad(result.Value, cancellationToken).ConfigureAwait(true);
                }

                // Both a found test and a new test go into this repository, which the indication
                // and test-data handlers read with GetFromRepository.
                await _testTemporaryRepository.AddToRepository(test, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                // Restores event dispatch whether the steps succeeded or threw.
                dispatcher.SuppressEvents = false;
            }
        }
    }
}
