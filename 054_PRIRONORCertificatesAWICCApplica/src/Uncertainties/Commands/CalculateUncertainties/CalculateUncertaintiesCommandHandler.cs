/*
 * Recomputes and stores a certificate's uncertainty figures. Handle loads the certificate and the
 * stored Uncertainty aggregate, or a new one when none is stored, and passes both to
 * CalculateUncertainties. That method loads every test collection once, works out the stages in
 * progress and the test-load definition, then runs three calculations in a fixed order: mean
 * error, in use, at calibration. The same Uncertainty instance is saved through AddOrUpdateAsync
 * after each step, so an earlier step's results are already written when a later step runs. Local
 * functions share the loaded collections through their closure, and the static IsCalculated
 * decides which articles still need work.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.MeanError.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using CertificateDevice = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities.CertificateDevice;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties
{
    /// <summary>
    ///     Represents the handler for query <seealso cref="CalculateUncertaintiesCommand" />
    /// </summary>
    public sealed partial class CalculateUncertaintiesCommandHandler : IRequestHandler<CalculateUncertaintiesCommand,
        Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Supplies the certificate; its Device is passed to every calculation, and its
        /// NumberOfLanes sets how many lanes CheckUncertainty expects values for.
        /// </summary>
        private readonly ICertificateRepository _certificate;
        /// <summary>
        /// Used with _progress by EvaluateInProgressStages to produce the stages that all three
        /// calculations run over.
        /// </summary>
        private readonly ICertificateReadModelRepository _certificateReadModels;
        private readonly IProgressRepositoryReadModel _progress;
        /// <summary>
        /// Supplies the test-load definition whose Articles are the candidates for the mean-error
        /// and in-use calculations.
        /// </summary>
        private readonly IDynamicTestLoadRepository _testLoads;
        private readonly ITestLoadCalibrationRepository _calibration;
        private readonly IDynamicReproducibilityTestRepository _reproducibility;
        private readonly IDynamicRepeatabilityTestRepository _repeatability;
        private readonly IDynamicEccentricityTestRepository _eccentricity;
        private readonly ISEOITestRepository _staticErrorOfIndication;
        private readonly IStaticEccentricityRepository _staticEccentricity;
        private readonly IStaticRepeatabilityRepository _staticRepeatability;
        /// <summary>
        /// Both the source of the stored Uncertainty and the place it is written back to, once
        /// after each of the three calculation steps.
        /// </summary>
        private readonly IUncertaintyRepository _uncertainty;
        /// <summary>
        /// This and _settings are handed unchanged to the mean-error calculation and are not used
        /// by the other two steps.
        /// </summary>
        private readonly IAwiccHighResolutionService _highResolution;
        private readonly IAwiccProjectSettings _settings;
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        /// <summary>
        /// Its adjustments are reduced to one flag per stage, telling whether a value is set,
        /// before the at-calibration step uses them.
        /// </summary>
        private readonly ISensitivityAdjustingRepository _sensitivityAdjustingRepository;
        /// <summary>
        /// This and the factory below are only passed through to CalculateAtCalibration; the
        /// handler does not call them itself.
        /// </summary>
        private readonly IWeightConversionService _weightConversion;
        private readonly IUncertaintyAtCalibrationFactory _uncertaintyAtCalibrationFactory;

        /// <summary>
        ///     Initializes an instance of the type <see cref="CalculateUncertaintiesCommandHandler" />
        /// </summary>
        /// <param name="certificate">Required <see cref="ICertificateRepository" /></param>
        /// <param name="certificateReadModels">Required <see cref="ICertificateReadModelRepository" /></param>
        /// <param name="progress">Required <see cref="IProgressRepositoryReadModel" /></param>
        /// <param name="testLoads">Required <see cref="IDynamicTestLoadRepository" /></param>
        /// <param name="calibration">Required <see cref="ITestLoadCalibrationRepository" /></param>
        /// <param name="reproducibility">Required <see cref="IDynamicReproducibilityTestRepository" /></param>
        /// <param name="repeatability">Required <see cref="IDynamicRepeatabilityTestRepository" /></param>
        /// <param name="eccentricity">Required <see cref="IDynamicEccentricityTestRepository" /></param>
        /// <param name="staticErrorOfIndication">Required <see cref="ISEOITestRepository" /></param>
        /// <param name="staticEccentricity">Required <see cref="IStaticEccentricityRepository" /></param>
        /// <param name="staticRepeatability">Required <see cref="IStaticRepeatabilityRepository" /></param>
        /// <param name="uncertainty">Required <see cref="IUncertaintyRepository" /></param>
        /// <param name="weightConversion">Required <see cref="IWeightConversionService" /></param>
        public CalculateUncertaintiesCommandHandler(
            ICertificateRepository certificate,
            ICertificateReadModelRepository certificateReadModels,
            IProgressRepositoryReadModel progress,
            IDynamicTestLoadRepository testLoads,
            ITestLoadCalibrationRepository calibration,
            IDynamicReproducibilityTestRepository reproducibility,
            IDynamicRepeatabilityTestRepository repeatability,
            IDynamicEccentricityTestRepository eccentricity,
            ISEOITestRepository staticErrorOfIndication,
            IStaticEccentricityRepository staticEccentricity,
            IStaticRepeatabilityRepository staticRepeatability,
            IUncertaintyRepository uncertainty,
            IAwiccHighResolutionService highResolution,
            IAwiccProjectSettings settings,
            ITestEquipmentRepository testEquipmentRepository,
            ISensitivityAdjustingRepository sensitivityAdjustingRepository,
            IWeightConversionService weightConversion,
            IUncertaintyAtCalibrationFactory uncertaintyAtCalibrationFactory
        )
        {
            // Every dependency is checked here, so the rest of the handler uses the fields without
            // null checks, and a missing dependency fails at construction rather than partway
            // through a calculation.
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _certificateReadModels = certificateReadModels ?? throw new ArgumentNullException(nameof(certificateReadModels));
            _progress = progress ?? throw new ArgumentNullException(nameof(progress));
            _testLoads = testLoads ?? throw new ArgumentNullException(nameof(testLoads));
            _calibration = calibration ?? throw new ArgumentNullException(nameof(calibration));
            _reproducibility = reproducibility ?? throw new ArgumentNullException(nameof(reproducibility));
            _repeatability = repeatability ?? throw new ArgumentNullException(nameof(repeatability));
            _eccentricity = eccentricity ?? throw new ArgumentNullException(nameof(eccentricity));
            _staticErrorOfIndication = staticErrorOfIndication ?? throw new ArgumentNullException(nameof(staticErrorOfIndication));
            _staticEccentricity = staticEccentricity ?? throw new ArgumentNullException(nameof(staticEccentricity));
            _staticRepeatability = staticRepeatability ?? throw new ArgumentNullException(nameof(staticRepeatability));
            _uncertainty = uncertainty ?? throw new ArgumentNullException(nameof(uncertainty));
            _highResolution = highResolution ?? throw new ArgumentNullException(nameof(highResolution));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
            _sensitivityAdjustingRepository = sensitivityAdjustingRepository ?? throw new ArgumentNullException(nameof(sensitivityAdjustingRepository));
            _weightConversion = weightConversion ?? throw new ArgumentNullException(nameof(weightConversion));
            _uncertaintyAtCalibrationFactory = uncertaintyAtCalibrationFactory ?? throw new ArgumentNullException(nameof(uncertaintyAtCalibrationFactory));
        }

        /// <summary>
        ///     Handles the <see cref="CalculateUncertaintiesCommand" />
        /// </summary>
        /// <param name="request">Required <see cref="CalculateUncertaintiesCommand" /></param>
        /// <param name="cancellationToken">Required <see cref="CancellationToken" /></param>
        /// <returns>A new instance of <see cref="Task{TResult}" /> type</returns>
        public async Task<Result<Unit, IValidationState>> Handle(
            CalculateUncertaintiesCommand request,
            CancellationToken cancellationToken
        )
        {
            // A null request throws instead of becoming a validation failure, unlike every other
            // failure in this handler, which is returned as a Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Bind runs only on success. A null certificate becomes a failure carrying the
            // builder's error, so nothing is calculated or saved. A missing stored uncertainty is
            // replaced by Uncertainty.Create(), so a first run starts from an empty aggregate and
            // later runs continue from what was saved.
            return await _certificate
                         .GetAsync(cancellationToken)
                         .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                         .Bind(
                              certificate => _uncertainty
                                             .GetAsMaybeAsync(cancellationToken)
                                             .Map(
                                                  result => result.Match(
                                                                        uncertainty => uncertainty,
                                                                        () => Uncertainty.Create())
                                             )
                                             .Bind(
                                                  uncertainty => CalculateUncertainties(
                                                      uncertainty,
                                                      certificate.Device,
                                                      _highResolution,
                                                      _settings,
                                                      cancellationToken
                                                  )
                                             )
                          )
                         .ConfigureAwait(false);
        }

        /// <summary>
        ///     Shortcut for calculate dynamicly.
        /// </summary>
        private async Task<Result<MediatR.Unit, IValidationState>> CalculateUncertainties(
            Uncertainty uncertainty,
            CertificateDevice device,
            IAwiccHighResolutionService highResolution,
            IAwiccProjectSettings settings,
            CancellationToken cancellationToken
        )
        {
            // Each fetch below is awaited in turn and turns a failed result into null, so a failed
            // fetch does not stop the calculation. The dynamic collections, the weight sets and
            // the adjustments are later read through ?., while the static collections are passed
            // on as they are, possibly null.
            var calibTests = await _calibration
                                 .GetAllAsync(cancellationToken)
                                 .Finally(result => result.IsSuccess ? result.Value : null)
                                 .ConfigureAwait(false);

            // The three dynamic collections hold tests for every article; the mean-error and
            // in-use calculations each filter them by Id.ArticleId, so every article works from
            // the same snapshot loaded here.
            var dRprTests = await _reproducibility
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            var dRepTests = await _repeatability
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            var dEccTests = await _eccentricity
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            // These static collections are passed whole, without filtering by article, to the
            // at-calibration calculation.
            var sEoITests = await _staticErrorOfIndication
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            var sEccTests = await _staticEccentricity
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            var sRepTests = await _staticRepeatability
                                .GetAllAsync(cancellationToken)
                                .Finally(result => result.IsSuccess ? result.Value : null)
                                .ConfigureAwait(false);

            // Only the WeightSets member of this result is used later; when the fetch fails, null
            // is passed in its place.
            var weightSets = await _testEquipmentRepository
                                 .GetWeightSetsEquipmentAsync(cancellationToken)
                                 .Finally(result => result.IsSuccess ? result.Value : null)
                                 .ConfigureAwait(false);

            // When this fetch fails, the at-calibration step receives an empty per-stage
            // dictionary instead of adjustment flags.
            var sensAdj = await _sensitivityAdjustingRepository
                              .GetAsync(cancellationToken)
                              .Finally(result => result.IsSuccess ? result.Value : null)
                              .ConfigureAwait(false);

            // Check runs its function and, on success, passes on the original value rather than
            // the function's result. The stages reach all three steps, and inside the first Check
            // the same testLoads reach both the mean-error and in-use branches. A failure at any
            // point skips everything after it, including later saves, and AsUnit drops the value
            // at the end. ToList forces each lazy Select, so the calculations run on the
            // uncertainty before the AddOrUpdateAsync that saves that same instance. Test loads
            // are fetched once, only after the stages are known.
            return await _certificateReadModels
                         .EvaluateInProgressStages(_progress, cancellationToken)
                         .Check(
                              stages => _testLoads
                                        .GetAsync(cancellationToken)
                                        .Check(
                                             testLoads => ValidationStateBuilder
                                                          .Pure<List<IReadOnlyCollection<
                                                              Result<UncertaintyMeanError, IValidationState>>>>(
                                                               CheckUncertainty(uncertainty.MeanError, stages, testLoads)
                                                                   .Select(
                                                                        x => CheckUncertaintyMeanError(
                                                                            x,
                                                                            stages,
                                                                            uncertainty,
                                                                            device
                                                                        )
                                                                    )
                                                                   .ToList()
                                                           )
                                                          .Check(
                                                               _ => _uncertainty
                                                                    .AddOrUpdateAsync(
                                                                         uncertainty,
                                                                         cancellationToken,
                                                                         updateStorage: true
                                                                     )
                                                           )
                                         )
                                        .Check(
                                             testLoads => ValidationStateBuilder
                                                          .Pure<List<IReadOnlyCollection<
                                                              Result<UncertaintyInUse, IValidationState>>>>(
                                                               CheckUncertainty(uncertainty.InUse, stages, testLoads)
                                                                   .Select(
                                                                        x => CheckUncertaintyInUse(
                                                                            x,
                                                                            stages,
                                                                            uncertainty,
                                                                            device
                                                                        )
                                                                    )
                                                                   .ToList()
                                                           )
                                                          .Check(
                                                               _ => _uncertainty.AddOrUpdateAsync(
                                                                   uncertainty,
                                                                   cancellationToken,
                                                                   updateStorage: true
                                                               )
                                                           )
                                         )
                          )
                         .Check(
                              stages => CheckUncertaintyAtCalibration(
                                            stages,
                                            uncertainty,
                                            device
                                        )
                                       .Check(
                                            atCalibration => _uncertainty
                                                                 .AddOrUpdateAsync(
                                                                      uncertainty,
                                                                      cancellationToken,
                                                                      updateStorage: true
                                                                  )
                                        )
                          )
                         .AsUnit()
                         .ConfigureAwait(false);

            // Picks the articles a calculation should run for, given the stored results of one
            // kind, keyed by stage. It is generic so the same selection serves both the MeanError
            // and the InUse dictionaries. The lane count is read from the captured device
            // parameter of CalculateUncertainties.
            IEnumerable<Article> CheckUncertainty<T>(
                IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<T>> uncertainties,
                IEnumerable<CertificateStage> stages,
                DynamicTestLoadDefinition testLoads
            ) where T : UncertaintyArticle
            {
                // With nothing stored yet, every article of the test load is returned, so the
                // first run calculates all of them.
                if (!uncertainties.Any())
                {
                    return testLoads.Articles;
                }

                // Flattens the dictionary into (stage, uncertainty) pairs and groups them by the
                // test-load article with the same Id. Entries for one article land in one group
                // because FirstOrDefault returns the same Article instance for the same Id. Groups
                // whose article is not in the test load get a null key and are dropped. An article
                // is kept unless, for every stage, lane 1..NumberOfLanes and conveyor, some entry
                // passes IsCalculated. Example: stages {S}, two lanes, conveyors {1, 2} need four
                // entries with values; if (S, lane 2, conveyor 2) has no value, the article is
                // returned. An article with no stored entry at all forms no group and is not
                // returned here. With no stages or zero lanes, All is true and nothing is
                // returned.
                return uncertainties.SelectMany(kv => kv.Value.Select(u => (kv.Key, u)))
                                    .GroupBy(
                                         x => testLoads.Articles.FirstOrDefault(
                                             a => a.Id == x.Item2.TestedArticle.Id
                                         )
                                     )
                                    .Where(
                                         x => x.Key != null
                                              && !stages.All(
                                                  s => Enumerable.Range(1, device.NumberOfLanes)
                                                                 .All(
                                                                      l => x.Key.Conveyors.All(
                                                                          c => x.Any(y => IsCalculated(y, s, l, c))
                                                                      )
                                                                  )
                                              )
                                     )
                                    .Select(x => x.Key)
                                    .ToList();
            }

            // Runs the mean-error calculation for one article, giving it only the dynamic tests of
            // that article.
            IReadOnlyCollection<Result<UncertaintyMeanError, IValidationState>> CheckUncertaintyMeanError(
                Article article,
                IEnumerable<CertificateStage> stages,
                Uncertainty uncertainty,
                CertificateDevice device
            )
            {
                // A missing reference mass for the article passes the default of its type. The
                // filtered arrays are null when their fetch failed and empty when the article has
                // no tests. Repeatability comes before reproducibility here but after it in
                // CheckUncertaintyInUse, so match each call to its callee's parameter order when
                // changing either.
                return uncertainty.CalculateMeanError(
                    article,
                    stages.ToArray(),
                    device,
                    uncertainty.ReferenceMass.TryGetValue(article.Id, out var ufr)
                        ? ufr
                        : default,
                    dRepTests?.Where(x => x.Id.ArticleId == article.Id).ToArray(),
                    dRprTests?.Where(x => x.Id.ArticleId == article.Id).ToArray(),
                    dEccTests?.Where(x => x.Id.ArticleId == article.Id).ToArray(),
                    highResolution,
                    settings
                );
            }

            // Runs the in-use calculation for one article. Unlike the mean-error step, it takes no
            // reference mass, high-resolution service or settings.
            IReadOnlyCollection<Result<UncertaintyInUse, IValidationState>> CheckUncertaintyInUse(
                Article article,
                IEnumerable<CertificateStage> stages,
                Uncertainty uncertainty,
                CertificateDevice device
            )
            {
                // Same filtering as in CheckUncertaintyMeanError: each array holds only this
                // article's tests, or is null when its fetch failed.
                return uncertainty.CalculateInUse(
                    article,
                    stages.ToArray(),
                    device,
                    dRprTests?.Where(x => x.Id.ArticleId == article.Id).ToArray(),
                    dRepTests?.Where(x => x.Id.ArticleId == article.Id).ToArray(),
                    dEccTests?.Where(x => x.Id.ArticleId == article.Id).ToArray()
                );
            }

            // Runs the at-calibration calculation once over all stages rather than per article,
            // using the static tests, weight sets and sensitivity flags loaded earlier.
            Result<IReadOnlyCollection<UncertaintyAtCalibration>, IValidationState> CheckUncertaintyAtCalibration(
                IEnumerable<CertificateStage> stages,
                Uncertainty uncertainty,
                CertificateDevice device
            )
            {
                // Both branches of Match produce success: a failed calculation becomes an empty
                // list. The at-calibration step therefore never stops the chain, and the save
                // after it still runs. Each sensitivity flag is true only when that stage's
                // adjustment holds a value.
                return uncertainty.CalculateAtCalibration(
                                       stages.ToArray(),
                                       device,
                                       sEoITests,
                                       sEccTests,
                                       sRepTests,
                                       weightSets?.WeightSets,
                                       sensAdj?.Adjustments.ToDictionary(x => x.Key, x => x.Value.Value.HasValue)
                                       ?? new Dictionary<CertificateStage, bool>(),
                                       _weightConversion,
                                       _uncertaintyAtCalibrationFactory
                                   )
                                  .Match(
                                       x => Result
                                            .Success<IReadOnlyCollection<UncertaintyAtCalibration>, IValidationState
                                            >(x),
                                       y => Result
                                            .Success<IReadOnlyCollection<UncertaintyAtCalibration>, IValidationState
                                            >(Enumerable.Empty<UncertaintyAtCalibration>().ToList())
                                   );
            }
        }

        /// <summary>
        /// Whether a stored uncertainty of the given stage holds a value for the article on that lane and conveyor.
        /// </summary>
        private static bool IsCalculated<T>((CertificateStage Stage, T Uncertainty) entry, CertificateStage stage, int laneNumber, int conveyorNumber)
            where T : UncertaintyArticle =>
            entry.Stage == stage
            && entry.Uncertainty.TestedArticle.LaneNumber == laneNumber
            && entry.Uncertainty.TestedArticle.ConveyorNumber == conveyorNumber
            && entry.Uncertainty.Value.HasValue;
    }
}
