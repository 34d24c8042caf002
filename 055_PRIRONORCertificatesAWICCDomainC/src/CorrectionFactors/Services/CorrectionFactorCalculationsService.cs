/*
 * Recommends correction factors for one lane and conveyor and clamps each result to the range 0.8
 * to 1.2. The global factor comes from every as-found repeatability test on that lane and
 * conveyor. The matrix factor for an indication weight is computed from that weight's own test
 * when one exists, and otherwise interpolated between the nearest tested weights above and below.
 * The package factor is read straight from a stored test result. All read models come from the
 * injected repositories and device settings, and every lookup goes through the as-found stage.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services
{
    public class CorrectionFactorCalculationsService : ICorrectionFactorCalculationsService
    {
        /// <summary>
        /// Gives the current certificate stage name and the device flags used to decide whether a
        /// global recommendation is made at all.
        /// </summary>
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly IDynamicRepeatabilityTestReadModelRepository _dynamicRepeatabilityTestRepository;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;
        private readonly ICorrectionFactorReadModelRepository _correctionFactorRepository;
        private readonly ITestLoadCalibrationReadModelRepository _testLoadCalibrationReadModelRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Every dependency is required; a null argument throws at once, so no method below checks
        /// its repositories again.
        /// </summary>
        public CorrectionFactorCalculationsService(
            ICertificateReadModelRepository certificateReadModelRepository,
            IDynamicRepeatabilityTestReadModelRepository dynamicRepeatabilityTestRepository,
            IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository,
            ICorrectionFactorReadModelRepository correctionFactorRepository,
            ITestLoadCalibrationReadModelRepository testLoadCalibrationReadModelRepository,
            IDeviceSettingsService deviceSettingsService)
        {   
            _certificateRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _testLoadCalibrationReadModelRepository = testLoadCalibrationReadModelRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationReadModelRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<decimal?> GetRecommendedGlobalCorrectionFactor(int laneNumber, int conveyorNumber, CancellationToken cancellationToken)
        {
            // Both lookups are unwrapped with Value and no success check here.
            var certificate = (await _certificateRepository.GetCertificateReadModel(cancellationToken).ConfigureAwait(false)).Value;
            var stage = (await _certificateRepository.GetCurrentStage(cancellationToken).ConfigureAwait(false)).Value;

            decimal? recommendedCorrectionFactor = null;

            // No recommendation is made during the as-found stage. Any stage other than as-found
            // or as-left also ends with a null factor, which the clamp passes through.
            if (stage == CertificateStage.AsFound.Name)
                return null;

            if (stage == CertificateStage.AsLeft.Name)
            {
                // Without an as-found run there are no as-found tests or as-found factor to base a
                // recommendation on.
                if (certificate.Device.SkipAsFound)
                    return null;

                // Collected before the factor lookup so the Tap callback below can use it
                // synchronously.
                var entryData = await GetCorrectionFactorEntryData(laneNumber, conveyorNumber, cancellationToken).ConfigureAwait(false);

                // If the identity cannot be created or the stored factor lookup fails, the Tap
                // never runs and the result stays null.
                await CorrectionFactorIdentity.Create(laneNumber, conveyorNumber).Bind((identity) =>
                    _correctionFactorRepository.GetAsync(identity, cancellationToken)
                    .Tap(cf =>
                    {
                        // A missing stored factor or as-found value is passed as null, which the
                        // calculation treats as a multiplier of 1.
                        recommendedCorrectionFactor = CalculateRecommendedGlobalCorrectionFactor(entryData, cf?.GlobalCorrectionFactorAsFound?.OriginalValue);
                    })).ConfigureAwait(false);
            }

            return ConvertToAvailableCorrectionFactorValue(recommendedCorrectionFactor);
        }
        public async Task<decimal?> GetMatrixRecommendedCorrectionFactor(int laneNumber, int conveyorNumber, decimal indicationWeight, CancellationToken cancellationToken)
        {
            // Starts at null. If the identity, the correction factor or the stage
            // lookup fails, the Tap never runs, and the clamp keeps the null.
            decimal? recommendedCorrectionFactor = null;
            // This stage result is not read; the stage passed on to interpolation comes from the
            // second lookup inside the chain.
            var stage = await _certificateRepository.GetCurrentStage(cancellationToken).ConfigureAwait(false);

            await CorrectionFactorIdentity.Create(laneNumber, conveyorNumber).Bind(
                async (id) => await _correctionFactorRepository.GetAsync(id, cancellationToken)
                .Bind(async cf => await _certificateRepository.GetCurrentStage(cancellationToken).Tap(async (a) =>
                {
                    // Matches the indication weight exactly against the articles' nominal net
                    // weights.
                    var matchedArticle = await GetMatchedArticle(indicationWeight, cancellationToken).ConfigureAwait(false);

                    // With no article at this weight there is no test to compute from, so the
                    // factor is interpolated from neighbouring tested weights.
                    if (matchedArticle == null)
                    {
                        // Passing null as the article id makes the interpolation use the
                        // neighbours' own rounded weights as x values.
                        var calculated = await InterpolateMatrixRecommendedCorrectionFactor(cf, indicationWeight, null, a, cancellationToken).ConfigureAwait(false);
                        recommendedCorrectionFactor = calculated;
                        return;
                    }

                    // An article that has an as-found repeatability test is computed directly from
                    // that test. Without one, the factor is interpolated from neighbouring
                    // indication weights.
                    var test = await GetRepeatabilityTest(laneNumber, conveyorNumber, matchedArticle.TestLoadId, cancellationToken).ConfigureAwait(false);

                    if (test == null)
                    {
                        var calculated = await InterpolateMatrixRecommendedCorrectionFactor(cf, indicationWeight, null, a, cancellationToken).ConfigureAwait(false);
                        recommendedCorrectionFactor = calculated;
                    }
                    else
                    {
                        // The test is the as-found test of the matched article on this lane and
                        // conveyor.
                        var calculated = await GetDynamicTestedMatrixRecommendedCorrectionFactor(test.Execution.Indications, matchedArticle.TestLoadId, cancellationToken).ConfigureAwait(false);
                        recommendedCorrectionFactor = calculated;
                    }
                }))).ConfigureAwait(false);

            return ConvertToAvailableCorrectionFactorValue(recommendedCorrectionFactor);
        }

        /// <summary>
        /// Divides the article's calibrated reference net weight by the mean of its indications.
        /// For example, a reference of 500 with indications 490 and 510 gives a mean of 500 and a
        /// factor of 1.0. Returns null when no calibration result exists for the article. The
        /// indications must not be empty, because an empty set makes the mean divide by zero and
        /// throw.
        /// </summary>
        public async Task<decimal?> GetDynamicTestedMatrixRecommendedCorrectionFactor(IEnumerable<DynamicRepeatabilityTestIndicationReadModel> indications, string articleId, CancellationToken cancellationToken)
        {
            var results = await _testLoadCalibrationReadModelRepository.GetResultsAsync(articleId, cancellationToken).ConfigureAwait(false);

            if (results.HasValue)
                return results.Value.ReferenceNetWeight / (indications.Select(d => d.Value).Sum() / indications.Count());

            return null;
        }

        /// <summary>
        /// Fits a straight line through two points, each a tested neighbour's weight and its stored
        /// factor for the given stage, then evaluates that line at the indication weight. For
        /// example, a weight of 100 with factor 0.98 and a weight of 200 with factor 1.02 give a
        /// slope of 0.0004 and an intercept of 0.94, so a weight of 150 yields 1.00.
        /// </summary>
        private async Task<decimal?> InterpolateMatrixRecommendedCorrectionFactor(CorrectionFactor correctionFactor, decimal indicationWeight, string matchedArticleId,string stage, CancellationToken cancellationToken)
        {
            // A neighbour only counts if its weight matches an article that has an as-found
            // repeatability test, so untested indications are skipped.
            var closestLesserIndication = await GetClosestLesserTestedIndication(indicationWeight, correctionFactor.CorrectionFactorIndications, stage, 
                correctionFactor.Id.LaneNumber, correctionFactor.Id.ConveyorNumber, cancellationToken).ConfigureAwait(false);

            var closestGreaterIndication = await GetClosestGreaterTestedIndication(indicationWeight, correctionFactor.CorrectionFactorIndications, stage, 
                correctionFactor.Id.LaneNumber, correctionFactor.Id.ConveyorNumber, cancellationToken).ConfigureAwait(false);

            // Interpolation needs a neighbour on both sides, so an indication weight outside the
            // tested span gives no recommendation.
            if (closestGreaterIndication == null || closestLesserIndication == null)
                return null;

            // cf1 and tl1 belong to the greater neighbour, and cf2 and tl2 to the lesser one. The
            // slope is only right while these pairs are kept together.
            var cf1 = GetClosestGreaterCorrectionFactor(closestGreaterIndication, stage, correctionFactor.CorrectionFactorIndications);
            var cf2 = GetClosestLesserCorrectionFactor(closestLesserIndication, stage, correctionFactor.CorrectionFactorIndications);

            // Both callers shown pass a null article id, so these values are the neighbours'
            // rounded weights.
            var tl1 = await GetClosestGreaterTestLoadValue(closestGreaterIndication, matchedArticleId, cancellationToken).ConfigureAwait(false);
            var tl2 = await GetClosestLesserTestLoadValue(closestLesserIndication, matchedArticleId, cancellationToken).ConfigureAwait(false);

            var cfSlope = (cf1 - cf2) / (tl1 - tl2);
            // The intercept is found so that the line passes through the greater neighbour's
            // point.
            var bValue = cf1 - cfSlope * tl1;
            return (cfSlope * indicationWeight + bValue);
        }

        /// <summary>
        /// Gives the x value for the lower interpolation point. Without an indication it falls back
        /// to the finest range's d value from device settings. Without an article id it uses the
        /// indication's rounded weight. Otherwise it uses the article's calibrated reference
        /// weight, and the nominal net weight when no calibration result exists.
        /// </summary>
        private async Task<decimal> GetClosestLesserTestLoadValue(CorrectionFactorIndication closestLesserIndication, string articleId, CancellationToken cancellationToken)
        {
            if (closestLesserIndication == null)
                return (await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false)).FinestRange.DValue;

            if (articleId == null)
                return closestLesserIndication.Weight.GetValueOrDefault().RoundedValue;

            var calibration = await _testLoadCalibrationReadModelRepository.GetResultsAsync(articleId, cancellationToken).ConfigureAwait(false);
            if (calibration.HasValue)
                return calibration.Value.ReferenceNetWeight;

            return (await _dynamicTestLoadReadModelRepository.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false)).NominalNetWeight;
        }

        /// <summary>
        /// Mirrors the lesser version, except that the fallback without an indication is the
        /// device's maximum capacity.
        /// </summary>
        private async Task<decimal> GetClosestGreaterTestLoadValue(CorrectionFactorIndication closestGreaterIndication, string articleId, CancellationToken cancellationToken)
        {
            if (closestGreaterIndication == null)
                return (await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false)).MaxCapacity;

            if (articleId == null)
                return closestGreaterIndication.Weight.GetValueOrDefault().RoundedValue;

            var calibration = await _testLoadCalibrationReadModelRepository.GetResultsAsync(articleId, cancellationToken).ConfigureAwait(false);
            if (calibration.HasValue)
                return calibration.Value.ReferenceNetWeight;

            return (await _dynamicTestLoadReadModelRepository.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false)).NominalNetWeight;
        }

        private static decimal GetClosestLesserCorrectionFactor(CorrectionFactorIndication closestLesserIndication, string stage, IEnumerable<CorrectionFactorIndication> indications)
        {
            // Reads the as-found factor in the as-found stage and the as-left factor in every
            // other stage; a missing value becomes the default.
            return stage == CertificateStage.AsFound.Name ? closestLesserIndication.AsFound.GetValueOrDefault().RoundedValue : closestLesserIndication.AsLeft.GetValueOrDefault().RoundedValue;
        }

        private static decimal GetClosestGreaterCorrectionFactor(CorrectionFactorIndication closestGreaterIndication, string stage, IEnumerable<CorrectionFactorIndication> indications)
        {
            return stage == CertificateStage.AsFound.Name ? closestGreaterIndication.AsFound.GetValueOrDefault().RoundedValue : closestGreaterIndication.AsLeft.GetValueOrDefault().RoundedValue;
        }

        /// <summary>
        /// Walks the indications with a weight strictly above the target, nearest first, and
        /// returns the first one whose weight matches an article with an as-found test. Each
        /// candidate costs a definition lookup plus a test lookup. Returns null when none
        /// qualifies.
        /// </summary>
        private async Task<CorrectionFactorIndication> GetClosestGreaterTestedIndication(decimal indicationWeight, IEnumerable<CorrectionFactorIndication> indications,
            string stage, int laneNumber, int conveyorNumber, CancellationToken cancellationToken)
        {
            var cfList = indications.Where(ind => ind.Weight > indicationWeight).OrderBy(ind => ind.Weight);

            foreach (var cf in cfList)
            {
                var matchedArticle = await GetMatchedArticle((decimal)cf.Weight.GetValueOrDefault(), cancellationToken).ConfigureAwait(false);
                if (matchedArticle != null)
                {
                    var test = await GetRepeatabilityTest(laneNumber, conveyorNumber, matchedArticle.TestLoadId, cancellationToken).ConfigureAwait(false);
                    if (test != null)
                        return cf;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror image of the greater search: weights strictly below the target, highest first.
        /// </summary>
        private async Task<CorrectionFactorIndication> GetClosestLesserTestedIndication(decimal indicationWeight, IEnumerable<CorrectionFactorIndication> indications, 
            string stage, int laneNumber, int conveyorNumber, CancellationToken cancellationToken)
        {
            var cfList = indications.Where(ind => ind.Weight < indicationWeight).OrderByDescending(ind => ind.Weight);

            foreach (var cf in cfList)
            {
                var matchedArticle = await GetMatchedArticle((decimal)cf.Weight.GetValueOrDefault(), cancellationToken).ConfigureAwait(false);
                if (matchedArticle != null)
                {
                    var test = await GetRepeatabilityTest(laneNumber, conveyorNumber, matchedArticle.TestLoadId, cancellationToken).ConfigureAwait(false);
                    if (test != null)
                        return cf;
                }
            }

            return null;
        }

        /// <summary>
        /// Reloads the test-load definition on each call and returns the first article whose
        /// nominal net weight equals the given weight exactly, or null.
        /// </summary>
        private async Task<ArticleReadModel> GetMatchedArticle(decimal weight, CancellationToken cancellationToken)
        {
            return (await _dynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false)).Articles
                .FirstOrDefault(d => d.NominalNetWeight == weight);
        }

        /// <summary>
        /// Looks up the as-found test whatever the current stage is. Returns null when the test id
        /// cannot be created or the repository lookup fails.
        /// </summary>
        private async Task<DynamicRepeatabilityReadModel> GetRepeatabilityTest(int laneNumber, int conveyorNumber,
            string articleId, CancellationToken cancellationToken)
        {
            DynamicRepeatabilityReadModel test = null;
            await CertificateTestId.Create(CertificateStage.AsFound, articleId, laneNumber, conveyorNumber).Bind((id) =>
                _dynamicRepeatabilityTestRepository.GetReadModel(id.LaneNumber, id.ConveyorNumber, id.ArticleId, id.Stage.Name, cancellationToken).Tap(drep =>
                {
                    test = drep;
                })).ConfigureAwait(false);
            return test;
        }

        /// <summary>
        /// Builds one entry for each article that has an as-found repeatability test on this lane
        /// and conveyor. Articles without such a test, or whose test id cannot be created, add
        /// nothing, so the list can be empty.
        /// </summary>
        private async Task<IEnumerable<CorrectionFactorEntryData>> GetCorrectionFactorEntryData(int laneNumber, int conveyorNumber, CancellationToken cancellationToken)
        {
            var testLoadDefinition = await _dynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false);
            // All tests are loaded once and then filtered in memory for each article, rather than
            // queried one by one.
            var tests = (await _dynamicRepeatabilityTestRepository.GetAllReadModels(cancellationToken).ConfigureAwait(false)).Value;

            var correctionFactorData = new List<CorrectionFactorEntryData>();

            foreach (var article in testLoadDefinition.Articles)
            {
                CertificateTestId.Create(CertificateStage.AsFound, article.TestLoadId, laneNumber, conveyorNumber)
                    .Tap((testid) =>
                    {
                        // Matches on every part of the test id, including the as-found stage name.
                        var repeatabilityTest = tests.FirstOrDefault(d => d.TestId.LaneNumber == testid.LaneNumber &&
                        d.TestId.ConveyorNumber == testid.ConveyorNumber && d.TestId.Stage == testid.Stage.Name && d.TestId.ArticleId == testid.ArticleId);
                        if (repeatabilityTest != null)
                            correctionFactorData.Add(new CorrectionFactorEntryData()
                            {
                                Indications = repeatabilityTest.Execution.Indications.Select(d => d.Value),
                                ReferenceWeight = repeatabilityTest.Setup.IndicationReferenceValue
                            });
                    });
            }

            return correctionFactorData;
        }

        /// <summary>
        /// For each test it takes reference divided by the lowest indication (the largest ratio)
        /// and reference divided by the highest indication (the smallest ratio). It then averages
        /// the largest of the first ratios with the smallest of the second, and scales that by the
        /// as-found global factor. For example, a reference of 100 with indications 98 to 102 gives
        /// 1.0204 and 0.9804, so their mean is about 1.0004; with an as-found factor of 1.1 the
        /// result is about 1.1004.
        /// </summary>
        private static decimal? CalculateRecommendedGlobalCorrectionFactor(IEnumerable<CorrectionFactorEntryData> entryData, decimal? globalCorrectionFactorAsFound)
        {
            // No tests means no basis for a recommendation.
            if (entryData == null || !entryData.Any())
                return null;

            var factorTupleList = new List<(decimal, decimal)>();
            foreach (var d in entryData)
            {
                // Any test with no indications would make these aggregates throw, so every entry
                // must carry at least one indication.
                var averageIndication = d.Indications.Sum() / d.Indications.Count();
                var minIndication = d.Indications.Min();
                var maxIndication = d.Indications.Max();
                factorTupleList.Add((d.ReferenceWeight / minIndication, d.ReferenceWeight / maxIndication));
            }
            // Item1 and Item2 are combined across all tests, so the widest spread over every
            // article sets the midpoint.
            var maxFactor = factorTupleList.Select(d => d.Item1).Max();
            var minFactor = factorTupleList.Select(d => d.Item2).Min();

            // A missing as-found factor is treated as 1, so the midpoint is returned unscaled.
            return ((maxFactor + minFactor) * (!globalCorrectionFactorAsFound.HasValue ? 1 : globalCorrectionFactorAsFound.Value)) / 2;
        }

        /// <summary>
        /// Returns the recommended factor already stored on the article's as-found test for this
        /// lane and conveyor, clamped. It is null when the lookup fails, or when the test or its
        /// results are missing.
        /// </summary>
        public async Task<decimal?> GetPackageRecommendedCorrectionFactor(int laneNumber, int conveyorNumber, string articleId, CancellationToken cancellationToken)
        {
            decimal? factor = default(decimal?);
            await _dynamicRepeatabilityTestRepository.GetReadModel(laneNumber, conveyorNumber, articleId, CertificateStage.AsFound.Name, cancellationToken).Tap((test) =>
            {
                factor = test?.Results?.RecommendedCorrectionFactor;
            }).ConfigureAwait(false);

            return ConvertToAvailableCorrectionFactorValue(factor);
        }

        /// <summary>
        /// Clamps a recommendation into 0.8 to 1.2 and keeps null as null. For example, 1.25
        /// becomes 1.2, 0.75 becomes 0.8, and 1.05 is unchanged.
        /// </summary>
        private static decimal? ConvertToAvailableCorrectionFactorValue(decimal? value)
        {
            if (!value.HasValue)
                return null;

            if (value > 1.2M)
                return 1.2M;

            if (value < 0.8M)
                return 0.8M;

            return value;
        }

        /// <summary>
        /// Holds one as-found test's indication values together with the reference weight they are
        /// compared against.
        /// </summary>
        private class CorrectionFactorEntryData
        {
            public IEnumerable<decimal> Indications { get; set; }

            /// <summary>
            /// Taken from the test setup's indication reference value; it is divided by the
            /// indications to produce the factors.
            /// </summary>
            public decimal ReferenceWeight { get; set; }
        }
    }
}
