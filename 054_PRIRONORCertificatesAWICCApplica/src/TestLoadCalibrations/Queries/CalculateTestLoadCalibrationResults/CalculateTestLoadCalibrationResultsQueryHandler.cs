/*
 * Works out the reference net weight, reference gross weight and measurement uncertainty for an
 * article's test-load calibration, as a MediatR query handler. Handle reads the method selection
 * and device settings first. It then returns the figures stored on a completed calibration, or
 * otherwise runs a calculation. That calculation sums the tolerances of the chosen weights, gets
 * or creates the uncertainty aggregate, and computes a reference mass from either the NAWI
 * pre-test or a static repeatability test. It saves the uncertainty and then asks the package
 * calibration service for the results. When the NAWI control instrument is in use, the three
 * figures are finally converted from the AWI unit into the NAWI setup's weighing unit.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devices = PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using WeighingProcess = PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates.TestLoadCalibration;
using TestEquipments = PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using Dtos = PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults
{
    /// <summary>
    /// Depends on thirteen injected collaborators and keeps no per-request state in fields, so all
    /// per-call data flows through parameters and the local function inside Handle.
    /// </summary>
    public class CalculateTestLoadCalibrationResultsQueryHandler : IRequestHandler<CalculateTestLoadCalibrationResultsQuery, TestLoadCalibrationResultsDto>
    {
        private readonly IPackageCalibrationCalculationService _packageCalibrationCalculationService;
        private readonly IWeightSetItemRepository _weightSetItemRepository;
        private readonly IWeightConversionService _weightConversionService;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadRepository;
        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        /// <summary>
        /// Application-level device settings: supplies the AWI mass unit and the conveyor range
        /// that matches a weight.
        /// </summary>
        private readonly Application.Context.Common.Services.IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Domain-level device settings service, handed to the uncertainty aggregate for the static
        /// repeatability calculation only.
        /// </summary>
        private readonly Devices.IDeviceSettingsService _domainDeviceSettingsService;
        private readonly IUncertaintyRepository _uncertaintyRepository;
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;
        private readonly Domain.Context.MethodSelections.Contracts.IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        /// <summary>
        /// NAWI pre-test source of the standard deviation and the indication count used in the NAWI
        /// reference-mass calculation.
        /// </summary>
        private readonly Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentPreTestRepository _nawiPreTestRepository;
        private readonly INAWIIndicationService _nawiIndicationService;
        /// <summary>
        /// NAWI setup source of the weighing unit of measure, used both for the reference-mass
        /// calculation and for converting the final figures.
        /// </summary>
        private readonly Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetupRepository;

        /// <summary>
        /// Throws ArgumentNullException for any missing dependency, so no later call needs a null
        /// check.
        /// </summary>
        public CalculateTestLoadCalibrationResultsQueryHandler(IPackageCalibrationCalculationService packageCalibrationCalculationService,
                                                               IDynamicTestLoadReadModelRepository dynamicTestLoadRepository,
                                                               IWeightSetItemRepository weightSetItemRepository,
                                                               IWeightConversionService weightConversionService,
                                                               IStaticRepeatabilityRepository staticRepeatabilityRepository,
                                                               Application.Context.Common.Services.IDeviceSettingsService deviceSettingsService,
                                                               Devices.IDeviceSettingsService domainDeviceSettingsService,
                                                               IUncertaintyRepository uncertaintyRepository,
                                                               ITestLoadCalibrationRepository testLoadCalibrationRepository,
                                                               Domain.Context.MethodSelections.Contracts.IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
                                                               Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentPreTestRepository nawiPreTestRepository,
                                                               INAWIIndicationService nAWIIndicationService,
                                                               Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetupRepository)
        {
            _packageCalibrationCalculationService = packageCalibrationCalculationService ?? throw new System.ArgumentNullException(nameof(packageCalibrationCalculationService));
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new System.ArgumentNullException(nameof(dynamicTestLoadRepository));
            _weightSetItemRepository = weightSetItemRepository ?? throw new System.ArgumentNullException(nameof(weightSetItemRepository));
            _weightConversionService = weightConversionService ?? throw new System.ArgumentNullException(nameof(weightConversionService));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new System.ArgumentNullException(nameof(staticRepeatabilityRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new System.ArgumentNullException(nameof(deviceSettingsService));
            _domainDeviceSettingsService = domainDeviceSettingsService ?? throw new System.ArgumentNullException(nameof(domainDeviceSettingsService));
            _uncertaintyRepository = uncertaintyRepository ?? throw new System.ArgumentNullException(nameof(uncertaintyRepository));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new System.ArgumentNullException(nameof(testLoadCalibrationRepository));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new System.ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _nawiPreTestRepository = nawiPreTestRepository ?? throw new System.ArgumentNullException(nameof(nawiPreTestRepository));
            _nawiIndicationService = nAWIIndicationService ?? throw new System.ArgumentNullException(nameof(nAWIIndicationService));
            _nAWIControlInstrumentSetupRepository = nAWIControlInstrumentSetupRepository ?? throw new System.ArgumentNullException(nameof(nAWIControlInstrumentSetupRepository));
        }

        /// <summary>
        /// Throws ArgumentNullException on a null request; otherwise returns stored or freshly
        /// calculated figures, converted to the NAWI unit when NAWI is selected.
        /// </summary>
        public async Task<TestLoadCalibrationResultsDto> Handle(CalculateTestLoadCalibrationResultsQuery request, CancellationToken cancellationToken)
        {
            request = request ?? throw new System.ArgumentNullException(nameof(request));

            // Read once and reused both inside CalculateResult and for the final conversion, so
            // both steps agree on which instrument path applies.
            var useNAWI = (await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false)).UseNonAWIControlInstrument;
            // Its MassUnitOfMeasure is the source unit for the NAWI conversion and the AWI unit
            // given to the NAWI reference-mass calculation.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // Maybe.Match covers three cases: a completed calibration returns its stored figures,
            // while an incomplete one and a missing one both fall through to CalculateResult.
            var result = await _testLoadCalibrationRepository.GetAsMaybeAsync(request.ArticleId , cancellationToken).Map(result => result.Match(
                cal =>
                {
                    // Stored figures are returned without recalculating or touching the
                    // uncertainty repository, but they still go through the NAWI conversion below.
                    if (cal.Completed)
                        return Task.FromResult(new TestLoadCalibrationResultsDto
                        {
                            MeasurementUncertainty = cal.MeasurementUncertainty,
                            ReferenceGrossWeight = cal.ReferenceGrossWeight,
                            ReferenceNetWeight = cal.ReferenceNetWeight
                        });
                    else
                        return CalculateResult();
                }, () => CalculateResult())).ConfigureAwait(false);

            // Applied to both stored and calculated results, so either kind is reported in the
            // NAWI setup's unit when NAWI is selected.
            if (useNAWI)
            {
                return await GetMappedResultToNAWI(result.Value, deviceSettings.MassUnitOfMeasure, cancellationToken).ConfigureAwait(false);
            }
            return result.Value;

            // Local function capturing request, cancellationToken, useNAWI and deviceSettings; it
            // runs only when no completed calibration exists.
            async Task<TestLoadCalibrationResultsDto> CalculateResult()
            {
                // Loads the weight set items selected by request.WeightIds; their tolerances make
                // up the maximum permissible error sum.
                var weights = await _weightSetItemRepository.GetWeightSetItemsAsync(request.WeightIds, cancellationToken).ConfigureAwait(false);
                // Each tolerance is converted from grams into the unit named by
                // request.AWIMassUnitOfMeasure and then summed. For example, tolerances of 0.5 g
                // and 0.3 g with a kilogram unit give 0.0005 + 0.0003 = 0.0008. An empty weight
                // list gives 0.
                var mpe = weights.Select(d => _weightConversionService.Convert(d.ToleranceInGrams, MassUnitOfMeasure.Gram, MassUnitOfMeasure.Create(request.AWIMassUnitOfMeasure).Value)).Sum();
                // Supplies NominalGrossWeight, which picks the conveyor range for the static test,
                // and NominalTareWeight, which is passed to the package calculation and becomes 0
                // when null.
                var article = await _dynamicTestLoadRepository.GetArticleReadModelAsync(request.ArticleId, cancellationToken).ConfigureAwait(false);


                // An existing uncertainty is reused, or a new one is created. The uncertainty is
                // persisted only after GetReferenceMass succeeds, because Check runs its action on
                // success only. The following Map receives the UncertaintyReferenceMass from that
                // step rather than the aggregate and turns it into package results.
                var result = await _uncertaintyRepository.GetAsMaybeAsync(cancellationToken).Map(result => result.Match(uncertainty => uncertainty, () => Uncertainty.Create()))
                .Bind(uncertainty => GetReferenceMass(uncertainty, request, mpe, CreateIndications(request), request.NominalWeight, article.NominalGrossWeight, useNAWI, deviceSettings.MassUnitOfMeasure, cancellationToken)
                    .Check(_ => _uncertaintyRepository.AddOrUpdateAsync(uncertainty, cancellationToken)))
                .Map(uncertainty => _packageCalibrationCalculationService.GetPackageCalibrationResults(uncertainty,
                    article.NominalTareWeight.GetValueOrDefault(),
                    request.NominalWeight,
                    request.StandardWeight1,
                    request.StandardWeight2,
                    request.TestLoad1,
                    request.TestLoad2)).ConfigureAwait(false);

                // Copies the three result figures into a fresh DTO, expressed in the unit used for
                // the calculation.
                return new TestLoadCalibrationResultsDto
                {
                    MeasurementUncertainty = result.Value.MeasurementUncertainty,
                    ReferenceGrossWeight = result.Value.ReferenceGrossWeight,
                    ReferenceNetWeight = result.Value.ReferenceNetWeight
                };
            }
        }

        /// <summary>
        /// Changes the given DTO in place and returns it. Each of the three figures is converted
        /// from the AWI unit into the NAWI setup's weighing unit. If the setup lookup or the
        /// creation of the AWI unit fails, Tap is skipped and the DTO comes back unchanged.
        /// </summary>
        private async Task<TestLoadCalibrationResultsDto> GetMappedResultToNAWI(TestLoadCalibrationResultsDto dto, string awiUom, CancellationToken cancellationToken)
        {
            await _nAWIControlInstrumentSetupRepository.GetAsync(cancellationToken)
                 .Bind(nawi => MassUnitOfMeasure.Create(awiUom).Tap(awiUnitOfMeasure =>
                 {
                     dto.ReferenceNetWeight = awiUnitOfMeasure.ConvertTo(nawi.WeighingConfiguration.UnitOfMeasure, dto.ReferenceNetWeight).Value;
                     dto.ReferenceGrossWeight = awiUnitOfMeasure.ConvertTo(nawi.WeighingConfiguration.UnitOfMeasure, dto.ReferenceGrossWeight).Value;
                     dto.MeasurementUncertainty = awiUnitOfMeasure.ConvertTo(nawi.WeighingConfiguration.UnitOfMeasure, dto.MeasurementUncertainty).Value;
                 })).ConfigureAwait(false);
            return dto;
        }

        /// <summary>
        /// Picks the NAWI path or the static repeatability path from useNAWI. Either way the
        /// calculation happens inside the uncertainty aggregate, and the result carries an
        /// IValidationState on failure.
        /// </summary>
        private async Task<Result<UncertaintyReferenceMass, IValidationState>> GetReferenceMass(Uncertainty uncertainty,
                                                                                                                     CalculateTestLoadCalibrationResultsQuery request,
                                                                                                                     decimal mpeSum,
                                                                                                                     IEnumerable<decimal> indications,
                                                                                                                     decimal nominalWeight,
                                                                                                                     decimal articleNominalGrossWeight,
                                                                                                                     bool useNAWI,
                                                                                                                     string awiUnitOfMeasure,
                                                                                                                     CancellationToken cancellationToken)
        {
            // Chained Binds run in order: pre-test, AWI unit, NAWI setup. A failure at any step
            // stops the chain and is returned as is. The pre-test supplies the standard deviation
            // and the number of indications behind it.
            if (useNAWI)
            {
                return await _nawiPreTestRepository.GetAsync(cancellationToken)
                .Bind(async nawiTest => await MassUnitOfMeasure.Create(awiUnitOfMeasure)
                    .Bind(async awiOum => await _nAWIControlInstrumentSetupRepository.GetAsync(cancellationToken)
                        .Bind(nawiSetup => uncertainty.CalculateNAWIReferenceMass(request.ArticleId,
                              mpeSum,
                              nawiTest.Results.StandardDeviation,
                              nawiTest.Execution.Indications.Count,
                              indications,
                              nominalWeight, awiOum,
                              nawiSetup.WeighingConfiguration.UnitOfMeasure,
                              _nawiIndicationService)))).ConfigureAwait(false);
            }

            // The static test is chosen by stage, lane, conveyor and the conveyor range that
            // covers the article's nominal gross weight.
            var test = await GetStaticRepeatabilityTest(request.Stage,
                                                  request.LaneNumber,
                                                  request.ConveyorNumber,
                                                  articleNominalGrossWeight,
                                                  cancellationToken).ConfigureAwait(false);

            // Unlike the NAWI path, this call also passes the conveyor number and the domain
            // device settings service; it rebuilds the four indications from the request.
            return uncertainty.CalculateReferenceMass(request.ArticleId,
                                                      mpeSum,
                                                      test.Results.StandardDeviation,
                                                      test.Execution.Indications.Count,
                                                      request.ConveyorNumber,
                                                      CreateIndications(request),
                                                      request.NominalWeight,
                                                      _domainDeviceSettingsService);
        }

        /// <summary>
        /// Resolves the conveyor range for the weight, builds the test id from stage, lane,
        /// conveyor and range number, and loads that test.
        /// </summary>
        private async Task<PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates.StaticRepeatabilityTest> GetStaticRepeatabilityTest(string stage,
                                                                                                                    int laneNumber,
                                                                                                                    int conveyorNumber,
                                                                                                                    decimal weight, CancellationToken cancellationToken)
        {
            // Only the returned range's Number is used, as the fourth part of the test id.
            var conveyor = await _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, weight, cancellationToken).ConfigureAwait(false);
            return (await Domain.Context.StaticRepeatability.ValueObjects.StaticRepeatabilityTestId
                    .Create(stage, laneNumber, conveyorNumber, conveyor.Number)
                    .Bind(id => _staticRepeatabilityRepository.GetAsync(id, cancellationToken)).ConfigureAwait(false)).Value;
        }

        /// <summary>
        /// Always returns four values in a fixed order: standard weight 1, standard weight 2, test
        /// load 1, test load 2. For example, 500, 500.2, 499.8 and 500.1 become [500, 500.2, 499.8,
        /// 500.1].
        /// </summary>
        private IEnumerable<decimal> CreateIndications(CalculateTestLoadCalibrationResultsQuery request)
        {
            // Guards against a null request because this method is called on its own from two
            // places.
            request = request ?? throw new System.ArgumentNullException(nameof(request));
            return new List<decimal> { request.StandardWeight1, request.StandardWeight2, request.TestLoad1, request.TestLoad2 };
        }
    }
}
