/*
 * Creates linearity and sensitivity test models, either rebuilt from stored setup information or
 * started fresh as manual tests. The factory holds the shared domain services and passes them into
 * each model's constructor. Only linearity tests need the device's maximum capacity, which is read
 * from the device repository on each such call. A fresh linearity test gets a new identity for the
 * given certificate stage and is then filled with four points before it is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity.Impl
{
    public class LinearityTestFactory : ILinearityTestFactory
    {
        /// <summary>
        /// Every dependency is required. A null argument throws here rather than later, when a
        /// model uses it.
        /// </summary>
        public LinearityTestFactory(IWeighingDeviceRepository deviceRepository,
            IAnyEventDispatcher domainEventDispatcher,
            ILinearityCalculationService linearityCalculationService,
            IRoundingService roundingService,
            ITestLoadFactory testLoadFactory,
            ILinearityPointsProvider linearityPointsProvider,
            ITypeMapper typeMapper, 
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _domainEventDispatcher =
                domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _linearityCalculationService = linearityCalculationService ??
                                           throw new ArgumentNullException(nameof(linearityCalculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _linearityPointsProvider = linearityPointsProvider ?? throw new ArgumentNullException(nameof(linearityPointsProvider));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        }
        

        /// <summary>
        /// Rebuilds a linearity test from setup data. The device's current maximum capacity is read
        /// and passed to the model alongside the setup.
        /// </summary>
        public async Task<LinearityTestModel> CreateLinearityTestFromSetup(ILinearityTestSetupInfo testSetup, CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }

            var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            var test = new LinearityTestModel(certificateStage, device.GetDeviceMaxCapacity(), testSetup, 
                _domainEventDispatcher, _linearityCalculationService, _roundingService, _testLoadFactory, _linearityPointsProvider, _typeMapper, _modelValidator, _timeProvider);
            return test;
        }

        /// <summary>
        /// Overload for setup data stored as linearity setup info. It builds a sensitivity test
        /// without reading the device, so nothing is awaited and the model is returned as an
        /// already completed task.
        /// </summary>
        public Task<SensitivityTestModel> CreateSensitivityTestFromSetup(ILinearityTestSetupInfo testSetup, CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }
            var test = new SensitivityTestModel(certificateStage, testSetup, 
                _domainEventDispatcher, _linearityCalculationService, _roundingService, _testLoadFactory, _typeMapper, _modelValidator, _timeProvider);
            return Task.FromResult(test);
        }

        /// <summary>
        /// Same construction for sensitivity setup info. Like the other overload, it passes no
        /// points provider to the model.
        /// </summary>
        public Task<SensitivityTestModel> CreateSensitivityTestFromSetup(ISensitivityTestSetupInfo testSetup, CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }
            var test = new SensitivityTestModel(certificateStage, testSetup, 
                _domainEventDispatcher, _linearityCalculationService, _roundingService, _testLoadFactory, _typeMapper, _modelValidator, _timeProvider);
            return Task.FromResult(test);
        }

        public async Task<LinearityTestModel> CreateLinearityTest(CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            // The new identifier is a random Guid paired with the requested stage, and Value is
            // read directly from the creation result.
            var testId = TestId.Create(Guid.NewGuid(), certificateStage).Value;
            var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            var test = new LinearityTestModel(testId, device.GetDeviceMaxCapacity(), TestSource.Manual, _domainEventDispatcher,
                _linearityCalculationService, _roundingService, _testLoadFactory, _linearityPointsProvider, _typeMapper, _modelValidator, _timeProvider);
            // A fresh linearity test starts with four points. The call is awaited before
            // returning, so the caller receives the model with its points in place.
            await test.RecreatePoints(4, cancellationToken, false).ConfigureAwait(false);
            return test;
        }

        public Task<SensitivityTestModel> CreateSensitivityTest(CertificateStage certificateStage,
            CancellationToken cancellationToken)
        {
            // Unlike the setup-based variants, a fresh sensitivity test also receives the points
            // provider.
            var testId = TestId.Create(Guid.NewGuid(), certificateStage).Value;
            var test = new SensitivityTestModel(testId, TestSource.Manual, _domainEventDispatcher, _linearityCalculationService,
                _roundingService, _testLoadFactory, _linearityPointsProvider, _typeMapper, _modelValidator, _timeProvider);
            return Task.FromResult(test);
        }

        /// <summary>
        /// The factory reads only the device repository itself; the other fields are kept so they
        /// can be passed into the models it builds.
        /// </summary>
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly ILinearityCalculationService _linearityCalculationService;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _testLoadFactory;
        private readonly ILinearityPointsProvider _linearityPointsProvider;
        private readonly ITypeMapper _typeMapper;
        private readonly IModelValidator _modelValidator;
        private readonly IMachineTimeProvider _timeProvider;
    }
}
