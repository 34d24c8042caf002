/*
 * Builds a progress report for certificate testing. The report covers each article, each lane and
 * each device conveyor, giving a state for six kinds of test, completion flags per lane, a
 * dynamic-test status per article and one overall completion flag. Handle stores the requested
 * stage and loads the completed tests of each kind into fields. CreateProgressData then walks
 * articles, lanes and conveyors, using the device settings and the test plan matrix. Every helper
 * reads the Stage field and the completed-test fields, so helpers give meaningful results only
 * after Handle has filled them. Static test ids are keyed by stage, lane and conveyor (plus range
 * for repeatability), while dynamic ids also carry the article.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Domain.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// GetProgressDataQueryHandler.
    /// </summary>
    public sealed class GetProgressDataQueryHandler : IRequestHandler<GetProgressDataQuery, ProgressDataDto>
    {
        /// <summary>
        /// Supplies the article list and, per article and stage, the dynamic repeatability,
        /// reproducibility and eccentricity status summaries that GetArticleTestStatus merges.
        /// </summary>
        private readonly IProgressRepositoryReadModel _progressRepository;

        /// <summary>
        /// Supplies the lane count, the device's conveyors with their numbers, lengths and ranges,
        /// and the dimension unit reported with each conveyor length.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Supplies the test plan matrix, which holds the per-lane, per-conveyor test flags. It
        /// also supplies the test methods read model, which holds the control-instrument choice and
        /// the test-load lane and conveyor.
        /// </summary>
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        private readonly ISEOITestRepository _seoiRepository;

        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;

        private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityRepository;

        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;

        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityRepository;

        private readonly IStaticEccentricityRepository _staticEccentricityRepository;

        /// <summary>
        /// Stage name taken from the current request. It is used both to build every test id and to
        /// filter loaded tests by stage name. It is a field rather than a parameter because nearly
        /// every helper below reads it.
        /// </summary>
        private string Stage;

        /// <summary>
        /// This and the five fields below hold the completed tests of each kind as returned by
        /// GetAllAsync, not yet narrowed to a stage, lane or article. They are materialized with
        /// ToList, so the many Any, Where and FirstOrDefault calls during one report do not
        /// enumerate the source again.
        /// </summary>
        private IEnumerable<StaticRepeatabilityTest> completedStaticRepeatabilityTests;

        private IEnumerable<SEOITest> completedSEOITests;

        private IEnumerable<DynamicRepeatabilityTest> completedDynamicRepeatabilityTests;

        private IEnumerable<DynamicReproducibilityTest> completedDynamicReproducibilityTests;

        private IEnumerable<DynamicEccentricityTest> completedDynamicEccentricityTests;

        private IEnumerable<StaticEccentricityTest> completedStaticEccentricityTests;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetProgressDataQueryHandler"/> class.
        /// </summary>
        /// <param name="progressRepository">progressRepository.</param>
        /// <param name="deviceSettingsService">deviceSettingsService.</param>
        /// <param name="methodSelectionReadModelRepository">methodSelectionReadModelRepository.</param>
        /// <param name="sEOITestRepository">sEOITestRepository.</param>
        /// <param name="staticRepeatabilityRepository">staticRepeatabilityRepository.</param>
        /// <param name="staticEccentricityRepository">staticEccentricityRepository.</param>
        /// <param name="dynamicRepeatabilityTestRepository">dynamicRepeatabilityTestRepository.</param>
        /// <param name="dynamicReproducibilityTestRepository">dynamicReproducibilityTestRepository.</param>
        /// <param name="dynamicEccentricityTestRepository">dynamicEccentricityTestRepository.</param>
        public GetProgressDataQueryHandler(IProgressRepositoryReadModel progressRepository,
                                           IDeviceSettingsService deviceSettingsService,
                                           IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
                                           ISEOITestRepository sEOITestRepository,
                                           IStaticRepeatabilityRepository staticRepeatabilityRepository,
                                           IStaticEccentricityRepository staticEccentricityRepository,
                                           IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
                                           IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository,
                                           IDynamicEccentricityTestRepository dynamicEccentricityTestRepository)
        {
            // Every dependency is required. A null one fails at construction instead of at the
            // first query.
            this._progressRepository = progressRepository ?? throw new ArgumentNullException(nameof(progressRepository));
            this._deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            this._methodSelectionReadModelRepository = methodSelectionReadModelRepository
                                                       ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            this._seoiRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            this._staticRepeatabilityRepository = staticRepeatabilityRepository
                                                  ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            this._dynamicEccentricityRepository = dynamicEccentricityTestRepository
                                                  ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            this._dynamicReproducibilityRepository = dynamicReproducibilityTestRepository
                                                     ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
            this._dynamicRepeatabilityRepository = dynamicRepeatabilityTestRepository
                                                   ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            this._staticEccentricityRepository = staticEccentricityRepository
                                                 ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
        }

        /// <inheritdoc />
        public async Task<ProgressDataDto> Handle(GetProgressDataQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Must be set before the helpers run, because each id they build and each stage-name
            // filter they apply reads this field.
            Stage = request.Stage;

            // Only completed tests are kept, so an unfinished test is indistinguishable from a
            // missing one everywhere below. The six loads run one after another and all finish
            // before CreateProgressData reads the fields.
            await _staticRepeatabilityRepository.GetAllAsync(cancellationToken)
                .Tap(tests =>
                    this.completedStaticRepeatabilityTests =
                        tests.Where(d => d.IsCompleted).ToList()).ConfigureAwait(false);

            // SEOI and the four remaining kinds expose completion as Completed, while static
            // repeatability uses IsCompleted; the filtering is otherwise identical.
            await _seoiRepository.GetAllAsync(cancellationToken).Tap(tests =>
                this.completedSEOITests =
                    tests.Where(d => d.Completed).ToList()).ConfigureAwait(false);

            await _dynamicEccentricityRepository.GetAllAsync(cancellationToken).Tap(tests =>
                this.completedDynamicEccentricityTests =
                    tests.Where(d => d.Completed).ToList()).ConfigureAwait(false);

            await _dynamicRepeatabilityRepository.GetAllAsync(cancellationToken).Tap(tests =>
                this.completedDynamicRepeatabilityTests =
                    tests.Where(d => d.Completed).ToList()).ConfigureAwait(false);

            await _dynamicReproducibilityRepository.GetAllAsync(cancellationToken).Tap(tests =>
                this.completedDynamicReproducibilityTests =
                    tests.Where(d => d.Completed).ToList()).ConfigureAwait(false);

            await _staticEccentricityRepository.GetAllAsync(cancellationToken).Tap(tests =>
                this.completedStaticEccentricityTests =
                    tests.Where(d => d.Completed).ToList()).ConfigureAwait(false);

            // Articles, device settings, the test plan matrix and the test methods model are
            // fetched only after the completed-test fields are populated.
            var articles = await this._progressRepository.GetArticles(cancellationToken).ConfigureAwait(false);
            var settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var testPlanMatrix = await this._methodSelectionReadModelRepository.GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false);
            var testMethodReadModel = await this._methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);

            return await CreateProgressData(testPlanMatrix, testMethodReadModel, settings, articles, cancellationToken).ConfigureAwait(false);
        }

        private async Task<ProgressDataDto> CreateProgressData(TestPlanMatrixReadModel testPlanMatrix, TestMethodsReadModel testMethodReadModel, DeviceSettingsDto deviceSettings, IEnumerable<ArticleProgressReadModel> articles, CancellationToken cancellationToken)
        {
            var articleItems = new List<ArticleProgressDto>();

            // Produces one ArticleProgressDto per article, in the order the repository returns
            // them.
            foreach (var article in articles)
            {
                var laneItems = new List<LaneProgressDto>();

                // Lanes are numbered 1 through NumberOfLanes, so zero lanes gives each article an
                // empty lane list. Single throws when the matrix has no configuration, or more
                // than one, for a lane number. The matrix must therefore hold exactly one entry
                // per lane.
                for (int laneNumber = 1; laneNumber <= deviceSettings.NumberOfLanes; laneNumber++)
                {
                    var testPlanLaneConfiguration = testPlanMatrix.LaneConfigurationList.Single(d => d.LaneNumber == laneNumber);
                    var laneProgress = this.CreateLaneProgress(article, laneNumber, testPlanLaneConfiguration, testMethodReadModel, deviceSettings);
                    laneItems.Add(laneProgress);
                }

                articleItems.Add(new ArticleProgressDto
                {
                    ArticleId = article.TestLoadId,
                    ArticleName = article.Name,
                    LaneItems = laneItems.AsReadOnly(),
                    SelectedConveyorDescription = CreateConveyorDescription(article),
                    IsArticleCalibrated = article.IsCalibrated,
                    ArticleDynamicTestStatus = await this.GetArticleTestStatus(article.TestLoadId, cancellationToken).ConfigureAwait(false),
                });

            }

            return new ProgressDataDto
            {
                ArticleItems = articleItems.AsReadOnly(),
                UseNonAWIControlInstrument = testMethodReadModel.UseNonAWIControlInstrument,
                AllTestsCompleted = articleItems.All(d => d.IsArticleCalibrated && d.ArticleDynamicTestStatus.IsCompleted) && articleItems.Any(c => c.LaneItems.All(
                                        l => !l.StaticTestingCompleted.HasValue || l.StaticTestingCompleted.Value)),
            };
        }

        private static string CreateConveyorDescription(ArticleProgressReadModel article)
        {
            // Prefixes each conveyor number with C and joins them with a comma and a space:
            // conveyors 1 and 3 give "C1, C3", and an article with no conveyors gives an empty
            // string.
            var conveyorNumbers = article.ConveyorNumbers.Select(conv => $"C{conv}");
            return string.Join(", ", conveyorNumbers);
        }

        private LaneProgressDto CreateLaneProgress(
                                                   ArticleProgressReadModel article,
                                                   int laneNumber,
                                                   TestPlanLaneConfigurationReadModel testPlanLaneConfiguration,
                                                   TestMethodsReadModel testMethodReadModel,
                                                   DeviceSettingsDto deviceSettings)
        {
            var conveyors = deviceSettings.Conveyors;
            var conveyorItems = new List<ConveyorProgressDto>();
            // Builds an entry for every device conveyor, whether or not the article uses it.
            // Single throws unless the lane's plan has exactly one configuration with that
            // conveyor number.
            foreach (var conveyor in conveyors)
            {
                var testPlanConveyorConfiguration = testPlanLaneConfiguration.ConveyorConfigurationList.Single(d => d.ConveyorNumber == conveyor.Number);
                var conveyorProgress = CreateConveyorProgress(testPlanConveyorConfiguration, testMethodReadModel, article, conveyor, laneNumber, deviceSettings.DimensionUnitOfMeasure.Name);
                conveyorItems.Add(conveyorProgress);
            }

            // Lane completion walks the plan's conveyor list rather than the device conveyor list
            // used above. Static completion does not depend on the article, while dynamic
            // completion does.
            var staticTesting = this.EvaluateLaneStaticTestingCompletion(laneNumber, testPlanLaneConfiguration, deviceSettings);
            var dynamicTesting = this.EvaluateLaneDynamicTestingCompletion(article, laneNumber, testPlanLaneConfiguration);

            var laneProgress = new LaneProgressDto
            {
                LaneNumber = laneNumber,
                StaticTestingCompleted = staticTesting,
                DynamicTestingCompleted = dynamicTesting,
                ConveyorItems = conveyorItems.AsReadOnly(),
            };

            return laneProgress;
        }

        /// <summary>
        /// Returns true only when every planned conveyor that the article uses has a completed
        /// record for each enabled dynamic test. The record must carry the exact id built from
        /// stage, article, lane and conveyor. Conveyors the article does not use are skipped, so a
        /// lane with none of them counts as complete.
        /// </summary>
        private bool EvaluateLaneDynamicTestingCompletion(
                                                          ArticleProgressReadModel article,
                                                          int laneNumber,
                                                          TestPlanLaneConfigurationReadModel laneConfiguration)
        {
            foreach (var conveyor in laneConfiguration.ConveyorConfigurationList)
            {
                if (article.ConveyorNumbers.Contains(conveyor.ConveyorNumber))
                {
                    // The value starts true. Each MapIf replaces it with its lookup only when that
                    // test is configured, and the second and third steps also need the value to
                    // still be true, so the first missing test fixes it at false. Example:
                    // reproducibility configured and found gives true; repeatability configured
                    // but absent gives false; eccentricity is then skipped, and the result is
                    // false. If the stage or id cannot be created, TryGetValue fails and the
                    // conveyor counts as incomplete.
                    bool allEnabledCompleted = CertificateStage.Create(this.Stage)
                           .Bind(stage => CertificateTestId.Create(stage, article.TestLoadId, laneNumber, conveyor.ConveyorNumber))
                           .Bind(id => ValidationStateBuilder.Pure(true)
                               .MapIf(
                                   _ => conveyor.ConfigureDynamicReproducibility,
                                   _ => this.completedDynamicReproducibilityTests.Any(x => x.Id == id))
                               .MapIf(
                                   completed => completed && conveyor.ConfigureDynamicRepeatability,
                                   _ => this.completedDynamicRepeatabilityTests.Any(x => x.Id == id))
                               .MapIf(
                                   completed => completed && conveyor.ConfigureDynamicEccentricity && article.RequiresEccentricityCalibration,
                                   _ => this.completedDynamicEccentricityTests.Any(x => x.Id == id)))
                           .TryGetValue(out var result) && result;

                    if (!allEnabledCompleted)
                    {
                        // The first incomplete conveyor decides the lane; the remaining conveyors
                        // are not examined.
                        return false;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Returns None when no planned conveyor in the lane has any static test configured. It
        /// returns false as soon as one conveyor misses an enabled static test, and true otherwise.
        /// The ids carry no article, so the result is the same for every article.
        /// </summary>
        private Maybe<bool> EvaluateLaneStaticTestingCompletion(
                                                int laneNumber,
                                                TestPlanLaneConfigurationReadModel laneConfiguration,
                                                DeviceSettingsDto deviceSettings)
        {
            // Stays None until some conveyor yields a value. The early return of false relies on
            // the implicit conversion from bool to a Maybe holding false.
            Maybe<bool> staticTesting = Maybe<bool>.None;
            foreach (var conveyor in laneConfiguration.ConveyorConfigurationList)
            {
                // Starts as None. Eccentricity, if configured, sets the value to whether its test
                // exists. EOI and then repeatability run only when configured and the value so far
                // is None or true, so a false stops the later checks. Repeatability needs every
                // range of the conveyor. Example: EOI found gives true; repeatability with one
                // range missing then gives false. TapIf copies any value into staticTesting.
                // Finally counts a successful None or true as complete, and a failed stage or id
                // as incomplete.
                var staticTestCompleted = CertificateStage.Create(this.Stage)
                   .Bind(stage => StaticTestId.Create(stage, laneNumber, conveyor.ConveyorNumber))
                   .Bind(id => ValidationStateBuilder.Pure(Maybe<bool>.None)
                       .MapIf(
                           _ => conveyor.ConfigureStaticEccentricity,
                           _ => Maybe.From(this.completedStaticEccentricityTests.Any(x => x.Id == id)))
                       .MapIf(
                           completed => conveyor.ConfigureStaticEOI && (!completed.HasValue || completed.Value),
                           _ => Maybe.From(this.completedSEOITests.Any(x => x.Id == id)))
                       .MapIf(
                           completed => conveyor.ConfigureStaticRepeatability && (!completed.HasValue || completed.Value),
                           _ => Maybe.From(SrepAllRangesCompleted(deviceSettings, this.Stage, laneNumber, conveyor.ConveyorNumber))))
                   .TapIf(result => result.HasValue, result => staticTesting = result)
                   .Finally(result => result.IsSuccess && (!result.Value.HasValue || result.Value.Value));

                if (!staticTestCompleted)
                {
                    return false;
                }
            }

            // Reached only if no conveyor returned false, so this is None or true, and it reflects
            // the last conveyor that produced a value.
            return staticTesting;
        }

        /// <summary>
        /// True only when the device conveyor with this number exists and each of its ranges has a
        /// completed static repeatability test for this stage and lane. An unknown conveyor gives
        /// false through the null fallback, and a conveyor with no ranges gives true. A range whose
        /// id cannot be created counts as missing. Example: ranges 1 and 2 with only range 1
        /// completed gives false.
        /// </summary>
        private bool SrepAllRangesCompleted(DeviceSettingsDto deviceSettings, string stage, int laneNumber, int conveyorNumber)
        {
            var currentConveyor = deviceSettings.Conveyors.FirstOrDefault(x => x.Number == conveyorNumber);
            var srepAllRangesCompleted = currentConveyor?.Ranges.Select(r => r.Number).All(rangeNumber =>
            {
                return StaticRepeatabilityTestId.Create(stage, laneNumber, conveyorNumber, rangeNumber)
                    .Map(id => this.completedStaticRepeatabilityTests.Any(x => x.Id == id))
                    .TryGetValue(out bool completed) && completed;
            });

            return srepAllRangesCompleted ?? false;
        }

        private ConveyorProgressDto CreateConveyorProgress(TestPlanConveyorConfigurationReadModel testPlanConveyorConfiguration, TestMethodsReadModel testMethodReadModel, ArticleProgressReadModel article, DeviceConveyorSettingsDto conveyor, int laneNumber, string dimansionUom)
        {
            // The static states below take this combined flag instead of their own test flags. If
            // any one static test is configured, all three static states report a real state
            // rather than NA.
            var isStaticTestEnabled = IsStaticTestEnabled(testPlanConveyorConfiguration);

            // Each state is passed on by its Name, so the DTO carries text rather than the
            // TestState value.
            return new ConveyorProgressDto
            {
                ConveyorNumber = conveyor.Number,
                Length = conveyor.Length,
                LengthUnitOfMeasure = dimansionUom,
                DynamicEccentricityTestState = GetDynamicEccentricityConveyorTestState(
                    testPlanConveyorConfiguration.ConfigureDynamicEccentricity,
                    testPlanConveyorConfiguration.ConveyorNumber,
                    laneNumber,
                    article).Name,
                DynamicRepeatabilityTestState = GetDynamicRepeatabilityConveyorTestState(
                    testPlanConveyorConfiguration.ConfigureDynamicRepeatability,
                    testPlanConveyorConfiguration.ConveyorNumber,
                    laneNumber,
                    article).Name,
                DynamicReproducibilityTestState = GetDynamicReproducibilityConveyorTestState(
                    testPlanConveyorConfiguration.ConfigureDynamicReproducibility,
                    testPlanConveyorConfiguration.ConveyorNumber,
                    laneNumber,
                    article).Name,
                StaticEccentricityTestState = GetStaticEccentricityConveyorTestState(
                    isStaticTestEnabled,
                    conveyor.Number,
                    laneNumber).Name,
                StaticEOITestState = GetSEOIConveyorTestState(
                    isStaticTestEnabled,
                    conveyor.Number,
                    laneNumber).Name,
                StaticRepeatabilityTestState = GetStaticRepeatabilityConveyorTestState(
                    isStaticTestEnabled,
                    conveyor.Number,
                    laneNumber,
                    conveyor.Ranges.Select(r => r.Number)).Name,
                IsStaticTestsEnabled = isStaticTestEnabled,
                IsPackageCalibrationEnabled = this.IsPackageCalibrationEnabled(testMethodReadModel, conveyor, laneNumber),
                IsDynamicTestEnabled = IsDynamicTestEnabled(article, conveyor.Number),
            };
        }

        /// <summary>
        /// Returns NA when no static test is enabled. It returns NotStarted when no completed test
        /// matches conveyor, lane and stage name, and only the first match is considered. A test
        /// without an Mpe has nothing to be judged against and reports Completed; otherwise its
        /// result gives Pass or Failed.
        /// </summary>
        private TestState GetStaticEccentricityConveyorTestState(
                                                                 bool isStaticTestEnabled,
                                                                 int conveyorNumber,
                                                                 int laneNumber)
        {
            if (!isStaticTestEnabled)
            {
                return TestState.NA;
            }

            var test = this.completedStaticEccentricityTests.FirstOrDefault(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage);

            if (test == null)
            {
                return TestState.NotStarted;
            }

            if (!test.Setup.Mpe.HasValue)
            {
                return TestState.Completed;
            }

            return test.Results.Result == TestResult.Passed
                ? TestState.Pass
                : TestState.Failed;
        }

        /// <summary>
        /// Returns NA when static tests are disabled and NotStarted when no range has a completed
        /// test. It returns InProgress while some range is missing, and Completed, Pass or Failed
        /// once every range is present. Example: ranges 1, 2 and 3 with tests for 1 and 3 give
        /// InProgress; all three present with an Mpe and one failed result give Failed.
        /// </summary>
        private TestState GetStaticRepeatabilityConveyorTestState(
                                                                  bool isStaticTestEnabled,
                                                                  int conveyorNumber,
                                                                  int laneNumber,
                                                                  IEnumerable<int> rangeNumbers)
        {
            if (!isStaticTestEnabled)
            {
                return TestState.NA;
            }

            var completedTests = this.completedStaticRepeatabilityTests
                .Where(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage);

            if (!completedTests.Any())
            {
                return TestState.NotStarted;
            }

            // An empty range list makes this true as soon as any matching test exists.
            bool allRangesCompleted = rangeNumbers.All(r => completedTests.Any(x => x.Id.RangeNo == r));

            // Only the first matching test's Mpe decides whether a verdict applies. When it has
            // none and every range is done, the state is Completed even if other tests carry an
            // Mpe.
            if (allRangesCompleted && !completedTests.First().Setup.Mpe.HasValue)
            {
                return TestState.Completed;
            }

            if (!allRangesCompleted)
            {
                return TestState.InProgress;
            }

            // Pass requires every matching test to have passed, including any whose range number
            // is not in the conveyor's current ranges.
            return completedTests.All(t => t.Results.Result == TestResult.Passed)
                ? TestState.Pass
                : TestState.Failed;
        }

        /// <summary>
        /// Returns NA when static tests are disabled and NotStarted without a matching completed
        /// SEOI test for conveyor, lane and stage. Otherwise the test's overall result gives Pass
        /// or Failed, unless the indication check below applies.
        /// </summary>
        private TestState GetSEOIConveyorTestState(
                                                   bool isStaticTestEnabled,
                                                   int conveyorNumber,
                                                   int laneNumber)
        {
            if (!isStaticTestEnabled)
            {
                return TestState.NA;
            }

            var test = this.completedSEOITests.FirstOrDefault(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage);

            if (test is null)
            {
                return TestState.NotStarted;
            }

            // A single indication lacking an MPE is enough to report Completed instead of a
            // verdict.
            if (test.Execution.Indications.Any(d => !d.MPE.HasValue))
            {
                return TestState.Completed;
            }

            return test.Results.Result == TestResult.Passed
                ? TestState.Pass
                : TestState.Failed;
        }

        /// <summary>
        /// Returns NA when repeatability is not configured or the article does not use the
        /// conveyor. Unlike the static states, matching also requires the article id. A test
        /// without a systematic-error MPE reports Completed; otherwise its result gives Pass or
        /// Failed.
        /// </summary>
        private TestState GetDynamicRepeatabilityConveyorTestState(
                                                                   bool configureDynamicRepeatability,
                                                                   int conveyorNumber,
                                                                   int laneNumber,
                                                                   ArticleProgressReadModel article)
        {
            if (!configureDynamicRepeatability || !article.ConveyorNumbers.Any(c => c == conveyorNumber))
            {
                return TestState.NA;
            }

            var test = this.completedDynamicRepeatabilityTests
                .FirstOrDefault(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage && d.Id.ArticleId == article.TestLoadId);

            if (test == null)
            {
                return TestState.NotStarted;
            }

            if (!test.Setup.MPESystematicError.HasValue)
            {
                return TestState.Completed;
            }

            return test.Results.Result == TestResult.Passed
                ? TestState.Pass
                : TestState.Failed;
        }

        private TestState GetDynamicEccentricityConveyorTestState(
                                                                  bool configureDynamicEccentricity,
                                                                  int conveyorNumber,
                                                                  int laneNumber,
                                                                  ArticleProgressReadModel article)
        {
            // Also NA when the article does not require eccentricity calibration, the same
            // condition EvaluateLaneDynamicTestingCompletion applies before looking for this test.
            if (!configureDynamicEccentricity || !article.RequiresEccentricityCalibration || !article.ConveyorNumbers.Any(c => c == conveyorNumber))
            {
                return TestState.NA;
            }

            var test = this.completedDynamicEccentricityTests
                .FirstOrDefault(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage && d.Id.ArticleId == article.TestLoadId);

            if (test == null)
            {
                return TestState.NotStarted;
            }

            // A verdict applies only when a tolerance is set, and it is taken from the
            // observed-error result rather than an overall result.
            if (!test.Setup.Tolerance.HasValue)
            {
                return TestState.Completed;
            }

            return test.Results.ObservedError.Result == TestResult.Passed
                ? TestState.Pass
                : TestState.Failed;
        }

        /// <summary>
        /// Returns NA when reproducibility is not configured or the article does not use the
        /// conveyor. It never yields Pass or Failed: a matching completed test is always reported
        /// as Completed.
        /// </summary>
        private TestState GetDynamicReproducibilityConveyorTestState(
                                                                     bool configureDynamicReproducibility,
                                                                     int conveyorNumber,
                                                                     int laneNumber,
                                                                     ArticleProgressReadModel article)
        {
            if (!configureDynamicReproducibility || !article.ConveyorNumbers.Any(c => c == conveyorNumber))
            {
                return TestState.NA;
            }

            var test = this.completedDynamicReproducibilityTests
                .FirstOrDefault(d => d.Id.ConveyorNumber == conveyorNumber && d.Id.LaneNumber == laneNumber && d.Id.Stage.Name == this.Stage && d.Id.ArticleId == article.TestLoadId);

            if (test == null)
            {
                return TestState.NotStarted;
            }

            return TestState.Completed;
        }

        private static bool IsStaticTestEnabled(TestPlanConveyorConfigurationReadModel testPlanConveyorConfiguration)
        {
            // True when any of the three static tests is configured, so static states are shown
            // even when only one of them is planned.
            return testPlanConveyorConfiguration.ConfigureStaticRepeatability ||
                   testPlanConveyorConfiguration.ConfigureStaticEOI ||
                   testPlanConveyorConfiguration.ConfigureStaticEccentricity;
        }

        /// <summary>
        /// Always true when a non-AWI control instrument is used. Otherwise it is true only for the
        /// lane and conveyor named as the test-load position, and only once every range of that
        /// conveyor has completed static repeatability for the current stage. Example: with the
        /// test load at lane 2, conveyor 1, lane 1 conveyor 1 is false regardless of tests.
        /// </summary>
        private bool IsPackageCalibrationEnabled(TestMethodsReadModel testMethodReadModel, DeviceConveyorSettingsDto conveyor, int laneNumber)
        {
            return testMethodReadModel.UseNonAWIControlInstrument
                   || ((conveyor.Number == testMethodReadModel.ConveyorTestLoad)
                       && laneNumber == testMethodReadModel.LaneTestLoad
                       && IsStaticCalibrated(conveyor.Number, laneNumber, conveyor));
        }

        /// <summary>
        /// Merges the three per-article dynamic status summaries for the current stage into one
        /// status and one list of incomplete positions.
        /// </summary>
        private async Task<ArticleTestStatusDto> GetArticleTestStatus(string articleId, CancellationToken cancellationToken)
        {
            var testStatusList = new List<ArticleTestStatus>();
            var repeatabilityStatus = await this._progressRepository.GetDynamicRepeatabilityTestStatus(articleId, this.Stage, cancellationToken).ConfigureAwait(false);
            var reproducibilityStatus = await this._progressRepository.GetDynamicReproducibilityTestStatus(articleId, this.Stage, cancellationToken).ConfigureAwait(false);
            var eccentricityStatus = await this._progressRepository.GetDynamicEccentricityTestStatus(articleId, this.Stage, cancellationToken).ConfigureAwait(false);

            // NA statuses are left out, so a test kind that does not apply to the article cannot
            // hold its status back.
            if (reproducibilityStatus.Status != ArticleTestStatus.NA)
            {
                testStatusList.Add(reproducibilityStatus.Status);
            }

            if (repeatabilityStatus.Status != ArticleTestStatus.NA)
            {
                testStatusList.Add(repeatabilityStatus.Status);
            }

            if (eccentricityStatus.Status != ArticleTestStatus.NA)
            {
                testStatusList.Add(eccentricityStatus.Status);
            }

            // Gives Completed when every remaining status is Completed, NotStarted when all are
            // NotStarted, and InProgress otherwise, so Completed plus NotStarted gives InProgress.
            // If all three are NA the list is empty, the first All holds vacuously, and the
            // article reports Completed.
            var articleTestStatus = testStatusList.All(d => d == ArticleTestStatus.Completed) ? ArticleTestStatus.Completed :
                                    testStatusList.All(d => d == ArticleTestStatus.NotStarted) ? ArticleTestStatus.NotStarted : ArticleTestStatus.InProgress;

            // Positions are gathered from all three summaries, including those whose status is NA,
            // and Distinct removes repeats.
            var incompletePositions =
                       new[] { reproducibilityStatus, repeatabilityStatus, eccentricityStatus }
                                   .SelectMany(x => x.IncompletePositions)
                                   .Distinct()
                                   .ToArray();

            return new ArticleTestStatusDto
            {
                Status = articleTestStatus.Name,
                IsCompleted = articleTestStatus == ArticleTestStatus.Completed,
                IncompletePositions = incompletePositions,
            };
        }

        /// <summary>
        /// Determines if a given position has completed entering the correct values for its current stage.
        /// </summary>
        /// <param name="conveyorNumber">conveyorNumber.</param>
        /// <param name="laneNumber">laneNumber.</param>
        /// <param name="conveyor">conveyor.</param>
        /// <returns>isCalibrated.</returns>
        private bool IsStaticCalibrated(
                                        int conveyorNumber,
                                        int laneNumber,
                                        DeviceConveyorSettingsDto conveyor)
        {
            // Same check as SrepAllRangesCompleted, except the conveyor settings are passed in, so
            // there is no lookup by number. A conveyor with no ranges counts as calibrated, and a
            // range whose id cannot be created counts as not completed.
            var repeatableTestsCompleted = conveyor.Ranges.All(
                r =>
            {
                return StaticRepeatabilityTestId.Create(this.Stage, laneNumber, conveyorNumber, r.Number)
                    .Map(id => this.completedStaticRepeatabilityTests.Any(x => x.Id == id))
                    .TryGetValue(out bool result) && result;
            });

            return repeatableTestsCompleted;
        }

        private static bool IsDynamicTestEnabled(ArticleProgressReadModel article, int conveyorNumber)
        {
            // Dynamic tests are enabled only on conveyors the article uses, and only after the
            // article is calibrated.
            return article.ConveyorNumbers.Contains(conveyorNumber) && article.IsCalibrated;
        }
    }
}
