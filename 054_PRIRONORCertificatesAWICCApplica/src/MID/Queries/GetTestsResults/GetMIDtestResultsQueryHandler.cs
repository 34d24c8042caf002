/*
 * Builds a pass/fail summary of weighing tests for every lane and conveyor pair by reading all
 * stored dynamic and static test records at once, along with the dynamic test load definition, the
 * method selection and the certificate. The handler then walks lanes and conveyors from the device
 * settings and produces one item per pair. For each item it computes three strings: a dynamic
 * status, a static status, and an overall status merged from the first two. Every status is a
 * string taken from TestResult or TestState names. Lookups match on the lane and conveyor numbers
 * in each record's Id, and the first match wins.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetTestsResults
{
    /// <summary>
    /// Serves GetMIDTestResultsQuery with a read-only list of per lane and conveyor status items.
    /// </summary>
    public class GetMIDtestResultsQueryHandler : IRequestHandler<GetMIDTestResultsQuery, IReadOnlyCollection<MIDTestItemDto>>
    {
        /// <summary>
        /// Each dependency below is only read, and each is called exactly once per Handle call.
        /// </summary>
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTest;

        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTest;

        private readonly IDeviceSettingsService _deviceSettingsService;

        private readonly IStaticEccentricityRepository _staticEccentricityRepository;

        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;

        private readonly ISEOITestRepository _sEOITestRepository;

        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;

        private readonly IMethodSelectionRepository _methodSelectionRepository;

        private readonly ICertificateRepository _certificateRepository;

        /// <summary>
        /// All nine dependencies are required, and a null one throws ArgumentNullException when the
        /// handler is built.
        /// </summary>
        public GetMIDtestResultsQueryHandler(
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTest,
            IDynamicEccentricityTestRepository dynamicEccentricityTest,
            IDeviceSettingsService deviceSettingsService,
            IStaticEccentricityRepository staticEccentricityRepository,
            IStaticRepeatabilityRepository staticRepeatabilityRepository,
            ISEOITestRepository sEOITestRepository,
            IDynamicTestLoadRepository dynamicTestLoadRepository,
            IMethodSelectionRepository methodSelectionRepository,
            ICertificateRepository certificateRepository)
        {
            _dynamicRepeatabilityTest = dynamicRepeatabilityTest ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTest));
            _dynamicEccentricityTest = dynamicEccentricityTest ?? throw new ArgumentNullException(nameof(dynamicEccentricityTest));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        /// <summary>
        /// The request's contents are never read, so the result depends only on stored data and
        /// device settings.
        /// </summary>
        public async Task<IReadOnlyCollection<MIDTestItemDto>> Handle(GetMIDTestResultsQuery request, CancellationToken cancellationToken)
        {
            // All nine reads start before anything is awaited, so they can run concurrently.
            var devSettingsTask = _deviceSettingsService.GetDeviceSettings(cancellationToken);
            var dynRepTestsTask = _dynamicRepeatabilityTest.GetAllAsync(cancellationToken);
            var dynEccTestsTask = _dynamicEccentricityTest.GetAllAsync(cancellationToken);
            var staEccTestsTask = _staticEccentricityRepository.GetAllAsync(cancellationToken);
            var staRepTestsTask = _staticRepeatabilityRepository.GetAllAsync(cancellationToken);
            var staEOITestsTask = _sEOITestRepository.GetAllAsync(cancellationToken);
            var dynTestLoadTask = _dynamicTestLoadRepository.GetAsync(cancellationToken);
            var methodSelectionTask = _methodSelectionRepository.GetAsync(cancellationToken);
            var certificateRepositoryTask = _certificateRepository.GetAsync(cancellationToken);

            // Only seven of the tasks are passed to WhenAll; the method selection and certificate
            // tasks are awaited on their own further down.
            await Task.WhenAll(devSettingsTask,
                               dynEccTestsTask,
                               dynRepTestsTask,
                               staEccTestsTask,
                               staRepTestsTask,
                               staEOITestsTask,
                               dynTestLoadTask).ConfigureAwait(false);

            // Device settings are used as returned, with no fallback, because lane and conveyor
            // counts come from them.
            var devSettingsResult = await devSettingsTask.ConfigureAwait(false);
            // A missing test collection becomes an empty list, so every lane and conveyor is then
            // treated as having no record of that test.
            ReadOnlyCollection<DynamicRepeatabilityTest> dynRepTests = (await dynRepTestsTask.ConfigureAwait(false)).ValueOr(() => new List<DynamicRepeatabilityTest>().AsReadOnly());
            ReadOnlyCollection<DynamicEccentricityTest> dynEccTests = (await dynEccTestsTask.ConfigureAwait(false)).ValueOr(() => new List<DynamicEccentricityTest>().AsReadOnly());
            ReadOnlyCollection<StaticEccentricityTest> staEccTests = (await staEccTestsTask.ConfigureAwait(false)).ValueOr(() => new List<StaticEccentricityTest>().AsReadOnly());
            ReadOnlyCollection<StaticRepeatabilityTest> staRepTests = (await staRepTestsTask.ConfigureAwait(false)).ValueOr(() => new List<StaticRepeatabilityTest>().AsReadOnly());
            ReadOnlyCollection<SEOITest> staEOITests = (await staEOITestsTask.ConfigureAwait(false)).ValueOr(() => new List<SEOITest>().AsReadOnly());
            // The load definition, method selection and certificate are required; if any is
            // absent, the fallback throws ArgumentNullException naming the task variable.
            DynamicTestLoadDefinition dynTestLoad = (await dynTestLoadTask.ConfigureAwait(false)).ValueOr(() => throw new ArgumentNullException(nameof(dynTestLoadTask)));
            MethodSelectionEssence methodSelection = (await methodSelectionTask.ConfigureAwait(false)).ValueOr(() => throw new ArgumentNullException(nameof(methodSelectionTask)));
            InitialCertificate certificate = (await certificateRepositoryTask.ConfigureAwait(false)).ValueOr(() => throw new ArgumentNullException(nameof(certificateRepositoryTask)));
            // The device type decides which eccentricity results count toward the dynamic status.
            var deviceType = certificate.Device.DeviceType;

            var result = new List<MIDTestItemDto>();

            // Lanes and conveyors are numbered from 1 so they match the numbers stored in test
            // Ids. For example, 2 lanes and 3 conveyors give six items in the order (1,1), (1,2),
            // (1,3), (2,1), (2,2), (2,3). A zero count for either gives an empty list.
            for (int ln = 1; ln <= devSettingsResult.NumberOfLanes; ln++)
            {
                for (int ms = 1; ms <= devSettingsResult.Conveyors.Count; ms++)
                {
                    result.Add(CreateTestItem(ln, ms));
                }
            }

            return result;

            // This local function captures the collections loaded above, so each item reuses them
            // without reading the repositories again.
            MIDTestItemDto CreateTestItem(int laneNumber, int conveyorNumber)
            {
                var dynamicTestResult = CombineDynamicTestResult(dynRepTests, dynEccTests, dynTestLoad, laneNumber, conveyorNumber, methodSelection.MID, deviceType);
                var staticTestResult = CombineStaticTestResult(staEccTests, staRepTests, staEOITests, methodSelection, laneNumber, conveyorNumber);

                var overallTestResult = CombineOverallTestResult(dynamicTestResult, staticTestResult);
                return new MIDTestItemDto
                {
                    Lane = laneNumber,
                    Conveyor = conveyorNumber,
                    DynamicTestsState = dynamicTestResult,
                    StaticTestsState = staticTestResult,
                    OverallTestsState = overallTestResult,
                };
            }
        }

        /// <summary>
        /// Merges the two statuses in this order. If both are NA, the result is NA. If each is NA
        /// or NotStarted, the result is NotStarted. If either is anything other than Passed, NA or
        /// NotStarted, the result is Failed. Otherwise it is Passed. For example, a dynamic status
        /// of Passed with a static status of NotStarted skips the first two checks, is not flagged
        /// by the third, and returns Passed.
        /// </summary>
        private static string CombineOverallTestResult(string dynTestRes, string staTestRes)
        {
            if (dynTestRes == TestResult.NA.DisplayName && staTestRes == TestResult.NA.DisplayName)
                return TestResult.NA.DisplayName;

            if (dynTestRes == TestResult.NA.DisplayName || dynTestRes == TestState.NotStarted.Name)
            {
                if (staTestRes == TestResult.NA.DisplayName || staTestRes == TestState.NotStarted.Name)
                {
                    return TestState.NotStarted.Name;
                }
            }

            // The inputs carry the Name of Passed or Failed and the DisplayName of NA, as produced
            // by the two combine methods, so these comparisons must use the same members.
            if (dynTestRes != TestResult.Passed.Name && dynTestRes != TestResult.NA.DisplayName && dynTestRes != TestState.NotStarted.Name ||
                staTestRes != TestResult.Passed.Name && staTestRes != TestResult.NA.DisplayName && staTestRes != TestState.NotStarted.Name)
            {
                return TestResult.Failed.DisplayName;
            }

            return TestResult.Passed.DisplayName;
        }

        private static string CombineDynamicTestResult(ReadOnlyCollection<DynamicRepeatabilityTest> dynRepTests, ReadOnlyCollection<DynamicEccentricityTest> dynEccTests, DynamicTestLoadDefinition dynamicTestLoad, int laneNumber, int conveyorNumber, bool midEnabled, DeviceType deviceType)
        {
            // Results may be null even when a matching repeatability test exists; either case
            // counts as not run.
            DynamicRepeatabilityTestResult dynRepRes = dynRepTests.FirstOrDefault(c => c.Id.LaneNumber == laneNumber && c.Id.ConveyorNumber == conveyorNumber)?.Results;
            var dynEccRes = dynEccTests.FirstOrDefault(c => c.Id.LaneNumber == laneNumber && c.Id.ConveyorNumber == conveyorNumber);

            // With no repeatability results, the status is NotStarted only if some article in the
            // load definition lists this conveyor, whatever the lane; otherwise it is NA. A null
            // Articles list or a null Conveyors list counts as not listed.
            if (dynRepRes == null)
            {
                var isNotStarted = dynamicTestLoad.Articles?.Any(x => x.Conveyors?.Any(num => num == conveyorNumber) == true);
                if (isNotStarted != true)
                    return TestResult.NA.DisplayName;
                return TestState.NotStarted.Name;
            }

            bool testsPassed = true;
            // When MID is enabled and the MID result is not NA, both MIDResult and Result must be
            // Passed. Otherwise Result alone decides. For example, MIDResult Passed with Result
            // Failed yields Failed.
            testsPassed &= (midEnabled && dynRepRes.MIDResult != TestResult.NA ? dynRepRes.MIDResult == TestResult.Passed && dynRepRes.Result == TestResult.Passed ? TestResult.Passed : TestResult.Failed : dynRepRes.Result) == TestResult.Passed;
            // For checkweighers, eccentricity counts only when the setup has no tolerance value,
            // and then all four left and right standard deviation and systematic error results
            // must pass. With a tolerance set, eccentricity has no effect here.
            if (deviceType == DeviceType.CheckWeigher && dynEccRes != null)
            {
                if (!dynEccRes.Setup.Tolerance.HasValue)
                {
                    testsPassed &= dynEccRes.Results.LeftStandardDeviationResult == TestResult.Passed;
                    testsPassed &= dynEccRes.Results.LeftSystematicErrorResult == TestResult.Passed;
                    testsPassed &= dynEccRes.Results.RightStandardDeviationResult == TestResult.Passed;
                    testsPassed &= dynEccRes.Results.RightSystematicErrorResult == TestResult.Passed;
                }
            }
            // For catchweighers, only the observed error result of the eccentricity test counts.
            if (deviceType == DeviceType.CatchWeigher && dynEccRes != null)
            {
                testsPassed &= dynEccRes.Results.ObservedError.Result == TestResult.Passed;
            }
            // Name is returned rather than DisplayName, which is what CombineOverallTestResult
            // compares Passed against.
            if (!testsPassed)
                return TestResult.Failed.Name;
            return TestResult.Passed.Name;
        }

        /// <summary>
        /// Computes the static status for one lane and conveyor from the method selection and the
        /// stored static test records.
        /// </summary>
        private static string CombineStaticTestResult(ReadOnlyCollection<StaticEccentricityTest> staEccTests, ReadOnlyCollection<StaticRepeatabilityTest> staRepTests, ReadOnlyCollection<SEOITest> staEOITests, MethodSelectionEssence methodSelection, int laneNumber, int conveyorNumber)
        {
            // Static status is NA unless the test plan matrix has an entry for this lane and
            // conveyor with at least one static test configured: eccentricity, EOI or
            // repeatability.
            if (!methodSelection.TestPlanMatrix.Value.LaneConfigurationList.Where(x => x.LaneNumber == laneNumber).Any(c => c.ConveyorConfigurationList.Any(a => a.ConveyorNumber == conveyorNumber && (a.ConfigureStaticEccentricity || a.ConfigureStaticEOI || a.ConfigureStaticRepeatability))))
                return TestResult.NA.DisplayName;

            bool testsPassed = true;

            // Each static test kind is looked up separately, so any subset of them may exist for a
            // pair.
            var staEccTest = staEccTests.FirstOrDefault(c => c.Id.LaneNumber == laneNumber && c.Id.ConveyorNumber == conveyorNumber);
            var staRepTest = staRepTests.FirstOrDefault(c => c.Id.LaneNumber == laneNumber && c.Id.ConveyorNumber == conveyorNumber);
            var staEOITest = staEOITests.FirstOrDefault(c => c.Id.LaneNumber == laneNumber && c.Id.ConveyorNumber == conveyorNumber);

            // Static tests are configured, but no record of any kind exists yet.
            if (staEccTest == null && staRepTest == null && staEOITest == null)
                return TestState.NotStarted.Name;

            // Only recorded tests are checked; absent ones are skipped. So one passed test with
            // the other two never run still yields Passed.
            if (staEccTest != null)
            {
                testsPassed &= staEccTest.Results.Result == TestResult.Passed;
            }
            if (staRepTest != null)
            {
                testsPassed &= staRepTest.Results.Result == TestResult.Passed;
            }
            if (staEOITest != null)
            {
                testsPassed &= staEOITest.Results.Result == TestResult.Passed;
            }

            // As in the dynamic path, Name is returned for both Passed and Failed.
            if (!testsPassed)
                return TestResult.Failed.Name;
            return TestResult.Passed.Name;
        }
    }
}
