/*
 * Holds the planned test loads of a static weighing test on one conveyor, with the number of test
 * points requested, and builds or rebuilds that load list from device settings. Generated loads
 * are spread evenly from zero to the conveyor's maximum capacity, and each is fitted to a range
 * suggested by the test load series service and to the device resolution. In MID mode the rising
 * loads are followed by a mirrored falling sequence. Create and RecreateTestPoints both go through
 * CreateTestPoints, while SetSetupData and SetTestLoad start from values entered in a candidate.
 * The validation methods only report errors, and RecreateTestPoints and SetSetupData replace the
 * count and list only on success.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using CandidateValidationResult =
        DDD.Core.Domain.Validation.IValidationState;
    using Candidates;
    using Common.Services;
    using Common.ValueObjects;
    using DDD.Core.Domain;
    using DDD.Core.Domain.Validation;
    using DDD.Core.Domain.Validation.Fluent;
    using MediatR;
    using Services.Devices;
    using Shared;
    using Shared.Types;

    /// <summary>
    /// The setters are private, so the count and list are replaced only by RecreateTestPoints and
    /// SetSetupData. SetTestLoad changes a single load inside the existing list instead.
    /// </summary>
    public class SEOITestSetup : ValueObject
    {
        /// <summary>
        /// Upper bound for the requested number of test points, enforced by
        /// ValidateNumberOfTestPoints. With MID mirroring this allows at most 2 × 5 − 1 = 9 loads.
        /// </summary>
        private const int MaximumNumberOfWeighings = 5;
        public int NumberOfTestPoints { get; private set; }

        public IReadOnlyCollection<SEOITestLoad> TestLoadList { get; private set; }

        /// <summary>
        /// Number of loads in a MID setup: the n rising points plus n − 1 falling points that
        /// mirror all but the top one. For example, 3 gives 5 loads: positions 1, 2, 3 going up,
        /// then 4 and 5 going down.
        /// </summary>
        public static int GetMIDTestPointsNumber(int numberOfTestPoints) =>
            2 * numberOfTestPoints - 1;

        /// <summary>
        /// Returns the validation state from CreateTestPoints unchanged on failure. On success it
        /// wraps the generated list together with the requested count.
        /// </summary>
        internal static async Task<Result<SEOITestSetup, CandidateValidationResult>> Create(
            int numberOfTestPoints,
            int conveyorNumber,
            bool isMID,
            ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService)
        {
            return await CreateTestPoints(
                        numberOfTestPoints,
                        conveyorNumber,
                        isMID,
                        testLoadSeriesService,
                        deviceSettingsService)
                    .Map(c => new SEOITestSetup(c, numberOfTestPoints))
                    .ConfigureAwait(false);
        }

        public SEOITestSetup(IReadOnlyCollection<SEOITestLoad> testLoadList, int numberOfTestPoints)
        {
            this.TestLoadList = testLoadList;
            this.NumberOfTestPoints = numberOfTestPoints;
        }

        /// <summary>
        /// Leaves the count at 0 and the list null. The public constructor and the mutating methods
        /// are what fill them.
        /// </summary>
        private SEOITestSetup()
        {
        }

        internal Task<Result<Unit, CandidateValidationResult>> RecreateTestPoints(
            int numberOfTestPoints,
            int conveyorNumber,
            bool isMID,
            ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService)
        {
            // Both taps run only when generation succeeds, so on failure the current list and
            // count stay as they were. The list is assigned before the count.
            Task<Result<List<SEOITestLoad>, CandidateValidationResult>> result =
                CreateTestPoints(
                        numberOfTestPoints,
                        conveyorNumber,
                        isMID,
                        testLoadSeriesService,
                        deviceSettingsService)
                    .Tap(points => TestLoadList = points)
                    .Tap(() => NumberOfTestPoints = numberOfTestPoints);

            // AsUnit drops the list from the success value and keeps only success or the
            // validation errors.
            return ValidationStateBuilder.AsUnit(result);
        }

        public static async Task<Result<List<SEOITestLoad>, CandidateValidationResult>> CreateTestPoints(
            int numberOfTestPoints,
            int conveyorNumber,
            bool isMID,
            ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService)
        {
            // The range check runs first. If it fails, Bind skips the lambda, so no device
            // settings are read and no loads are built.
            Task<Result<List<SEOITestLoad>, CandidateValidationResult>> testPoints = ValidateNumberOfTestPoints(
                    numberOfTestPoints)
                .Bind(async x =>
                {
                    // A missing capacity becomes 0 through GetValueOrDefault below, which makes
                    // every target value 0.
                    decimal? conveyorMaxCapacity = await deviceSettingsService
                        .GetConveyorMaxCapacity(conveyorNumber).ConfigureAwait(false);
                    string massUnitOfMeasure =
                        (await deviceSettingsService
                            .GetDeviceSettings()
                            .ConfigureAwait(false))
                        .MassUnitOfMeasure;
                    var testLoads = new List<SEOITestLoad>();

                    Result<List<SEOITestLoad>, CandidateValidationResult> result = ValidationStateBuilder.Pure<List<SEOITestLoad>>();
                    // Positions run from 1 to n. Each load is built even after an earlier one has
                    // failed, so all errors are gathered. Only successful loads are added to
                    // testLoads, and result keeps its list-typed value while it collects errors.
                    for (int i = 1; i < numberOfTestPoints + 1; i++)
                    {
                        Result<SEOITestLoad, CandidateValidationResult> testLoadResult =
                            await MassUnitOfMeasure
                                .Create(massUnitOfMeasure)
                                .Bind(async uom => await CreateTestLoad(i, numberOfTestPoints,
                                    conveyorMaxCapacity.GetValueOrDefault(), conveyorNumber, null,
                                    uom, testLoadSeriesService, deviceSettingsService)
                                    .ConfigureAwait(false))
                                .ConfigureAwait(false);

                        testLoadResult.Tap(testLoads.Add);
                        result = ValidationStateBuilder.Combine(result, testLoadResult,
                            ValidationStateBuilder.Fst);
                    }

                    // Mirroring runs only when every rising load succeeded. It reads testLoads by
                    // index and relies on index k holding position k + 1.
                    if (isMID && result.IsSuccess)
                    {
                        var decreasingItems = new List<SEOITestLoad>();

                        // Walks back from the second-highest rising load to the first and skips
                        // the top one. For n = 3, index 1 (position 2) becomes position 4, then
                        // index 0 (position 1) becomes position 5.
                        for (int i = numberOfTestPoints - 2; i >= 0; i--)
                        {
                            Result<SEOITestLoad, CandidateValidationResult> testLoadResult =
                                MassUnitOfMeasure
                                    .Create(massUnitOfMeasure)
                                    .Bind(uom => CreateDecreasingTestLoad(numberOfTestPoints, testLoads[i]));

                            testLoadResult.Tap(decreasingItems.Add);
                            result = ValidationStateBuilder.Combine(result, testLoadResult,
                                ValidationStateBuilder.Fst);
                        }

                        // Rising loads come first and falling ones after, so list order matches
                        // position order.
                        testLoads = testLoads.Concat(decreasingItems).ToList();
                    }

                    // On failure, result carries the errors. On success its own value is not used,
                    // and the locally built list is returned through the implicit success
                    // conversion.
                    return result.IsFailure ? result : testLoads;
                });

            return await testPoints.ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the list from loads entered in the candidate rather than from generated
        /// targets. Each load keeps its own position, entered value and chosen weights.
        /// </summary>
        public async Task<Result<Unit, CandidateValidationResult>> SetSetupData(
            Candidates.SEOITestSetupCandidate candidate,
            int conveyorNumber,
            IDeviceSettingsService deviceSettingsService,
            ITestLoadSeriesService testLoadSeriesService)
        {
            return await ValidationStateBuilder.Pure()
                .Bind(async unit =>
                {
                    decimal? conveyorMaxCapacity =
                        await deviceSettingsService
                            .GetConveyorMaxCapacity(conveyorNumber)
                            .ConfigureAwait(false);
                    string massUnitOfMeasure = (await deviceSettingsService.GetDeviceSettings()
                        .ConfigureAwait(false)).MassUnitOfMeasure;
                    var testLoads = new List<SEOITestLoad>();

                    // If the mass unit cannot be created, that failure is returned before any load
                    // is built and the setup is left unchanged.
                    return await MassUnitOfMeasure
                        .Create(massUnitOfMeasure)
                        .Bind(async uom =>
                        {
                            // Each load's result is combined, so every load's errors are reported
                            // together. The count and the list are replaced only when every
                            // candidate load was created; on failure both keep their previous values.
                            Result<Unit, CandidateValidationResult> result = ValidationStateBuilder.Pure();
                            foreach (SEOITestLoadCandidate testLoad in candidate.TestLoadList)
                            {
                                Result<SEOITestLoad, CandidateValidationResult> testLoadResult =
                                    await CreateTestLoad(testLoad.Position, testLoad.TestLoad.TestLoad.RoundedValue,
                                        conveyorMaxCapacity.GetValueOrDefault(),
                                        conveyorNumber, testLoad.TestLoad.UsedWeights, uom, deviceSettingsService,
                                        testLoadSeriesService)
                                    .ConfigureAwait(false);

                                testLoadResult.Tap(tl => testLoads.Add(tl));
                                result = ValidationStateBuilder.Combine(result, testLoadResult,
                                    ValidationStateBuilder.Fst);
                            }

                            return result.Tap(() =>
                            {
                                NumberOfTestPoints = candidate.NumberOfTestPoints;
                                TestLoadList = testLoads;
                            });
                        })
                        .ConfigureAwait(false);
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Both bound checks add their errors independently to one state. With 0, only the "greater
        /// than 0" check fails; with 6, only the upper bound fails; 1 to 5 pass.
        /// </summary>
        public static Result<Unit, CandidateValidationResult> ValidateNumberOfTestPoints(
            int numberOfTestPoints)
        {
            return ValidationStateBuilder.AppendErrors(
                ValidationStateBuilder.AppendErrors(
                    ValidationStateBuilder.Pure(),
                    numberOfTestPoints
                        .RequireArgument(nameof(NumberOfTestPoints))
                        .LessThanOrEqualTo(MaximumNumberOfWeighings)
                        .Errors),
                numberOfTestPoints
                    .RequireArgument(nameof(NumberOfTestPoints))
                    .GreaterThan(0)
                    .Errors);
        }

        public static Result<Unit, CandidateValidationResult> ValidateNumberOfTestPoints(
            Candidates.SEOITestSetupCandidate candidate,
            bool isMID)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            // Checks that the candidate holds exactly as many loads as its count implies: n
            // normally, or 2n − 1 in MID mode. For example, a count of 4 with MID needs 7 loads.
            Result<Unit, CandidateValidationResult> result = ValidationStateBuilder.AppendErrors(
                ValidationStateBuilder.Pure(),
                (isMID ? GetMIDTestPointsNumber(candidate.NumberOfTestPoints) : candidate.NumberOfTestPoints)
                    .RequireArgument(nameof(NumberOfTestPoints))
                    .Equal(candidate.TestLoadList.Count)
                    .Errors);

            // Combines the length check with the 1–5 range check on the same count, so both kinds
            // of error can be reported together.
            return ValidationStateBuilder.Combine(result,
                ValidateNumberOfTestPoints(candidate.NumberOfTestPoints), ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// Generates the load for one position from an evenly spaced target, then fits it to the
        /// suggested range and the device resolution. weightIds is passed straight through and is
        /// null when called from CreateTestPoints.
        /// </summary>
        private static async Task<Result<SEOITestLoad, CandidateValidationResult>> CreateTestLoad(
            int position,
            int numberOfTestPoints,
            decimal conveyorMaxCapacity,
            int conveyorNumber,
            IReadOnlyCollection<WeightId> weightIds,
            MassUnitOfMeasure massUnitOfMeasure,
            ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService)
        {
            // Positions 1 to 3 use the Eoi series; higher positions use F.
            TestLoadSeriesTypes testLoadSeries =
                position <= 3
                    ? TestLoadSeriesTypes.Eoi
                    : TestLoadSeriesTypes.F;

            // Position 1 is always 0, which also keeps a single-point setup (n = 1) from dividing
            // by n − 1 = 0. With capacity 100 and n = 3, positions 1, 2 and 3 target 0, 50 and
            // 100.
            decimal targetValue = position == 1
                ? 0
                : conveyorMaxCapacity * (position - 1) / (numberOfTestPoints - 1);

            (decimal value, decimal lowerLimit, decimal upperLimit) =
                await testLoadSeriesService.GetSuggestedTestLoadRange(targetValue, conveyorMaxCapacity,
                    testLoadSeries, massUnitOfMeasure).ConfigureAwait(false);

            // Resolution is requested at the suggested value returned above, not at the raw
            // target.
            decimal resolution = await deviceSettingsService.GetResolution(conveyorNumber, value,
                AwiccTestType.Static).ConfigureAwait(false);

            // The suggested value is kept with as many decimals as the position of the
            // resolution's last non-zero fractional digit.
            var roundedValue = new Numeric(value,
                resolution.GetLastSignificantNonZeroFractionalDigitPosition());

            RangedNumeric rangedValue = RangedNumeric.Create(roundedValue, (decimal?)lowerLimit, upperLimit, resolution,
                resolution);

            return SEOITestLoad.Create(rangedValue, position, weightIds);
        }

        /// <summary>
        /// Copies the value and weights of a rising load and reflects its position about the top as
        /// 2n − old position. For example, with n = 4, position 3 becomes 5 and position 1 becomes
        /// 7.
        /// </summary>
        private static Result<SEOITestLoad, CandidateValidationResult> CreateDecreasingTestLoad(
            int numberOfTestPoints,
            SEOITestLoad increasingTestLoad)
        {
            if (increasingTestLoad == null) throw new ArgumentNullException(nameof(increasingTestLoad));

            return SEOITestLoad.Create(increasingTestLoad.Value,
                2 * numberOfTestPoints - increasingTestLoad.Position, increasingTestLoad.WeightIds);
        }

        /// <summary>
        /// Updates one existing load in place, so the list keeps its size and the count is not
        /// touched.
        /// </summary>
        public async Task<Result<Unit, CandidateValidationResult>> SetTestLoad(
            Candidates.SEOITestLoadCandidate testLoadCandidate,
            int conveyorNumber,
            MassUnitOfMeasure massUnitOfMeasure,
            ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService,
            ISpecificationFactory specificationFactory)
        {
            if (deviceSettingsService == null) throw new ArgumentNullException(nameof(deviceSettingsService));
            if (testLoadCandidate == null) throw new ArgumentNullException(nameof(testLoadCandidate));

            decimal? conveyorMaxCapacity =
                await deviceSettingsService.GetConveyorMaxCapacity(conveyorNumber).ConfigureAwait(false);

            // Resolution is looked up at the value entered in the candidate, not at the load's
            // current value.
            decimal resolution = await deviceSettingsService.GetResolution(conveyorNumber,
                testLoadCandidate.TestLoad.TestLoad.RoundedValue, AwiccTestType.Static).ConfigureAwait(false);

            // Single throws if no load, or more than one, has the candidate's position. The
            // matched load's SetValue performs the validation and the update.
            return await TestLoadList.Single(d => d.Position == testLoadCandidate.Position)
                .SetValue(testLoadCandidate, conveyorMaxCapacity.GetValueOrDefault(), resolution,
                    conveyorNumber, massUnitOfMeasure, testLoadSeriesService, deviceSettingsService,
                    specificationFactory).ConfigureAwait(false);
        }

        /// <summary>
        /// Collects errors from every entered load and from the count checks into one state, so all
        /// of them are reported at once. Nothing on the setup is changed.
        /// </summary>
        internal static async Task<Result<Unit, CandidateValidationResult>> Validate(
            Candidates.SEOITestSetupCandidate candidate,
            int conveyorNumber,
            bool isMID,
            IDeviceSettingsService deviceSettingsService, ISpecificationFactory specificationFactory)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            Result<Unit, CandidateValidationResult> result = ValidationStateBuilder.Pure();

            // The per-load checks are awaited first, and the count checks are then combined with
            // their result.
            Result<LinkedList<Unit>, CandidateValidationResult> loadsResult =
                await ValidateTestLoads(candidate, conveyorNumber, deviceSettingsService, specificationFactory).ConfigureAwait(false);

            return ValidationStateBuilder.AsUnit(
                ValidationStateBuilder.Combine(ValidationStateBuilder.Combine(result, loadsResult,
                        ValidationStateBuilder.Ignore),
                    ValidateNumberOfTestPoints(candidate, isMID),
                    ValidationStateBuilder.Ignore));
        }

        /// <summary>
        /// A null candidate or a null load list counts as nothing to check and returns an empty
        /// successful list.
        /// </summary>
        public static async Task<Result<LinkedList<Unit>, CandidateValidationResult>> ValidateTestLoads(
            Candidates.SEOITestSetupCandidate candidate,
            int conveyorNumber,
            IDeviceSettingsService deviceSettingsService,
            ISpecificationFactory specificationFactory)
        {
            if (deviceSettingsService == null) throw new ArgumentNullException(nameof(deviceSettingsService));

            decimal? conveyorMaxCapacity =
                await deviceSettingsService.GetConveyorMaxCapacity(conveyorNumber)
                    .ConfigureAwait(false);

            if (candidate != null && candidate.TestLoadList != null)
            {
                // Each load's resolution lookup and validation begin as soon as WhenAll enumerates
                // the sequence, so they run concurrently. Task.WhenAll returns the results in load
                // order.
                IEnumerable<Task<Result<Unit, CandidateValidationResult>>> tasks =
                    candidate.TestLoadList.Select(async (x) => SEOITestLoad.Validate(x,
                        conveyorMaxCapacity.GetValueOrDefault(), await GetResolution(conveyorNumber, x.TestLoad.TestLoad.RoundedValue, deviceSettingsService).ConfigureAwait(false), specificationFactory));

                // Fold starts from an empty successful linked list and appends each load's result
                // to it in order.
                return ValidationStateBuilder.Fold(
                    await Task.WhenAll(tasks).ConfigureAwait(false),
                    LinkedList.Append,
                    ValidationStateBuilder.Pure<LinkedList<Unit>>());
            }

            return ValidationStateBuilder.Pure<LinkedList<Unit>>();
        }

        /// <summary>
        /// Equality is based on the count and the load list.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return this.NumberOfTestPoints;
            yield return this.TestLoadList;
        }

        /// <summary>
        /// Unlike the generating overload, this one takes the load's value from the caller instead
        /// of computing a target. The series is still chosen by position in the same way.
        /// </summary>
        internal static async Task<Result<SEOITestLoad, CandidateValidationResult>> CreateTestLoad(
            int position,
            decimal testLoadValue,
            decimal conveyorMaxCapacity,
            int conveyorNumber,
            IReadOnlyCollection<WeightId> weightIds,
            MassUnitOfMeasure massUnitOfMeasure,
            IDeviceSettingsService deviceSettingsService,
            ITestLoadSeriesService testLoadSeriesService)
        {
            TestLoadSeriesTypes testLoadSeries =
                position <= 3
                    ? TestLoadSeriesTypes.Eoi
                    : TestLoadSeriesTypes.F;

            // Resolution is looked up at the entered value, and its digit position becomes the
            // precision passed below.
            decimal resolution = await GetResolution(conveyorNumber, testLoadValue, deviceSettingsService).ConfigureAwait(false);
            (decimal value, decimal lowerLimit, decimal upperLimit) =
                await testLoadSeriesService.GetSuggestedTestLoadRange(testLoadValue, conveyorMaxCapacity,
                    testLoadSeries, massUnitOfMeasure).ConfigureAwait(false);

            // The entered value is used as-is. The suggested range only supplies the lower and
            // upper limits (passed as limits: a plain decimal there is taken as the rounded value).
            RangedNumeric rangedValue = RangedNumeric.Create(testLoadValue, (decimal?)lowerLimit, upperLimit,
                resolution.GetLastSignificantNonZeroFractionalDigitPosition(),
                resolution.GetLastSignificantNonZeroFractionalDigitPosition());

            return SEOITestLoad.Create(rangedValue, position, weightIds);
        }

        /// <summary>
        /// Every resolution lookup in this setup uses the static test type. CreateTestLoad and
        /// ValidateTestLoads both share this helper.
        /// </summary>
        internal static async Task<decimal> GetResolution(int conveyorNumber, decimal testLoad, IDeviceSettingsService deviceSettingsService)
        {
            return await deviceSettingsService.GetResolution(conveyorNumber, testLoad,
                AwiccTestType.Static).ConfigureAwait(false);
        }
    }
}
