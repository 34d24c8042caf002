/*
 * Creates repeatability test models in three ways: as a copy of an existing test, as an empty
 * manual test, or from stored setup data after checking that the setup's load fits the device.
 * Every model is built with the same set of shared services held by the factory. Only setup-based
 * creation reads the certificate and converts units to find the valid load range. A copy receives
 * a fresh identity in the original's stage, its own cloned test load and tare vessel, and the
 * original's tare and smallest net weight.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability.Impl
{
    public class RepeatabilityTestFactory : IRepeatabilityTestFactory
    {
        /// <summary>
        /// The certificate repository and unit conversion are used only for the load range check.
        /// The remaining fields are passed into each model.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;
        private readonly IWeightUnitConversion _weightUnitOfMeasureConversion;
        private readonly IRepeatabilityCalculationService _repeatabilityCalculationService;
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly ITypeMapper _mapper;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly IModelValidator _modelValidator;
        private readonly IUnlockEvaluatingServiceFactory _unlockEvaluatingServiceFactory;
        private readonly ITechnicianInfo _technicianInfo;
        private readonly IRepeatabilityTestTitleGenerator _titleGenerator;

        /// <summary>
        /// Each dependency is required and is checked for null here.
        /// </summary>
        public RepeatabilityTestFactory(
            ICertificateRepository certificateRepository,
            IWeightUnitConversion weightUnitConversion,
            IRepeatabilityCalculationService repeatabilityCalculationService, 
            IAnyEventDispatcher domainEventDispatcher,
            IRoundingService roundingService,
            ITestLoadFactory testLoadFactory,
            IRepeatabilityTestTitleGenerator titleGenerator,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            IUnlockEvaluatingServiceFactory unlockEvaluatingServiceFactory,
            ITechnicianInfo technicianInfo)
        {

            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _weightUnitOfMeasureConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _repeatabilityCalculationService = repeatabilityCalculationService ?? throw new ArgumentNullException(nameof(repeatabilityCalculationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _titleGenerator = titleGenerator ?? throw new ArgumentNullException(nameof(titleGenerator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _unlockEvaluatingServiceFactory = unlockEvaluatingServiceFactory ?? throw new ArgumentNullException(nameof(unlockEvaluatingServiceFactory));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
        }

        /// <summary>
        /// A copy keeps the stage, tare and smallest net weight, but it always gets
        /// TestSource.Manual and a new identifier, whatever the original's source.
        /// </summary>
        public async Task<RepeatabilityTestModel> CloneTest(RepeatabilityTestModel test,
            CancellationToken cancellationToken)
        {
            if (test == null)
            {
                throw new ArgumentNullException(nameof(test));
            }

            var testId = TestId.Create(Guid.NewGuid(), test.TestId.Stage).Value;
            // The test load is cloned through the test-load factory rather than reused from the
            // original, and Value is read from the returned result.
            var testLoad = (await _testLoadFactory.Clone(test.Point.TestLoad, cancellationToken).ConfigureAwait(false)).Value;

            var clonedTest = new RepeatabilityTestModel(testId, TestSource.Manual, testLoad,
                test.Point.Tare, test.Point.SmallestNetWeight,
                _domainEventDispatcher, _titleGenerator, _repeatabilityCalculationService, _roundingService,
                _testLoadFactory,
                _mapper, _timeProvider, _modelValidator, _unlockEvaluatingServiceFactory, _technicianInfo);

            // The tare vessel is set after construction. With no vessel, the null-conditional call
            // yields null and the copy gets none; otherwise the clone is cast back to
            // TareVesselModel.
            clonedTest.Point.SetTareVessel((TareVesselModel) test.Point.TareVessel?.Clone());

            return clonedTest;
        }

        /// <summary>
        /// An additional test is created with its load, tare and smallest net weight all passed as
        /// null.
        /// </summary>
        public Task<RepeatabilityTestModel> CreateAdditionalTest(CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            var testId = TestId.Create(Guid.NewGuid(), certificateStage).Value;
            var test = new RepeatabilityTestModel(testId, TestSource.Manual, null, null, null, _domainEventDispatcher, _titleGenerator,
                _repeatabilityCalculationService, _roundingService, _testLoadFactory, _mapper, _timeProvider,
                _modelValidator, _unlockEvaluatingServiceFactory, _technicianInfo);
            return Task.FromResult(test);
        }

        public async Task<RepeatabilityTestModel> CreateTestFromSetup(IRepeatabilityTestSetupInfo testSetup,
            CertificateStage certificateStage, CancellationToken cancellationToken)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }

            // The certificate is read on each call to find the device's weighing unit and maximum
            // capacity.
            var certificate = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            var massModel = certificate.Device;
            var massUnit = massModel.WeighingUnitOfMeasure;
            var maxCapacity = certificate.Device.GetDeviceMaxCapacity().OriginalValue;
            // The lower bound is 1 kg expressed in the device's weighing unit, for example 1000
            // for a device that weighs in grams.
            var minCapacity = _weightUnitOfMeasureConversion.Convert(1, MassUnitOfMeasure.Kg, massUnit);
            var testLoad = testSetup.Point.Load;
            // Both bounds are inclusive. A load equal to either one is accepted. The lower bound
            // applies only when it does not exceed the maximum capacity.
            if ((minCapacity > testLoad && minCapacity <= maxCapacity) || (maxCapacity < testLoad))
            {
                // A rejection is reported as a domain validation exception whose message shows the
                // load and both bounds.
                throw new PRIRONOR.Certificates.DDD.Core.Domain.Exceptions.DomainValidationException(
                    $"Test load from test setup {testLoad} is not within valid range of {minCapacity} - {maxCapacity}");
            }

            // A valid setup is passed whole to the model together with the requested stage.
            return new RepeatabilityTestModel(certificateStage, testSetup, _domainEventDispatcher, _titleGenerator, _repeatabilityCalculationService,
                _roundingService,
                _testLoadFactory, _mapper, _timeProvider, _modelValidator,
                _unlockEvaluatingServiceFactory, _technicianInfo);
        }
    }
}
