/*
 * Records a batch of LMDC weighing indications on an article's test load calibration and returns
 * one confirmation result per indication. It first gathers the inputs: it maps the request
 * indications to candidates, loads the article's reference weights, reads the device mass unit and
 * sums the weight tolerances into an MPE. It then loads the calibration, finds the matching static
 * repeatability test through the conveyor range for the article's gross weight, and loads or
 * creates the uncertainty. The calibration applies the indications, the uncertainty is saved on
 * success, and the calibration is flagged and saved whatever the outcome of those later steps.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetLMDCData
{
    /// <summary>
    /// MediatR handler whose result is either the confirmation DTOs or an IValidationState
    /// describing why the indications were not applied.
    /// </summary>
    public class SetPackageCalibrationLMDCCommandHandler : IRequestHandler<SetPackageCalibrationLMDCCommand, Result<IReadOnlyCollection<TestLoadCalibrationIndicationConfirmResultDto>, IValidationState>>
    {
        private readonly ITestLoadCalibrationRepository _calibrationRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IPackageCalibrationCalculationService _packageCalibrationCalculationService;
        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private readonly IWeightSetItemRepository _weightSetItemRepository;
        /// <summary>
        /// Supplies the article reference weight read model (weight ids and nominal tare weight).
        /// </summary>
        private readonly IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly IWeightConversionService _weightConversionService;
        /// <summary>
        /// Application-level settings service: provides the mass unit of measure and the conveyor
        /// range lookup.
        /// </summary>
        private readonly PRIRONOR.Certificates.AWICC.Application.Context.Common.Services.IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Domain-level settings service, used only by being handed to the calibration's
        /// SetLMDCIndications.
        /// </summary>
        private readonly PRIRONOR.Certificates.AWICC.Domain.Services.Devices.IDeviceSettingsService _domainDeviceSettingsService;
        /// <summary>
        /// Supplies the article read model whose nominal gross weight selects the conveyor range.
        /// </summary>
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModel;
        private readonly IUncertaintyRepository _uncertaintyRepository;

        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException.
        /// </summary>
        public SetPackageCalibrationLMDCCommandHandler(
           IStaticRepeatabilityRepository staticRepeatabilityRepository,
           ITypeMapper typeMapper,
           IPackageCalibrationCalculationService packageCalibrationCalculationService,
           IWeightSetItemRepository weightSetItemReadModelRepository,
           IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository,
           IWeightConversionService weightConversionService,
           PRIRONOR.Certificates.AWICC.Application.Context.Common.Services.IDeviceSettingsService deviceSettingsService,
           PRIRONOR.Certificates.AWICC.Domain.Services.Devices.IDeviceSettingsService domainDeviceSettingsService,
           ITestLoadCalibrationRepository testLoadCalibrationRepository,
           IDynamicTestLoadReadModelRepository dynamicTestLoadReadModel,
           IUncertaintyRepository uncertaintyRepository)
        {
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new System.ArgumentNullException(nameof(staticRepeatabilityRepository));
            _typeMapper = typeMapper ?? throw new System.ArgumentNullException(nameof(typeMapper));
            _packageCalibrationCalculationService = packageCalibrationCalculationService ?? throw new System.ArgumentNullException(nameof(packageCalibrationCalculationService));
            _weightSetItemRepository = weightSetItemReadModelRepository ?? throw new System.ArgumentNullException(nameof(weightSetItemReadModelRepository));
            _testLoadRepository = dynamicTestLoadReadModelRepository ?? throw new System.ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
            _weightConversionService = weightConversionService ?? throw new System.ArgumentNullException(nameof(weightConversionService));
            _domainDeviceSettingsService = domainDeviceSettingsService ?? throw new System.ArgumentNullException(nameof(domainDeviceSettingsService));
            _deviceSettingsService = deviceSettingsService ?? throw new System.ArgumentNullException(nameof(deviceSettingsService));
            _calibrationRepository = testLoadCalibrationRepository ?? throw new System.ArgumentNullException(nameof(testLoadCalibrationRepository));
            _dynamicTestLoadReadModel = dynamicTestLoadReadModel ?? throw new System.ArgumentNullException(nameof(dynamicTestLoadReadModel));
            _uncertaintyRepository = uncertaintyRepository ?? throw new System.ArgumentNullException(nameof(uncertaintyRepository));
        }

        /// <summary>
        /// The data-gathering awaits run before the calibration is looked up, so they happen even
        /// when no calibration exists for the article.
        /// </summary>
        public async Task<Result<IReadOnlyCollection<TestLoadCalibrationIndicationConfirmResultDto>, IValidationState>> Handle(SetPackageCalibrationLMDCCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new System.ArgumentNullException(nameof(request));

            // The mapped sequence is materialized only later by ToArray when passed to
            // SetLMDCIndications.
            var indicationsCandidate = _typeMapper.Map<IEnumerable<PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC.WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);
            var articleData = await _testLoadRepository.GetArticleReferenceWeightReadModelAsync(request.State.ArticleId, cancellationToken).ConfigureAwait(false);
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var unitOfMeasure = deviceSettings.MassUnitOfMeasure;
            // Loads the weight set items for the article's reference weight ids.
            var articleWeightSet = await _weightSetItemRepository.GetWeightSetItemsAsync(articleData.WeightIds.ToList().AsReadOnly(), cancellationToken).ConfigureAwait(false);
            // MPE is the sum of each weight's tolerance converted from grams to the device unit;
            // e.g. tolerances of 0.5 g and 0.3 g with a gram device unit give 0.8, and an empty
            // weight set gives 0.
            var mpe = articleWeightSet.Select(d => _weightConversionService.Convert(d.ToleranceInGrams, MassUnitOfMeasure.Gram, MassUnitOfMeasure.Create(unitOfMeasure).Value)).Sum();
            // Loaded by the same article id; only NominalGrossWeight is used.
            var article = await _dynamicTestLoadReadModel.GetArticleReadModelAsync(request.State.ArticleId, cancellationToken).ConfigureAwait(false);

            // A missing calibration becomes a failure built from
            // ValidationStateBuilder.Zero().Error, and every later step is skipped, including the
            // flag-and-save in Finally.
            return await _calibrationRepository.GetAsync(request.State.ArticleId, cancellationToken)
                        .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                        .Bind(async test =>
                        {
                            // The repeatability test provides the unrounded standard deviation and
                            // its indication count to the calculation. On success, the pairs
                            // returned by SetLMDCIndications, each a candidate with its validation
                            // messages, are turned into DTOs by matching the candidate id to an
                            // indication on the calibration; First throws if no indication has
                            // that id.
                            return await GetStaticRepeatabilityTest(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber, article.NominalGrossWeight, cancellationToken)
                                .Bind(async srep =>
                                {
                                    // A stored uncertainty is reused, otherwise a fresh one is
                                    // created; it is written back only through Check, so it is
                                    // saved only when SetLMDCIndications succeeds. A null nominal
                                    // tare weight is passed as 0.
                                    return await _uncertaintyRepository.GetAsMaybeAsync(cancellationToken)
                                    .Map(result => result.Match(uncertainty => uncertainty, () => Uncertainty.Create()))
                                    .Bind(uncertainty => test.SetLMDCIndications(uncertainty,
                                                                                  indicationsCandidate.ToArray(),
                                                                                  mpe,
                                                                                  srep.Results.UnroundedStandardDeviation,
                                                                                  srep.Execution.Indications.Count,
                                                                                  request.State.ConveyorNumber,
                                                                                  articleData.NominalTareWeight ?? default,
                                                                                  _packageCalibrationCalculationService,
                                                                                  _domainDeviceSettingsService)
                                                           .Check(_ => _uncertaintyRepository.AddOrUpdateAsync(uncertainty, cancellationToken, true)));
                                })
                                .Map(x => (IReadOnlyCollection<TestLoadCalibrationIndicationConfirmResultDto>)x.Select(kv => CreateConfirmResult(kv.Key, test.Indications.First(i => i.Id.Id == kv.Key.Id), kv.Value)).ToArray())
                                .Finally(async result =>
                                {
                                    // Runs for both success and failure of the repeatability and
                                    // indication steps: the calibration is flagged with
                                    // SendTestToAWI(false) and saved, and the original result is
                                    // returned unchanged.
                                    test.SendTestToAWI(false);
                                    await _calibrationRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false);
                                    return result;
                                });
                        });
        }

        /// <summary>
        /// Resolves the conveyor range that covers the weight on the given conveyor, then builds
        /// the test id from stage, lane, conveyor and range number; if the id cannot be created,
        /// the failure is returned without querying the repository.
        /// </summary>
        private async Task<Result<StaticRepeatabilityTest, IValidationState>> GetStaticRepeatabilityTest(string stage, int laneNumber, int conveyorNumber, decimal weight, CancellationToken cancellationToken)
        {
            var conveyorRange = await _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, weight, cancellationToken).ConfigureAwait(false);
            return await StaticRepeatabilityTestId.Create(stage, laneNumber, conveyorNumber, conveyorRange.Number)
                            .Bind(id => _staticRepeatabilityRepository.GetAsync(id, cancellationToken))
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a confirmation from the stored indication's id, position, confirmed flag and
        /// timestamp, the candidate's submitted value and the messages for that candidate, with
        /// both boolean flags fixed to false.
        /// </summary>
        private static TestLoadCalibrationIndicationConfirmResultDto CreateConfirmResult(IndicationCandidate candidate, AwiccIndication indication, ValidationErrorCollection messages)
        {
            return new TestLoadCalibrationIndicationConfirmResultDto(indication.Id.Id, candidate.Value, indication.Position, indication.Confirmed, indication.Timestamp, false, false, messages);
        }
    }
}
