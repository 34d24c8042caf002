/*
 * Sets up a static eccentricity test for one lane, conveyor and certificate stage, and creates it
 * only when no test with that id is stored yet. Handle turns the request state into a test id,
 * loads the method selection and checks whether the test exists. For a new id it gathers the
 * initial test load, MPE and weight ids, builds device and method descriptors from the device
 * settings and the conveyor's range list, creates the aggregate, then saves and dispatches it.
 * Each step runs through CSharpFunctionalExtensions results, so the first failure skips the
 * remaining steps and is returned as the validation state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity
{
    /// <summary>
    /// MediatR handler for PerformStaticEccentricityCommand; it yields Unit on success, or the
    /// IValidationState from the first step that failed.
    /// </summary>
    public sealed class PerformStaticEccentricityCommandHandler : IRequestHandler<PerformStaticEccentricityCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// _repository both answers whether a test already exists and stores the new one;
        /// _readModelRepository only supplies the stored AsFound setup that later stages reuse.
        /// </summary>
        private readonly IStaticEccentricityRepository _repository;
        private readonly IStaticEccentricityReadModelRepository _readModelRepository;
        private readonly ICertificateRepository _certRepository;
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        /// <summary>
        /// The services from here down, except _awiccSpecData, are passed unchanged to
        /// StaticEccentricityTest.Create; _awiccSpecData and _deviceSettingsService are also read
        /// directly by this handler.
        /// </summary>
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly IAwiccSpecDataService _awiccSpecData;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IAwiccStaticToleranceService _staticEccentricityToleranceService;
        private readonly IStaticEccentricityCalculationService _staticEccentricityCalculationService;
        private readonly IAWIIndicationService _awiccIndicationService;
        private readonly ITestLoadSeriesService _testLoadSeriesService;
        private  readonly ISpecificationFactory _specificationFactory;

        /// <summary>
        /// Every dependency is required: a null argument throws ArgumentNullException here rather
        /// than failing later inside the result chain.
        /// </summary>
        public PerformStaticEccentricityCommandHandler(IStaticEccentricityRepository repository, IStaticEccentricityReadModelRepository readModelRepository, ICertificateRepository certRepository,
                                                       IMethodSelectionRepository methodSelectionRepository,
                                                       IDeviceSettingsService deviceSettingsService,
                                                       IAwiccStaticToleranceService staticEccentricityToleranceService,
                                                       IStaticEccentricityCalculationService staticEccentricityCalculationService,
                                                       IAWIIndicationService awiccIndicationService,
                                                       IAwiccHighResolutionService highResolutionService,
                                                       ITestLoadSeriesService testLoadSeriesService,
                                                       IAwiccSpecDataService awiccSpecData,
                                                       ISpecificationFactory specificationFactory)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _readModelRepository = readModelRepository ?? throw new ArgumentNullException(nameof(readModelRepository));
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _awiccSpecData = awiccSpecData ?? throw new ArgumentNullException(nameof(awiccSpecData));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _staticEccentricityToleranceService = staticEccentricityToleranceService ?? throw new ArgumentNullException(nameof(staticEccentricityToleranceService));
            _awiccIndicationService = awiccIndicationService ?? throw new ArgumentNullException(nameof(awiccIndicationService));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _staticEccentricityCalculationService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
            _testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
        }
        

        public Task<Result<Unit, IValidationState>> Handle(
            PerformStaticEccentricityCommand request,
            CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws, unlike domain problems, which come
            // back as failed results.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // If the test id cannot be built from the state, or the method selection cannot be
            // loaded, Bind stops and returns that failure. When the id already exists, Pure
            // returns success without creating or changing anything, so repeating the command for
            // the same id does nothing. Otherwise AsUnit discards the created test and keeps only
            // success or failure.
            return request.State.ToTestId()
                          .Bind(id => _methodSelectionRepository
                                           .GetAsync(cancellationToken)
                                           .Bind(methodSelection => _repository
                                                                    .ExistsAsync(id, cancellationToken)
                                                                    .Bind(exists => exists
                                                                                        ? Task.FromResult<Result<Unit, IValidationState>>(ValidationStateBuilder.Pure())
                                                                                        : ValidationStateBuilder.AsUnit(PerformStaticEccentricity(id, methodSelection))))
                          );

            // Check runs the save only when verification succeeded. A failed save turns the whole
            // result into a failure; a successful one passes the created test through unchanged.
            Task<Result<StaticEccentricityTest, IValidationState>> PerformStaticEccentricity(StaticTestId id, MethodSelectionEssence methodSelection)
            {
                return VerifyStaticEccentricity(id, methodSelection)
                    .Check(ecc => _repository.AddOrUpdateAndDispatchAsync(ecc, cancellationToken));
            }

            // Initial data is fetched before the device settings are read. The method selection's
            // tolerance, converted to AwiccTolerance, decides whether a stored MPE is carried
            // over.
            async Task<Result<StaticEccentricityTest, IValidationState>> VerifyStaticEccentricity(StaticTestId id, MethodSelectionEssence methodSelection)
            {
                // The converted tolerance is passed to GetInitialData, where only CustomTolerance
                // keeps the stored MPE.
                var initData = await GetInitialData(id, methodSelection.TolerancesToApply.Value.ToAwiccTolerance()).ConfigureAwait(false);
                // Starting from Pure keeps the settings read inside the result flow, so the later
                // Bind calls short-circuit uniformly. Ranges come from the request's conveyor
                // number, while the unit of measure and weighing class are validated from the
                // settings; an invalid value fails before any descriptor is built.
                return await ValidationStateBuilder.Pure()
                             .Map(_ => _deviceSettingsService.GetDeviceSettings(cancellationToken))
                             .Bind(settings => _certRepository.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken)
                                                              .Bind(ranges => MassUnitOfMeasure.Create(settings.MassUnitOfMeasure)
                                                                                               .Bind(uom => AutomaticWeighingClass.Create(settings.AutomaticWeighingClass)
                                                                                                                                  .Map(cl => (Ranges: ranges, Class: cl, UOM: uom))))
                                                              .Map(x => DeviceDescriptor.Create(x.Ranges, x.Class, x.UOM))
                                                              .Bind(device => LegalServices.Create(methodSelection.LegalServices.Value)
                                                                                           .Map(services => MethodDescriptor.Create(services, methodSelection.TolerancesToApply.Value.ToAwiccTolerance(), methodSelection.MID))
                                                                                           .Map(descriptor => (Device: device, Descriptor: descriptor)))
                                                              .Bind(x => StaticEccentricityTest.Create(
                                                                                                id,
                                                                                                initData?.Mpe,
                                                                                                initData?.TestLoad,
                                                                                                initData?.WeightIds,
                                                                                                x.Descriptor.Tolerance,
                                                                                                x.Descriptor.Services.LegalVerification,
                                                                                                x.Descriptor.Services.LegalCertification,
                                                                                                x.Device,
                                                                                                x.Descriptor.MID,
                                                                                                _specificationFactory,
                                                                                                _highResolutionService,
                                                                                                _awiccIndicationService,
                                                                                                _testLoadSeriesService,
                                                                                                _deviceSettingsService,
                                                                                                _staticEccentricityToleranceService,
                                                                                                _staticEccentricityCalculationService
                                                              )))
                             .ConfigureAwait(false);
            }

            // Decides the starting test load, MPE and weight ids for the test being created,
            // either from spec data or from the stored AsFound setup.
            async Task<StaticEccentricityInitData> GetInitialData(StaticTestId id, AwiccTolerance awiccTolerance)
            {
                // The lookup always targets the AsFound setup for the request's lane and conveyor,
                // whatever stage the id carries. The Value access assumes that building this id
                // succeeds.
                var existingTest = await _readModelRepository.GetTestSetupAsync(
                    StaticTestId.Create(CertificateStage.AsFound, request.State.LaneNumber, request.State.ConveyorNumber)
                                .Value, cancellationToken).ConfigureAwait(false);

                // For the AsFound stage itself, or when no AsFound setup is stored, only the spec
                // test load is used, and the MPE and weight ids stay null. Without spec data every
                // field is null.
                if (id.Stage == CertificateStage.AsFound || existingTest.HasNoValue)
                {
                    var spec = await _awiccSpecData.GetStaticEccentricity(id.LaneNumber, id.ConveyorNumber, cancellationToken).ConfigureAwait(false);
                    return spec != null ?
                               new StaticEccentricityInitData(spec.TestLoad) :
                               new StaticEccentricityInitData();
                }

                // A later stage with a stored AsFound setup reuses its rounded test load and
                // weight ids. The MPE is kept only under CustomTolerance. For example, a stored
                // rounded load of 500 under any other tolerance gives load 500, MPE null and the
                // same weight ids.
                return existingTest.HasValue ?
                           awiccTolerance == AwiccTolerance.CustomTolerance ?
                               new StaticEccentricityInitData(existingTest.Value.TestLoad.Value.RoundedValue, existingTest.Value.Mpe, existingTest.Value.TestLoad.WeightIds.ToArray()) :
                               new StaticEccentricityInitData(existingTest.Value.TestLoad.Value.RoundedValue, null, existingTest.Value.TestLoad.WeightIds.ToArray()) :
                           new StaticEccentricityInitData();
            }
        }

        /// <summary>
        /// Every member is optional and defaults to null, so the parameterless constructor means no
        /// initial data at all.
        /// </summary>
        private record StaticEccentricityInitData(decimal? TestLoad = null, decimal? Mpe = null, WeightId[] WeightIds = null);
    }
}
