/*
 * Completes the test load calibration for one article. The submitted results are first mapped into
 * a candidate. When a non-AWI control instrument is selected, the reference weights and the
 * uncertainty are converted into the device's mass unit. The handler then loads the calibration,
 * stores the results and marks it complete. On the way it updates the dynamic test load's list of
 * calibrated articles and flags the NAWI pre-test and setup as calibrated. It then saves the
 * calibration, dispatches its domain events and clears them. The steps must run in this order,
 * because the events are sent only after the save succeeds and are cleared only after they are
 * dispatched.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.CompleteTestLoadCalibration
{
    using NorreRo.Common.Domain.Extensions;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Castle.Core.Internal;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// Defines the <see cref="CompleteTestLoadCalibrationCommandHandler" />.
    /// </summary>
    public sealed class CompleteTestLoadCalibrationCommandHandler : IRequestHandler<CompleteTestLoadCalibrationCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Defines the _repository.
        /// </summary>
        private readonly ITestLoadCalibrationRepository _repository;

        /// <summary>
        /// Defines the _indications.
        /// </summary>
        private readonly IAwiccIndicationService _indications;

        /// <summary>
        /// Defines the _mapper.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Defines the _dynamicTestLoadRepository.
        /// </summary>
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;

        /// <summary>
        /// Defines the _highResolutionService.
        /// </summary>
        private readonly IAwiccHighResolutionService _highResolutionService;

        /// <summary>
        /// Defines the _nAWIControlInstrumentPreTest.
        /// </summary>
        private readonly INAWIControlInstrumentPreTestRepository _nAWIControlInstrumentPreTest;

        /// <summary>
        /// Defines the _nAWIControlInstrumentSetup.
        /// </summary>
        private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetup;

        /// <summary>
        /// Defines the _deviceSettingsService.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Sends each domain event the completed calibration raised, after the calibration has been
        /// saved.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        /// <summary>
        /// Supplies the method selection whose UseNonAWIControlInstrument flag decides whether
        /// mapped results get unit conversion.
        /// </summary>
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteTestLoadCalibrationCommandHandler" /> class.
        /// </summary>
        /// <param name="repository">The repository<see cref="ITestLoadCalibrationRepository"/>.</param>
        /// <param name="indications">The indications<see cref="IAwiccIndicationService"/>.</param>
        /// <param name="mapper">The mapper<see cref="ITypeMapper"/>.</param>
        /// <param name="dynamicTestLoadRepository">The dynamicTestLoadRepository<see cref="IDynamicTestLoadRepository"/>.</param>
        /// <param name="highResolutionService">The highResolutionService<see cref="IAwiccHighResolutionService"/>.</param>
        /// <param name="nAWIControlInstrumentPreTest">The nAWIControlInstrumentPreTest<see cref="INAWIControlInstrumentPreTestRepository"/>.</param>
        /// <param name="nAWIControlInstrumentSetup">The nAWIControlInstrumentSetup<see cref="INAWIControlInstrumentSetupRepository"/>.</param>
        /// <param name="deviceSettingsService">The deviceSettingsService<see cref="IDeviceSettingsService"/>.</param>
        /// <param name="methodSelectionReadModelRepository">The methodSelectionReadModelRepository<see cref="IMethodSelectionReadModelRepository"/>.</param>
        /// <param name="domainEventDispatcher">The domainEventDispatcher<see cref="IDomainEventDispatcher"/>.</param>
        public CompleteTestLoadCalibrationCommandHandler(
            ITestLoadCalibrationRepository repository,
            IAwiccIndicationService indications,
            ITypeMapper mapper,
            IDynamicTestLoadRepository dynamicTestLoadRepository,
            IAwiccHighResolutionService highResolutionService,
            INAWIControlInstrumentPreTestRepository nAWIControlInstrumentPreTest,
            INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetup,
            IDeviceSettingsService deviceSettingsService,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            // Each injected dependency is null-checked, so a missing registration fails at
            // construction.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _indications = indications ?? throw new ArgumentNullException(nameof(indications));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _nAWIControlInstrumentPreTest = nAWIControlInstrumentPreTest ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentPreTest));
            _nAWIControlInstrumentSetup = nAWIControlInstrumentSetup ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetup));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository)); 
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// The Handle.
        /// </summary>
        /// <param name="request">The request<see cref="CompleteTestLoadCalibrationCommand"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{Result{Unit, IValidationState}}"/>.</returns>
        public async Task<Result<Unit, IValidationState>> Handle(CompleteTestLoadCalibrationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws here and never reaches the result chain as a validation
            // failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Mapping and conversion happen before the calibration is loaded, so the read-model
            // and device-settings lookups run even when the article has no calibration.
            var candidate = await this.GetMappedResultToAWI(request.Results, cancellationToken).ConfigureAwait(false);

            // EnsureNotNull turns a missing calibration into a failed result that carries the
            // builder's error, and every later step is skipped. Complete is called only when
            // SetCalibrationResults succeeds, so a rejected candidate never marks the calibration
            // complete. Each Tap step runs only while the chain is still successful, and each
            // passes the calibration on as the chain's value.
            return await _repository.GetAsync(request.ArticleId, cancellationToken)
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Check(calibration => calibration.SetCalibrationResults(candidate).Tap(() => calibration.Complete()))
                .Tap(() =>
                {
                    // CheckIf skips the update when no dynamic test load exists, so a null is not
                    // dereferenced.
                    return _dynamicTestLoadRepository.GetAsync(cancellationToken)
                    .CheckIf(dtl => dtl != null, dtl => dtl.UpdateCalibratedArticlesList(request.ArticleId));
                })
                .Tap(() =>
                {
                    // A pre-test is saved only after SetCalibrated succeeds on it, and a null
                    // pre-test is skipped.
                    return _nAWIControlInstrumentPreTest.GetAsync(cancellationToken)
                    .CheckIf(preTest => preTest != null, preTest => preTest.SetCalibrated().Check(_ => _nAWIControlInstrumentPreTest.AddOrUpdateAsync(preTest, cancellationToken, true)));
                })
                .Tap(() =>
                {
                    // The setup is flagged calibrated with true and then saved, using the same
                    // null skip as the pre-test.
                    return _nAWIControlInstrumentSetup.GetAsync(cancellationToken)
                    .CheckIf(setup => setup != null, setup => setup.SetCalibrated(true).Check(_ => _nAWIControlInstrumentSetup.AddOrUpdateAsync(setup, cancellationToken, true)));
                })
                .Check(calibration => _repository.AddOrUpdateElementAsync(calibration, cancellationToken, true))
                .Tap(async cal => { foreach (var de in cal.DomainEvents) await _domainEventDispatcher.DispatchAsync(de, cancellationToken).ConfigureAwait(false); })
                .Tap(cal => cal.ClearDomainEvents())
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The GetMappedResultToAWI.
        /// </summary>
        /// <param name="dto">The dto<see cref="AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationResultsDto"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{TestLoadCalibrationResultsCandidate}"/>.</returns>
        private async Task<TestLoadCalibrationResultsCandidate> GetMappedResultToAWI(
            AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationResultsDto dto,
            CancellationToken cancellationToken)
        {
            // Assigned only in the non-AWI branch, where it names the target unit for conversion.
            string awiUom;
            // The candidate keeps the DTO's values in whatever unit they came in. When no
            // conversion applies below, these mapped values are returned unchanged.
            var candidate = _mapper.Map<AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationResultsDto, TestLoadCalibrationResultsCandidate>(dto);
            // The read model decides the branch below, and it is fetched on every call, even when
            // no conversion follows.
            var methodsReadModel = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);
            // Conversion applies only when the selected method uses a non-AWI control instrument.
            // Otherwise the candidate is returned exactly as mapped.
            if (methodsReadModel.UseNonAWIControlInstrument )
            {
                // The device settings give the mass unit string that the converted values must be
                // expressed in.
                var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
                awiUom = deviceSettings.MassUnitOfMeasure;

                // Conversion runs only when the setup lookup and MassUnitOfMeasure.Create both
                // succeed. The chain's outcome is awaited but not inspected, so a failure at
                // either step leaves the candidate with its original values and nothing is
                // reported.
                await _nAWIControlInstrumentSetup.GetAsync(cancellationToken)
                    .Bind(nawi =>
                    MassUnitOfMeasure.Create(awiUom)
                    .Tap(awiUnitOfMeasure =>
                    {
                        // Each value is converted from the setup's weighing-configuration unit
                        // into the device unit. Value is read directly from the conversion result
                        // without checking it first.
                        candidate.ReferenceNetWeight = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUnitOfMeasure, candidate.ReferenceNetWeight).Value;
                        candidate.ReferenceGrossWeight = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUnitOfMeasure, candidate.ReferenceGrossWeight).Value;
                        // The uncertainty is converted with the same source and target units as
                        // the weights, so all three values end up in one unit.
                        candidate.MeasurementUncertainty = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUnitOfMeasure, candidate.MeasurementUncertainty).Value;
                    })).ConfigureAwait(false);
            }

            // Returns the candidate, converted when the non-AWI branch succeeded and as mapped
            // otherwise.
            return candidate;
        }
    }
}
