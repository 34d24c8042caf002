/*
 * Reviews the weight sets behind an imported certificate and returns an InvalidWeightSetsOpinion
 * when they fail a check, or null when it has no objection. ExpressOpinion first needs an existing
 * data file. It then reads optional tests from a per-certificate cache and collects the weights
 * used by the As Found and As Left test setups. Each distinct weight set is resolved through the
 * cache's provider and passed to every injected weight set reviewer. When tests exist, the CMV
 * configuration for those sets is compared with the tests. A second pass rejects any test point
 * that uses no weights.
 */
namespace PRIRONOR.Certificates.EP.Services.AccImport.Reviewers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.DDD.Core.Opinions;
    using PRIRONOR.Certificates.EP.Application.WeightSets.Queries;
    using PRIRONOR.Certificates.EP.Opinions.AccImport;
    using PRIRONOR.Certificates.EP.Services.AccImport.Impl;
    using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
    using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Services.CertificateImport;
    using PRIRONOR.Certificates.Shared.Domain.WeightSets;
    using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TypeMapping;
    using PRIRONOR.Certificates.Common.Utils;

    /// <summary>
    /// A null result from ExpressOpinion means the reviewer has nothing to report.
    /// </summary>
    public class ImportedWeightSetsReviewer : Reviewer<CertificateImportSummary>
    {
        private readonly IImportCertificateCacheFactory _cacheFactory;
        private readonly IAccImportService _accImportService;
        /// <summary>
        /// Each reviewer is run on every resolved weight set, and only opinions of Error severity
        /// count against the import.
        /// </summary>
        private readonly IEnumerable<Reviewer<WeightSetEntity>> _weightSetReviewers;
        private readonly IMediator _mediator;
        private readonly ITypeMapper _typeMapper;

        public ImportedWeightSetsReviewer(
            IImportCertificateCacheFactory cacheFactory,
            IAccImportService accImportService,
            IEnumerable<Reviewer<WeightSetEntity>> weightSetReviewers,
            IMediator mediator,
            ITypeMapper typeMapper)
        {
            // Every dependency is checked here, so the fields below are never null once the object
            // is built.
            this._cacheFactory = cacheFactory ?? throw new ArgumentNullException(nameof(cacheFactory));
            this._accImportService = accImportService ?? throw new ArgumentNullException(nameof(accImportService));
            this._weightSetReviewers = weightSetReviewers ?? throw new ArgumentNullException(nameof(weightSetReviewers));
            this._mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public override Opinion ExpressOpinion(CertificateImportSummary context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // A blank or missing data file gives no opinion, and none of the checks below run.
            if (string.IsNullOrWhiteSpace(context.DataFilePath) || !File.Exists(context.DataFilePath))
            {
                return null;
            }

            // One cache per certificate id supplies both the tests and the weight set provider
            // used below.
            var cache = this._cacheFactory.CreateImportCertificateCache(context.CertificateId);

            // Tests stay null if GetTests throws, and null tests skip the CMV check further down.
            AccTests tests = null;
            try
            {
                tests = cache.GetTests();
            }
            catch (Exception)
            {
                // not a big deal not have a tests
            }

            try
            {
                // The async calls are blocked on synchronously, once for each stage, because
                // ExpressOpinion is synchronous.
                var certificateSetups = this._accImportService.CheckTestSetups(context.CertificateId, CertificateStage.AsFound, CancellationToken.None).GetAwaiter().GetResult();
                var calibrationSetups = this._accImportService.CheckTestSetups(context.CertificateId, CertificateStage.AsLeft, CancellationToken.None).GetAwaiter().GetResult();

                // A null setup object or a null test collection adds an empty sequence, so either
                // stage may be absent. Linearity tests add the used weights of every point, while
                // the other test kinds have one point each.
                var usedWeightIds = Enumerable.Empty<WeightId>()
                    .Union(
                        certificateSetups?.EccentricityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        certificateSetups?.LinearityTests?.SelectMany(t => t.Points.SelectMany(p => p.TestLoad.UsedWeights)) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        certificateSetups?.RepeatabilityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        certificateSetups?.SensitivityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        calibrationSetups?.EccentricityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        calibrationSetups?.LinearityTests?.SelectMany(t => t.Points.SelectMany(p => p.TestLoad.UsedWeights)) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        calibrationSetups?.RepeatabilityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>())
                    .Union(
                        calibrationSetups?.SensitivityTests?.SelectMany(t => t.Point.TestLoad.UsedWeights) ?? Enumerable.Empty<WeightId>());

                // The query is lazy and only runs in the foreach below, so any exception it throws
                // is caught by the invalid-opinion handler. Distinct keeps one entry per set, so
                // two weights from set 3 give a single lookup of set 3.
                var weightSetNumbers = usedWeightIds
                    .Select(w => w.WeightSetNumber)
                    .Distinct();

                var weightSets = new List<WeightSetEntity>();
                var weightSetsProvider = cache
                    .GetWeightSetsProvider(CancellationToken.None)
                    .GetAwaiter()
                    .GetResult();

                foreach (var weightSetNumber in weightSetNumbers)
                {
                    WeightSetUsageObject weightSet;
                    // A used weight set that the provider cannot find makes the whole import
                    // invalid at once.
                    if (!weightSetsProvider.TryFindWeightSet(weightSetNumber, out weightSet))
                    {
                        return new InvalidWeightSetsOpinion();
                    }
                    
                    // Null opinions drop out because their null severity never equals Error. The
                    // query runs when Any is called, which stops at the first error, so later
                    // reviewers may not run for that set.
                    var opinions = this._weightSetReviewers
                        .Select(r => r.ExpressOpinion(weightSet.WeightSet))
                        .Where(o => o?.Severity == OpinionSeverity.Error);
                    
                    weightSets.Add(weightSet.WeightSet);

                    // if any of the validators express an error opinion then mark the weight sets as wrong
                    if (opinions.Any())
                    {
                        return new InvalidWeightSetsOpinion();
                    }
                }

                // if it's a Cmv, check that all the used weight sets are configured as Cmv
                if (tests != null)
                {
                    // This point is reached only when every set was found and passed its
                    // reviewers. Each set is mapped to a DTO for the query, with ImportCheck set.
                    var configResult = this._mediator.Send(new GetPharmaCmvConfigurationQuery { WeightSets = weightSets.Select(w => this._typeMapper.Map<WeightSetEntity, WeightSetDto>(w)).ToList(), ImportCheck = true }).GetAwaiter().GetResult();
                    var config = configResult.Value;

                    // A mismatch counts only when the configuration is locked. For example, a
                    // locked UseCmv of true with tests whose UseCmv is false is invalid, while the
                    // same values with the lock off pass.
                    if (config.UseCmv.Locked && config.UseCmv.Value != tests.UseCmv)
                    {
                        return new InvalidWeightSetsOpinion();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the first pass, whether in lookup, a reviewer, the mapping or the
                // query, is reported as invalid weight sets.
                return new InvalidWeightSetsOpinion();
            }

            try
            {
                // This second pass loads the setups with LoadTestSetups instead of
                // CheckTestSetups, for the same two stages.
                var certificateSetups = this._accImportService.LoadTestSetups(
                    context.CertificateId,
                    CertificateStage.AsFound,
                    CancellationToken.None).GetAwaiter().GetResult();

                var calibrationSetups = this._accImportService.LoadTestSetups(
                    context.CertificateId,
                    CertificateStage.AsLeft,
                    CancellationToken.None).GetAwaiter().GetResult();

                if (certificateSetups != null)
                {
                    // Each check rejects the import if any point in a non-empty collection has a
                    // null or empty list of used weights. A null or empty collection is skipped.
                    // For linearity, every point of every test is checked.
                    if (certificateSetups.EccentricityTests.IsNotNullOrEmpty() &&
                        certificateSetups.EccentricityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (certificateSetups.LinearityTests.IsNotNullOrEmpty() &&
                        certificateSetups.LinearityTests.Any(
                            t => t.Points.Any(p => !p.TestLoad.UsedWeights.IsNotNullOrEmpty())))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (certificateSetups.RepeatabilityTests.IsNotNullOrEmpty() &&
                        certificateSetups.RepeatabilityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (certificateSetups.SensitivityTests.IsNotNullOrEmpty() &&
                        certificateSetups.SensitivityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }
                }

                // The As Left setups are checked point by point with the same rules as the As
                // Found setups.
                if (calibrationSetups != null)
                {
                    if (calibrationSetups.EccentricityTests.IsNotNullOrEmpty() &&
                        calibrationSetups.EccentricityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (calibrationSetups.LinearityTests.IsNotNullOrEmpty() &&
                        calibrationSetups.LinearityTests.Any(
                            t => t.Points.Any(p => !p.TestLoad.UsedWeights.IsNotNullOrEmpty())))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (calibrationSetups.RepeatabilityTests.IsNotNullOrEmpty() &&
                        calibrationSetups.RepeatabilityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }

                    if (calibrationSetups.SensitivityTests.IsNotNullOrEmpty() &&
                        calibrationSetups.SensitivityTests.Any(t => !t.Point.TestLoad.UsedWeights.IsNotNullOrEmpty()))
                    {
                        return new InvalidWeightSetsOpinion();
                    }
                }
            }
            catch (Exception)
            {
                // Unlike the first pass, a failure while loading or checking these setups gives no
                // opinion rather than an invalid one.
                return null;
            }

            // Every check passed, so there is no objection to the weight sets.
            return null;
        }
    }
}
