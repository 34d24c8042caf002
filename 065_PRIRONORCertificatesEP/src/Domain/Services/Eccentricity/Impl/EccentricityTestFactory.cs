/*
 * Creates eccentricity test models along two paths: one rebuilds a test from setup info for a
 * given certificate stage, and the other starts a fresh manual test with a newly generated id. The
 * factory holds every service the model needs and hands them to the model's constructor. Both
 * methods build the model synchronously and return it as a completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl
{
    /// <summary>
    /// Has no state beyond its readonly injected services, so one instance can create any number of
    /// test models.
    /// </summary>
    public class EccentricityTestFactory : IEccentricityTestFactory
    {
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly IModelValidator _modelValidator;
        private readonly IEccentricityCalculationService _calculationService;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _loadFactory;
        private readonly ITypeMapper _mapper;
        private readonly IMachineTimeProvider _timeProvider;
        /// <summary>
        /// Passed only to models created by CreateTest; models built from setup info are not given
        /// it.
        /// </summary>
        private readonly IEccentricityDefaultTestLoadProvider _defaultTestLoadProvider;
        private readonly IEccentricityReadingsProvider _readingsProvider;
        private readonly IUnlockEvaluatingServiceFactory _unlockEvaluatingServiceFactory;

        public EccentricityTestFactory(IAnyEventDispatcher dispatcher, 
            IModelValidator modelValidator, 
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IEccentricityDefaultTestLoadProvider defaultTestLoadProvider,
            IEccentricityReadingsProvider readingsProvider,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory)
        {
            // Every dependency is required. A null one fails construction at once rather than
            // later, when a model first uses it.
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _defaultTestLoadProvider = defaultTestLoadProvider ?? throw new ArgumentNullException(nameof(defaultTestLoadProvider));
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? 
                                              throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));
        }
        /// <summary>
        /// No new test id is generated here; the model receives the setup info and stage in place
        /// of an id and source.
        /// </summary>
        public Task<EccentricityTestModel> CreateTestFromSetup(IEccentricityTestSetupInfo setupInfo, 
            CertificateStage certificateStage, CancellationToken cancellationToken)
        {
            return Task.FromResult(new EccentricityTestModel(
                certificateStage,setupInfo, _dispatcher, _modelValidator,_readingsProvider, _calculationService,
                _roundingService, _loadFactory, _mapper, _timeProvider, _unlockEvaluatingServiceFactory));
        }

        /// <summary>
        /// A new random Guid combined with the stage forms the test id, and the source is marked as
        /// manual. Unlike the setup path, this path also supplies the default test load provider.
        /// </summary>
        public Task<EccentricityTestModel> CreateTest(CertificateStage certificateStage, CancellationToken cancellationToken)
        {
            return Task.FromResult(new EccentricityTestModel(
                TestId.Create(Guid.NewGuid(), certificateStage).Value, TestSource.Manual, _dispatcher, _modelValidator,
                _defaultTestLoadProvider, _readingsProvider, _calculationService,_roundingService, _loadFactory, _mapper, _timeProvider, _unlockEvaluatingServiceFactory));
        }
    }
}
