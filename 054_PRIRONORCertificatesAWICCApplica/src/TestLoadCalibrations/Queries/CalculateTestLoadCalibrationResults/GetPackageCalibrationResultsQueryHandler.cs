/*
 * Answers the test-load calibration query with reference gross and net weights and a measurement
 * uncertainty. Handle loads the chosen weight set items and sums their uncertainties after
 * converting each from grams to the requested mass unit. It then reads the article and has the
 * calculation service derive the reference values. Next it finds the static repeatability test for
 * the request's stage, lane and conveyor, in the conveyor range that fits the article's nominal
 * gross weight. That test's standard deviation and indication count go into the uncertainty
 * calculation, together with the summed uncertainty and the four request weights.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults
{
    public class GetPackageCalibrationResultsQueryHandler : IRequestHandler<CalculateTestLoadCalibrationResultsQuery, TestLoadCalibrationResultsDto>
    {
        private readonly IPackageCalibrationCalculationService _packageCalibrationCalculationService;
        private readonly IWeightSetItemRepository _weightSetItemRepository;
        /// <summary>
        /// The full name selects the domain-layer interface, while the application Common.Services
        /// namespace is also imported.
        /// </summary>
        private readonly Domain.Context.Common.Services.IWeightConversionService _weightConversionService;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadRepository;
        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Each dependency is rejected with ArgumentNullException, so a missing registration fails
        /// when the handler is built rather than partway through a query.
        /// </summary>
        public GetPackageCalibrationResultsQueryHandler(
            IPackageCalibrationCalculationService packageCalibrationCalculationService,
            IDynamicTestLoadReadModelRepository dynamicTestLoadRepository,
            IWeightSetItemRepository weightSetItemRepository,
            Domain.Context.Common.Services.IWeightConversionService weightConversionService,
            IStaticRepeatabilityRepository staticRepeatabilityRepository,
            IDeviceSettingsService deviceSettingsService
            )
        {
            _packageCalibrationCalculationService = packageCalibrationCalculationService ?? throw new ArgumentNullException(nameof(packageCalibrationCalculationService));
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _weightSetItemRepository = weightSetItemRepository ?? throw new ArgumentNullException(nameof(weightSetItemRepository));
            _weightConversionService = weightConversionService ?? throw new ArgumentNullException(nameof(weightConversionService));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<TestLoadCalibrationResultsDto> Handle(CalculateTestLoadCalibrationResultsQuery request, CancellationToken cancellationToken)
        {
            // The null check runs before any repository call, so a null request does no I/O.
            request = request ?? throw new ArgumentNullException(nameof(request));

            // Load weightset items data
            var weightSetItemsReadModels = await _weightSetItemRepository.GetWeightSetItemsAsync(request.WeightIds, cancellationToken).ConfigureAwait(false);

            // Sum MPE
            decimal mpe = weightSetItemsReadModels
                .Select(d => _weightConversionService.Convert(d.Uncertainty, MassUnitOfMeasure.Gram, MassUnitOfMeasure.Create(request.MassUnitOfMeasure).Value)).Sum();

            // Load article data
            var article = await _dynamicTestLoadRepository.GetArticleReadModelAsync(request.ArticleId, cancellationToken).ConfigureAwait(false);

            // The gross reference uses the nominal weight, both standard weights and both test
            // loads from the request, all in the request's mass unit.
            decimal referenceGrossWeight = _packageCalibrationCalculationService.GetReferenceGrossValue(request.NominalWeight, request.StandardWeight1, request.StandardWeight2, request.TestLoad1, request.TestLoad2);
            // A missing tare becomes 0 through GetValueOrDefault, so the net value is then
            // computed from the gross value with a zero tare.
            decimal referenceNetWeight = _packageCalibrationCalculationService.GetReferenceNetValue(referenceGrossWeight, article.NominalTareWeight.GetValueOrDefault());

            // The range is chosen from the article's nominal gross weight, not from the request's
            // nominal weight, so two requests for the same article hit the same test.
            StaticRepeatabilityTest srepTest = await GetStaticRepeatabilityTest(request.Stage, request.LaneNumber, request.ConveyorNumber, article.NominalGrossWeight, cancellationToken).ConfigureAwait(false);

            //Calculate MU
            decimal uncertainty = _packageCalibrationCalculationService.GetMeasurementUncertainty(mpe, srepTest.Results.StandardDeviation, srepTest.Execution.Indications.Count,
                                                                    CreateIndications(request), request.ConveyorNumber, request.NominalWeight);

            // Only these three values are returned; the summed uncertainty and the repeatability
            // test stay internal.
            return new TestLoadCalibrationResultsDto()
            {
                MeasurementUncertainty = uncertainty,
                ReferenceGrossWeight = referenceGrossWeight,
                ReferenceNetWeight = referenceNetWeight
            };
        }

        private async Task<StaticRepeatabilityTest> GetStaticRepeatabilityTest(string stage, int laneNumber, int conveyorNumber, decimal weight, CancellationToken cancellationToken)
        {
            var range = await _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, weight, cancellationToken, false).ConfigureAwait(false);
            // Create returns a Result, and Bind only calls GetAsync when the id was built
            // successfully; otherwise the creation failure passes straight through.
            var result = await StaticRepeatabilityTestId.Create(stage, laneNumber, conveyorNumber, range.Number).Bind(
                ((id) => _staticRepeatabilityRepository.GetAsync(id, cancellationToken))).ConfigureAwait(false);

            // Value on a failed CSharpFunctionalExtensions Result throws, so an invalid id or a
            // failed lookup surfaces as an exception from Handle instead of an empty DTO.
            return result.Value;
        }

        private IEnumerable<decimal> CreateIndications(CalculateTestLoadCalibrationResultsQuery request)
        {
            request = request ?? throw new ArgumentNullException(nameof(request));

            // The order is the two standard weights, then the two test loads, and there are always
            // four entries; these are the same request values used for the gross reference, minus
            // the nominal weight.
            var indications = new List<decimal>()
            {
                request.StandardWeight1,
                request.StandardWeight2,
                request.TestLoad1,
                request.TestLoad2
            };

            return indications;
        }
    }
}
