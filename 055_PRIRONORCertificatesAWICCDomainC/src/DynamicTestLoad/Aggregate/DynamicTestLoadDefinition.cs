using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate
{
    /// <summary>
    /// The packages (test loads) of the certificate's dynamic tests. A package whose reference weights were
    /// calibrated keeps its net and tare weights; one that a dynamic test ran with keeps its speed, throughput,
    /// dimensions and correction factor and cannot be deleted; once any package was tested dynamically no new
    /// package is added. Warnings (capacity, conveyor size, sum scale) are reported by Validate and never block.
    /// </summary>
    public class DynamicTestLoadDefinition : DomainAggregateRoot<Guid>
    {
        private List<Article> _articles = new();

        private DynamicTestLoadDefinition()
        {
        }

        private DynamicTestLoadDefinition(IEnumerable<Article> articles)
        {
            Id = Guid.NewGuid();
            _articles = articles.ToList();
        }

        public IReadOnlyCollection<Article> Articles
        {
            get => _articles;
            private set => _articles = (value ?? Enumerable.Empty<Article>()).ToList();
        }

        /// <summary> Ids of the packages whose reference weights were calibrated (from the calibrations). </summary>
        public IReadOnlyCollection<string> CalibratedTestLoads { get; private set; } = Array.Empty<string>();

        /// <summary> Package id and stage of each performed dynamic test (from the dynamic tests). </summary>
        public IReadOnlyCollection<KeyValuePair<string, string>> DynamicallyTestedTestLoads { get; private set; } =
            Array.Empty<KeyValuePair<string, string>>();

        public bool CanAddArticlesAndModifyConveyors => !_articles.Any(x => x.DynamicallyTested);

        public static Result<DynamicTestLoadDefinition, IValidationState> Create(DynamicTestLoadCandidate candidate,
            IToleranceValidator toleranceValidator, int conveyorNumber)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (toleranceValidator == null) throw new ArgumentNullException(nameof(toleranceValidator));

            var articles = (candidate.Articles ?? Enumerable.Empty<ArticleCandidate>()).ToList();
            return ValidationStateBuilder.Pure()
                .AppendErrors(articles.SelectMany(x => Blocking(ArticleErrors(x, candidate.DeviceSettings, toleranceValidator, conveyorNumber))))
                .Map(() => new DynamicTestLoadDefinition(articles.Select(Article.Create)));
        }

        /// <summary>
        /// Every error and warning of the packages and of the definition as a whole.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(DynamicTestLoadCandidate candidate,
            IToleranceValidator toleranceValidator, int conveyorNumber)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (toleranceValidator == null) throw new ArgumentNullException(nameof(toleranceValidator));

            var articles = (candidate.Articles ?? Enumerable.Empty<ArticleCandidate>()).ToList();
            return ValidationStateBuilder.Pure()
                .AppendErrors(articles.SelectMany(x => ArticleErrors(x, candidate.DeviceSettings, toleranceValidator, conveyorNumber))
                    .Concat(DefinitionWarnings(articles, candidate.DeviceSettings)).ToList());
        }

        /// <summary>
        /// Adds a package, or updates the one the candidate's original id (else its id) names.
        /// </summary>
        public Result<Unit, IValidationState> AddOrUpdateArticle(ArticleCandidate candidate, DeviceSettingsCandidate deviceSettings,
            IToleranceValidator toleranceValidator, int conveyorNumber)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (toleranceValidator == null) throw new ArgumentNullException(nameof(toleranceValidator));

            var existing = _articles.FirstOrDefault(x => x.Id == (candidate.OrginalTestLoadId ?? candidate.TestLoadId));
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(existing == null && !CanAddArticlesAndModifyConveyors,
                    DynamicTestLoadMessages.ArticleErrors.ArticleCannotBeAdded(candidate.TestLoadId))
                .AppendErrorIf(existing != null && existing.Calibrated && existing.ChangesCalibratedValues(candidate),
                    DynamicTestLoadMessages.ArticleErrors.ArticleAlreadyCalibratedUpdateError(existing?.Id))
                .AppendErrorIf(existing != null && existing.DynamicallyTested && existing.ChangesDynamicallyTestedValues(candidate),
                    DynamicTestLoadMessages.ArticleErrors.ArticleUsedInDynamicTests(existing?.Id))
                .AppendErrors(Blocking(ArticleErrors(candidate, deviceSettings, toleranceValidator, conveyorNumber)))
                .Tap(() =>
                {
                    if (existing == null)
                    {
                        _articles.Add(Article.Create(candidate));
                        return;
                    }

                    var (originalId, originalName) = (existing.Id, existing.Name);
                    existing.Update(candidate);
                    if (originalId != existing.Id || originalName != existing.Name)
                        AddDomainEvent(new ArticleIdOrNameUpdatedEvent(originalId, existing.Id, existing.Name));
                });
        }

        /// <summary>
        /// Deletes a package that no dynamic test ran with; the package of the NAWI pre-test only when confirmed.
        /// </summary>
        public Result<Unit, IValidationState> DeleteArticle(string testLoadId, bool confirmed)
        {
            var article = _articles.FirstOrDefault(x => x.Id == testLoadId);
            if (article == null) return ValidationStateBuilder.Pure();

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(article.DynamicallyTested, DynamicTestLoadMessages.DynamicallyTestedArticleDeleteError(testLoadId))
                .AppendErrorIf(!article.DynamicallyTested && article.UsedInNAWIPreTest && !confirmed,
                    DynamicTestLoadMessages.DeleteArticleUsedInNAWIPreTestComfirmationError(testLoadId))
                .Tap(() =>
                {
                    _articles.Remove(article);
                    AddDomainEvent(new ArticleDeletedEvent(testLoadId));
                });
        }

        /// <summary>
        /// The NAWI pre-test ran with the heaviest package. When that package's gross weight changed, or another
        /// package is now heavier, the pre-test no longer holds: without confirmation this fails; with it the
        /// pre-test marks are cleared and ConfirmedArticleGrossWeightChangedEvent is raised.
        /// </summary>
        public Result<Unit, IValidationState> CheckForNAWIHeaviestArticleChangeConfirmation(bool confirmed)
        {
            var preTestArticle = _articles.FirstOrDefault(x => x.UsedInNAWIPreTest);
            var changed = preTestArticle != null
                          && (preTestArticle.NominalGrossweight != preTestArticle.UsedInNAWIPreTestWithGrossWeight
                              || _articles.Max(x => x.NominalGrossweight) != preTestArticle.UsedInNAWIPreTestWithGrossWeight);

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(changed && !confirmed, DynamicTestLoadMessages.HeaviestArticleChangeConfirmationError())
                .TapIf(changed, () =>
                {
                    _articles.ForEach(x => x.SetUsedInNAWIPreTest(null));
                    AddDomainEvent(new ConfirmedArticleGrossWeightChangedEvent());
                });
        }

        /// <summary>
        /// Marks the package the NAWI pre-test was run with, and the gross weight it had; no other stays marked.
        /// </summary>
        public Result<Unit, IValidationState> SetArticleSelectedInNAWIpreTest(string articleId, decimal nominalGrossWeight)
        {
            _articles.ForEach(x => x.SetUsedInNAWIPreTest(x.Id == articleId ? nominalGrossWeight : null));
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The package was calibrated with a test load: it keeps the reference weights test load
        /// suggested for it and the weights the test load was built from (the reference load carries its
        /// own rounding, so the resolution service is not asked).
        /// </summary>
        public Result<Unit, IValidationState> UpdatePackageReferenceTestLoad(PackageCalibrationCandidate candidate,
            IAwiccHighResolutionService highResolutionService)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var article = _articles.FirstOrDefault(x => x.Id == candidate.TestLoadId);
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(article == null, GeneralErrors.ElementNotFound(candidate.TestLoadId, nameof(PackageCalibrationCandidate.TestLoadId)))
                .Tap(() => article.SetReferenceTestLoad(candidate.ReferenceWeightsTestLoad.RoundedValue,
                    (candidate.TestLoad?.UsedWeights ?? Array.Empty<WeightId>()).ToList()));
        }

        public Result<Unit, IValidationState> SetArticleConfiguredSpeedUnits(bool configuredSpeedNotInSpeedUnits)
        {
            _articles.ForEach(x => x.SetConfiguredSpeedUnits(configuredSpeedNotInSpeedUnits));
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The package's reference weights were calibrated: its net and tare weights are fixed from now on.
        /// </summary>
        public Result<Unit, IValidationState> UpdateCalibratedArticlesList(string articleId)
        {
            if (!CalibratedTestLoads.Contains(articleId))
                CalibratedTestLoads = CalibratedTestLoads.Append(articleId).ToList();
            RecalculateArticlesState();
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// A dynamic test with the package was completed in the stage: the package keeps its dynamic values.
        /// </summary>
        public Result<Unit, IValidationState> UpdateDynamicTestList(string articleId, string stage)
        {
            var tested = new KeyValuePair<string, string>(articleId, stage);
            if (!DynamicallyTestedTestLoads.Contains(tested))
                DynamicallyTestedTestLoads = DynamicallyTestedTestLoads.Append(tested).ToList();
            RecalculateArticlesState();
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Marks each package calibrated or dynamically tested from the stored calibrations and dynamic tests.
        /// </summary>
        public void RecalculateArticlesState()
        {
            _articles.ForEach(x => x.SetState(
                CalibratedTestLoads?.Contains(x.Id) == true,
                DynamicallyTestedTestLoads?.Any(t => t.Key == x.Id) == true));
        }

        /// <summary>
        /// An inventory offered while no package is defined: a package is proposed unless it has no target
        /// conveyor or its mass or dimension unit is not the device's. The findings are the overview's messages.
        /// </summary>
        public static ArticlesImportOverview AnalyzeNewImportInventory(IReadOnlyCollection<ArticleImportCandidate> inventory,
            MassUnitOfMeasure mass, DimensionUnitOfMeasure length)
        {
            var proposed = (inventory ?? Array.Empty<ArticleImportCandidate>())
                .Select(x => new ProposedArticleImportCandidate(x, new ValidationErrorCollection(ImportErrors(x, null, mass, length))))
                .ToList();
            return ArticlesImportOverview.Create(
                proposed.Where(x => !Blocking(x.Messages).Any()).ToList(),
                proposed.Where(x => Blocking(x.Messages).Any()).ToList(),
                new ValidationErrorCollection(proposed.SelectMany(x => x.Messages)));
        }

        /// <summary>
        /// An inventory offered over the defined packages: a package already calibrated is not overwritten, a
        /// dynamically tested one keeps its conveyors, and packages defined only on the certificate are warned about.
        /// Each proposal carries its own findings.
        /// </summary>
        public ArticlesImportOverview CompareImportInventoryWithCurrent(IReadOnlyCollection<ArticleImportCandidate> inventory,
            MassUnitOfMeasure mass, DimensionUnitOfMeasure length)
        {
            var offered = (inventory ?? Array.Empty<ArticleImportCandidate>()).ToList();
            var proposed = offered
                .Select(x => new ProposedArticleImportCandidate(x, new ValidationErrorCollection(
                    ImportErrors(x, _articles.FirstOrDefault(a => a.Id == x.Id), mass, length))))
                .ToList();
            var certificateOnly = _articles.Any(a => offered.All(x => x.Id != a.Id));
            return ArticlesImportOverview.Create(
                proposed.Where(x => !Blocking(x.Messages).Any()).ToList(),
                proposed.Where(x => Blocking(x.Messages).Any()).ToList(),
                certificateOnly
                    ? new ValidationErrorCollection(DynamicTestLoadMessages.ImportCertificateOnlyArticlesFound())
                    : ValidationErrorCollection.Empty);
        }

        private static IEnumerable<ValidationError> ImportErrors(ArticleImportCandidate offered, Article existing,
            MassUnitOfMeasure mass, DimensionUnitOfMeasure length)
        {
            var errors = new List<ValidationError>();
            var conveyors = (offered.TargetConveyors ?? Enumerable.Empty<int>()).ToList();
            if (!conveyors.Any())
                errors.Add(DynamicTestLoadMessages.ImportArticleMissingTargetConveyors(offered.Id, offered.Name));

            var sameMass = MassUnitOfMeasure.Create(offered.MassUnitOfMeasure).Match(x => x == mass, _ => false);
            if (existing == null)
            {
                if (!sameMass)
                    errors.Add(DynamicTestLoadMessages.ImportNewArticleInvalidMassUoM(offered.Id, offered.Name, offered.MassUnitOfMeasure));
                if (!DimensionUnitOfMeasure.Create(offered.DimensionsUnitOfMeasure).Match(x => x == length, _ => false))
                    errors.Add(DynamicTestLoadMessages.ImportNewArticleInvalidDimensionUoM(offered.Id, offered.Name, offered.DimensionsUnitOfMeasure));
                return errors;
            }

            if (!sameMass)
                errors.Add(DynamicTestLoadMessages.ImportExistingArticleInvalidMassUoM(offered.Id, offered.Name, offered.MassUnitOfMeasure));
            if (existing.Calibrated)
                errors.Add(DynamicTestLoadMessages.ImportArticleAlreadyCalibrated(offered.Id, offered.Name));
            if (existing.DynamicallyTested && conveyors.Any() && !conveyors.OrderBy(x => x).SequenceEqual(existing.Conveyors.OrderBy(x => x)))
                errors.Add(DynamicTestLoadMessages.ImportArticleConflictingTargetConveyors(offered.Id, offered.Name));
            return errors;
        }

        private static IEnumerable<ValidationError> Blocking(IEnumerable<ValidationError> errors) =>
            errors.Where(x => x.Severity != ErrorSeverity.Warning && x.Severity != ErrorSeverity.Info).ToList();

        /// <summary>
        /// A package runs on at least one conveyor, is within the tolerances chosen in method selection on the
        /// calibration conveyor, and is warned about when heavier than the device's capacity or longer or wider
        /// than its conveyors.
        /// </summary>
        private static IEnumerable<ValidationError> ArticleErrors(ArticleCandidate article, DeviceSettingsCandidate deviceSettings,
            IToleranceValidator toleranceValidator, int conveyorNumber)
        {
            var errors = new List<ValidationError>();
            var conveyors = (article.Conveyors ?? Enumerable.Empty<int>()).ToList();
            if (!conveyors.Any())
                errors.Add(DynamicTestLoadMessages.AtLeastConveyorMustBeSelectedError());

            if (article.NominalNetWeight.HasValue && article.NominalGrossweight.HasValue)
            {
                var tolerance = toleranceValidator.CheckTolerance(conveyorNumber, article.NominalNetWeight.Value,
                    article.NominalGrossweight.Value, CancellationToken.None).GetAwaiter().GetResult();
                if (tolerance.IsFailure) errors.AddRange(tolerance.Error.ToErrors());
            }

            if (deviceSettings == null) return errors;

            if (deviceSettings.MaxCapacity > 0 && article.NominalGrossweight > deviceSettings.MaxCapacity)
                errors.Add(DynamicTestLoadMessages.TestLoadMaxCapacityExceeded(article.Name));

            var selected = (deviceSettings.Conveyors ?? Enumerable.Empty<ConveyorCandidate>())
                .Where(x => conveyors.Contains(x.Number)).ToList();
            if (article.Length.HasValue && selected.Any(x => x.Length > 0 && article.Length > x.Length))
                errors.Add(DynamicTestLoadMessages.ArticleErrors.ConveyorLengthExceeded(article.Name));
            if (article.Width.HasValue && deviceSettings.LaneWidth > 0 && article.Width > deviceSettings.LaneWidth)
                errors.Add(DynamicTestLoadMessages.ArticleErrors.ConveyorWidthExceeded(article.Name));

            return errors;
        }

        /// <summary>
        /// A device with a sum scale needs a package that runs on it.
        /// </summary>
        private static IEnumerable<ValidationError> DefinitionWarnings(IReadOnlyCollection<ArticleCandidate> articles,
            DeviceSettingsCandidate deviceSettings)
        {
            if (deviceSettings?.HasSumScale != true) yield break;

            var sumScales = (deviceSettings.Conveyors ?? Enumerable.Empty<ConveyorCandidate>())
                .Where(x => x.SumScale).Select(x => x.Number).ToList();
            if (!articles.Any(a => (a.Conveyors ?? Enumerable.Empty<int>()).Any(sumScales.Contains)))
                yield return DynamicTestLoadMessages.NoTestLoadOnSumScale;
        }
    }
}
