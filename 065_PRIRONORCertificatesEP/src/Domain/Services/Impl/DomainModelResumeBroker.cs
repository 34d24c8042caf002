/*
 * Rebuilds test domain models from DTOs and attaches them to a TestsModel. Each Add method checks
 * its arguments and builds the matching test model from the DTO, the caller's event dispatcher and
 * the services injected here. It calls Finish if the model is not already finished, and only then
 * attaches it. Repeatability tests are added to a collection synchronously, while linearity,
 * sensitivity and eccentricity tests go through the model's async setters, whose task is returned
 * to the caller. ChangeCalibrationDate simply overwrites the date.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.EP.Domain.Services.Repeatability;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.TypeMapping;
using Serilog;

namespace PRIRONOR.Certificates.EP.Domain.Services.Impl
{
    public class DomainModelResumeBroker : IDomainModelResumeBroker
    {
        /// <summary>
        /// The broker never calls these services itself; it only hands them on to the test model
        /// constructors below.
        /// </summary>
        private readonly IRepeatabilityTestTitleGenerator _repeatabilityTestTitleGenerator;
        private readonly IRepeatabilityCalculationService _repeatabilityCalculationService;
        /// <summary>
        /// Shared by the linearity and sensitivity models.
        /// </summary>
        private readonly ILinearityCalculationService _linearityCalculationService;
        /// <summary>
        /// Only the linearity model receives this provider.
        /// </summary>
        private readonly ILinearityPointsProvider _linearityPointsProvider;
        /// <summary>
        /// Eccentricity collaborators, passed only to the eccentricity model.
        /// </summary>
        private readonly IEccentricityCalculationService _eccentricityCalculationService;
        private readonly IEccentricityReadingsProvider _eccentricityReadingsProvider;
        private readonly IModelValidator _modelValidator;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly ITypeMapper _typeMapper;
        private readonly IMachineTimeProvider _machineTimeProvider;
        /// <summary>
        /// Given to the repeatability and eccentricity models only.
        /// </summary>
        private readonly IUnlockEvaluatingServiceFactory _unlockEvaluatingServiceFactory;
        /// <summary>
        /// Only the repeatability model takes this.
        /// </summary>
        private readonly ITechnicianInfo _technicianInfo;

        /// <summary>
        /// Most dependencies are rejected here when null, so the Add methods pass the fields on
        /// without checking them.
        /// </summary>
        public DomainModelResumeBroker(IRepeatabilityTestTitleGenerator repeatabilityTestTitleGenerator,
            IRepeatabilityCalculationService repeatabilityCalculationService,
            ILinearityCalculationService linearityCalculationService,
            ILinearityPointsProvider linearityPointsProvider,
            IEccentricityCalculationService eccentricityCalculationService,
            IEccentricityReadingsProvider eccentricityReadingsProvider,
            IModelValidator modelValidator,
            IRoundingService roundingService,
            ITestLoadFactory testLoadFactory,
            ITypeMapper typeMapper,
            IMachineTimeProvider machineTimeProvider,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory,
            ITechnicianInfo technicianInfo)
        {
            _repeatabilityTestTitleGenerator = repeatabilityTestTitleGenerator ?? throw new ArgumentNullException(nameof(repeatabilityTestTitleGenerator));
            _repeatabilityCalculationService = repeatabilityCalculationService ?? throw new ArgumentNullException(nameof(repeatabilityCalculationService));
            _linearityCalculationService = linearityCalculationService ?? throw new ArgumentNullException(nameof(linearityCalculationService));
            _linearityPointsProvider = linearityPointsProvider ?? throw new ArgumentNullException(nameof(linearityPointsProvider));
            _eccentricityCalculationService = eccentricityCalculationService;
            _eccentricityReadingsProvider = eccentricityReadingsProvider;
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
        }

        /// <summary>
        /// Sets the date on the model directly; no dispatcher is involved and the value is not
        /// checked here.
        /// </summary>
        public void ChangeCalibrationDate(TestsModel model,
            DateTimeOffset calibrationDate)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            model.CalibrationDate = calibrationDate;
        }

        /// <summary>
        /// Unlike the other Add methods, this one is synchronous and takes no cancellation token.
        /// </summary>
        public void AddRepeatabilityTest(TestsModel model,
            RepeatabilityTestDto testDto,
            IAnyEventDispatcher dispatcher)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // Built from the DTO, the caller's dispatcher and the broker's shared services, in the
            // order the RepeatabilityTestModel constructor expects.
            var test = new RepeatabilityTestModel(
                testDto,
                dispatcher,
                _repeatabilityTestTitleGenerator,
                _repeatabilityCalculationService,
                _roundingService,
                _testLoadFactory,
                _typeMapper,
                _machineTimeProvider,
                _modelValidator,
                _unlockEvaluatingServiceFactory,
                _technicianInfo);

            // Finish runs only for a test not yet finished, and always before the test is attached
            // to the model.
            if (!test.IsFinished)
            {
                test.Finish();
            }

            // Attachment is the last step, so if construction or Finish throws, the model is left
            // unchanged by this call.
            model.RepeatabilityTests.AddTest(test);
        }

        /// <summary>
        /// Not declared async: the argument checks, construction and Finish run before the task is
        /// returned, so their exceptions surface from this call itself rather than from the
        /// returned task.
        /// </summary>
        public Task AddLinearityTest(TestsModel model,
            LinearityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            CancellationToken cancellationToken)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // The only model built with the linearity points provider.
            var test = new LinearityTestModel(
                testDto,
                dispatcher,
                _linearityCalculationService,
                _roundingService,
                _testLoadFactory,
                _linearityPointsProvider,
                _typeMapper,
                _modelValidator,
                _machineTimeProvider);

            // Same rule as for repeatability: finish first, attach afterwards.
            if (!test.IsFinished)
            {
                test.Finish();
            }

            // The cancellation token reaches only SetLinearity; construction and Finish are not
            // given it.
            return model.SetLinearity(test, cancellationToken);
        }

        /// <summary>
        /// Mirrors AddLinearityTest but without the points provider; the sensitivity model reuses
        /// the linearity calculation service.
        /// </summary>
        public Task AddSensitivityTest(TestsModel model,
            SensitivityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            CancellationToken cancellationToken)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            var test = new SensitivityTestModel(
                testDto,
                dispatcher,
                _linearityCalculationService,
                _roundingService,
                _testLoadFactory,
                _typeMapper,
                _modelValidator,
                _machineTimeProvider);

            // Finished before SetSensitivity sees it.
            if (!test.IsFinished)
            {
                test.Finish();
            }

            // The task is returned unawaited; the caller must await it to see SetSensitivity
            // complete or fail.
            return model.SetSensitivity(test, cancellationToken);
        }

        /// <summary>
        /// Same flow as the other async Add methods, ending in SetEccentricity.
        /// </summary>
        public Task AddEccentricityTest(TestsModel model,
            EccentricityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            CancellationToken cancellationToken)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // Argument order differs from the other models: the validator and readings provider
            // come before the calculation service, and the unlock evaluating service factory comes
            // last.
            var test = new EccentricityTestModel(
                testDto,
                dispatcher,
                _modelValidator,
                _eccentricityReadingsProvider,
                _eccentricityCalculationService,
                _roundingService,
                _testLoadFactory,
                _typeMapper,
                _machineTimeProvider,
                _unlockEvaluatingServiceFactory);

            // Finished before being attached, as with every other test type.
            if (!test.IsFinished)
            {
                test.Finish();
            }

            // Only the task from SetEccentricity can be cancelled through the token.
            return model.SetEccentricity(test, cancellationToken);
        }
    }
}
