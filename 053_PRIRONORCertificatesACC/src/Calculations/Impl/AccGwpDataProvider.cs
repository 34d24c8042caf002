/*
 * Applies the GWP tolerance annex to a calibration certificate by turning its eccentricity,
 * error-of-indication and repeatability tests into GWP variants and grading each one against every
 * required weighing accuracy. A public GenerateGwpData call first stores the inputs on the
 * certificate (accuracy, safety factors, smallest net weight and, in one overload, technician
 * data) and then runs ApplyGwpAnnexToCertificate. That method marks the annex as selected,
 * processes the three test groups in a fixed order, saves as-found and as-left summaries, and
 * builds the graph data. Every grading step computes a tolerance as load × accuracy / 2 and
 * compares it with a rounded deviation. The result is Pass, Inconclusive, Fail or
 * CompliantByGuard, where the safety factor acts as the guard band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Castle.Core.Logging;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.ACC.Calculations.Impl
{
    public class AccGwpDataProvider : IAccGwpDataProvider
    {
        private readonly ICmcDataProvider _cmcDataProvider;
        /// <summary>
        /// Creates an AutoMapper instance from the GwpData profile, used to copy plain tests and
        /// readings into their GWP subclasses.
        /// </summary>
        private readonly IProfileAutoMapperFactory _profileAutoMapperFactory;
        /// <summary>
        /// Supplies the standard deviation used in the repeatability check.
        /// </summary>
        private readonly IGeneralCalculations _generalCalculations;
        private readonly ITechnicianFactory _technicianFactory;

        /// <summary>
        /// Override of percentage display format.
        /// </summary>
        public const string PercentageValueStringFormat = "##0.##" + "%";


        /// <summary>
        /// The logger.
        /// </summary>
        [NonSerialized] private Castle.Core.Logging.ILogger _logger = Castle.Core.Logging.NullLogger.Instance;

        /// <summary>
        /// Logger that is used for logging all the errors/warnings/info.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ILogger Logger { get => _logger; set => _logger = value; }

        public AccGwpDataProvider(ICmcDataProvider cmcDataProvider, IProfileAutoMapperFactory profileAutoMapperFactory, IGeneralCalculations generalCalculations, ITechnicianFactory technicianFactory)
        {
            _cmcDataProvider = cmcDataProvider;
            _profileAutoMapperFactory = profileAutoMapperFactory;
            _generalCalculations = generalCalculations;
            _technicianFactory = technicianFactory;
        }


        public void GenerateGwpData(IAccCertificate certificate, decimal? smallestNetWeight, decimal? safetyFactorAsFound,
            decimal? safetyFactorAsLeft, decimal? requiredWeighingAccuracy, bool otherSafetyFactorUsedAsFound,
            bool otherSafetyFactorUsedAsLeft)
        {
            // The logger and the CMC data must be on the certificate before any tolerance or
            // summary work runs, because the annex steps below run through the certificate's own
            // methods.
            certificate.Logger = Logger;
            certificate.InitializeCmc(_cmcDataProvider);
            // The caller passes a percentage that is stored as a fraction: an input of 0.1 becomes
            // 0.001, which the percent format shows again as "0.1%". A null input leaves the
            // accuracy null.
            certificate.RequiredWeighingAccuracy = requiredWeighingAccuracy == null
                ? null
                : new NumberDisplay((double)requiredWeighingAccuracy.Value / 100, PercentageValueStringFormat);
            certificate.SafetyFactorAsFound = (NumberDisplay)(double?)safetyFactorAsFound;
            certificate.SafetyFactorAsLeft = (NumberDisplay)(double?)safetyFactorAsLeft;
            certificate.OtherSafetyFactorAsFoundSelected = otherSafetyFactorUsedAsFound;
            certificate.OtherSafetyFactorAsLeftSelected = otherSafetyFactorUsedAsLeft;
            // The smallest net weight is shown with the device readability format. A null weight
            // still gets a NumberDisplay holding null, and the next line sets the flag that marks
            // it as unknown.
            certificate.SmallestNetWeight = new NumberDisplay((double?)smallestNetWeight,
                certificate.Device.GetReadability().GetFormatString());
            certificate.UseUnknownSmallestNetWeight = smallestNetWeight == null;

            // Runs only after all inputs above are set, since the annex reads the safety factors,
            // accuracies and smallest net weight from the certificate.
            ApplyGwpAnnexToCertificate(certificate);

        }

        /// <summary>
        /// The certificate and its uncertainty objects are cast to their concrete classes, so any
        /// other IAccCertificate implementation throws InvalidCastException here.
        /// </summary>
        public void GenerateGwpData(IAccCertificate certificate, decimal? smallestNetWeight, decimal? safetyFactorAsFound, decimal? safetyFactorAsLeft,
            decimal? requiredWeighingAccuracy, bool otherSafetyFactorUsedAsFound, bool otherSafetyFactorUsedAsLeft, string techId)
        {
            // The same technician object is attached to the certificate, its uncertainty
            // calculations and both component holders, so every later uncertainty computation uses
            // one set of technician settings. The overload without a technician then does the
            // rest.
            var technician = _technicianFactory.CreateTechnician(techId);
            var cert = (AccCertificate)certificate;
            ((AccCertificate)certificate).TechnicianInfo = technician;
            var uncertainty = ((UncertaintyCalculations) cert.UncertaintyCalculations);
            uncertainty.TechnicianInfo = technician;
            ((UncertaintyComponents) cert.UncertaintyComponents).TechnicianSettings = technician;
            ((UncertaintyComponents) uncertainty.Components).TechnicianSettings = technician;
            this.GenerateGwpData(certificate, smallestNetWeight, safetyFactorAsFound, safetyFactorAsLeft,
                requiredWeighingAccuracy, otherSafetyFactorUsedAsFound, otherSafetyFactorUsedAsLeft);
        }

        /// <summary>
        /// Adds the GWP flag to the tolerance selection, makes sure the Tolerance annex is in the
        /// list exactly once, then grades the tests and saves summaries and graph data.
        /// </summary>
        private void ApplyGwpAnnexToCertificate(IAccCertificate certificate)
        {
            // A bitwise OR keeps any other tolerance types that are already selected.
            certificate.SelectedToleranceAnnex |= ToleranceType.Gwp;
            if (certificate.SelectedAnnexes == null)
            {
                certificate.SelectedAnnexes = new List<Annex>();
            }

            if (!certificate.SelectedAnnexes.Contains(Annex.Tolerance))
            {
                certificate.SelectedAnnexes.Add((Annex.Tolerance));
            }

            // Each range gets its device link back before any readability or capacity lookup,
            // because the grading steps call range methods such as GetMaxCapacity.
            foreach (var range in certificate.Device.Ranges)
            {
                range.SetDevice(certificate.Device);
            }

            // The order matters: when a pre-test is performed, the error-of-indication step
            // changes OptionsPerformed to AsLeftOnly. Repeatability and the summary branches below
            // then see that value.
            ApplyGwpAnnexToEccentricity(certificate);
            ApplyGwpAnnexToErrorOfIndication(certificate);
            ApplyGwpAnnexToRepeatability(certificate);
            // When nothing was modified, the as-found results are copied to as-left after all
            // three groups are graded, so the copy includes the GWP tolerances.
            if (certificate.GwpNoAsLeftNoModifications.GetValueOrDefault())
            {
                certificate.CopyAsFoundAndAsLeftTestResultsForGwp();
            }

            certificate.MinimumSampleWeights = new MinimimWeight();
            // The plain summary is saved for the as-found stage only. The GWP summary is also
            // saved for as-found when a pre-test ran, and it is told whether that pre-test
            // applies.
            if (certificate.OptionsPerformed == UniqueOption.AsFoundOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
            {
                certificate.SaveSummaryInformation(Options.AsFound);
            }

            if (certificate.OptionsPerformed == UniqueOption.AsFoundOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft || certificate.Device.PreTestSettings.PerformPreTest)
            {
                certificate.SaveGwpSummaryInformation(Options.AsFound, certificate.Device.PreTestSettings.PerformPreTest);
            }

            if (certificate.OptionsPerformed == UniqueOption.AsLeftOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
            {
                certificate.SaveSummaryInformation(Options.AsLeft);
                certificate.SaveGwpSummaryInformation(Options.AsLeft, false);
            }

            // Both stages are always placed in the list in as-found then as-left order, whatever
            // the options performed.
            var (iAsFoundGraphData, iAsLeftGraphData) = certificate.ConvertToGwpGraphData();
            certificate.GwpGraphData = new List<GwpStageData>()
            {
                iAsFoundGraphData,
                iAsLeftGraphData
            };
        }

        /// <summary>
        /// Replaces every eccentricity test with a GWP eccentricity test and grades it for each
        /// stage that the options performed include. A test that is already GWP is reused, so it
        /// keeps and updates its existing tolerances. Any other test is copied by the mapper and
        /// flagged as an annex.
        /// </summary>
        private void ApplyGwpAnnexToEccentricity(IAccCertificate certificate)
        {
            var mapper = _profileAutoMapperFactory.CreateMapperFromTypedProfileFor<GwpData>();

            var gwpEccentricityTests = certificate.Eccentricity.Tests;
            var eccentricityTests = new List<EccentricityTest>();
            foreach (var eccentricityTest in gwpEccentricityTests)
            {
                var test = eccentricityTest as GwpToleranceEccentricityTest;
                if (test == null)
                {
                    test = new GwpToleranceEccentricityTest();
                    mapper.Map(eccentricityTest, test);
                    test.IsAnnex = true;
                }

                if (certificate.OptionsPerformed == UniqueOption.AsFoundOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
                {
                    // Both stages are graded with SafetyFactorAsLeft, and each call gets the full
                    // list of required accuracies.
                    ApplyGwpEccentricityTolerances(certificate, certificate.GetRequiredWeighingAccuracies(), certificate.SafetyFactorAsLeft, test, eccentricityTest, Options.AsFound);
                }

                if (certificate.OptionsPerformed == UniqueOption.AsLeftOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
                {
                    ApplyGwpEccentricityTolerances(certificate, certificate.GetRequiredWeighingAccuracies(), certificate.SafetyFactorAsLeft, test, eccentricityTest, Options.AsLeft);
                }

                eccentricityTests.Add(test);
            }

            certificate.Eccentricity.Tests = eccentricityTests;
        }

        /// <summary>
        /// Gets the readability that a single eccentricity reading's display format implies. For
        /// example, a format of ".3" parses "3" and returns 10^-3 = 0.001. Any missing point, short
        /// format or format that does not parse falls back to the given boundary readability.
        /// </summary>
        private static double ReadingBoundaryReadability(EccentricityReading eccReading, Options option, double boundaryReadability)
        {
            var point = option == Options.AsFound ? eccReading.AsFound : eccReading.AsLeft;
            if (point?.Value == null)
            {
                return boundaryReadability;
            }

            // "%.3f"
            if (string.IsNullOrWhiteSpace(point.Value.Format) || point.Value.Format.Length < 2)
            {
                return boundaryReadability;
            }

            var decimalsCount = 0;
            // Expect from position 1 to the end to be number of decimals (.f == .3f)
            if (!int.TryParse(point.Value.Format.Substring(1), out decimalsCount))
            {
                return boundaryReadability;
            }

            return Math.Pow(10, -decimalsCount);
        }

        /// <summary>
        /// Computes the tolerance for each required accuracy as test load × accuracy / 2 and
        /// compares it with the largest absolute reading deviation of the chosen stage, rounded to
        /// the readability's decimal count.
        /// </summary>
        private static void ApplyGwpEccentricityTolerances(IAccCertificate certificate, IList<double> requiredAccuracies, double safetyFactor, GwpToleranceEccentricityTest newGwpTest, EccentricityTest originalTest, Options option)
        {
            var useChangeoverMethod = certificate.SelectedDisplayMode == DisplayMode.Changeover;
            var nearestRange = certificate.Device.GetRange(originalTest.TestLoad);
            var readability = nearestRange.Readability.ActualValue;
            // A test load that sits at the top capacity of its range, where a next range exists,
            // is judged with the next range's readability.
            var boundaryReadability = originalTest.TestLoad.AlmostEqual(nearestRange.GetMaxCapacity(false)) && certificate.Device.GetNextRange(nearestRange) != null ? certificate.Device.GetReadability(certificate.Device.GetNextRange(nearestRange)) : certificate.Device.GetReadability(nearestRange);
            // The finest readability among the readings is used, divided by ten in changeover
            // mode. With no readings it is 1.
            var eccDevReadability =
                originalTest.Readings.Any()
                    ? originalTest.Readings.Min(r => ReadingBoundaryReadability(r, option, boundaryReadability)) * (useChangeoverMethod ? 0.1 : 1)
                    : 1;
            var readabilityDecimalCount = eccDevReadability.GetFirstDecimalCount();
            var maxEccentricity = originalTest.Readings.Max(x => Math.Abs((double)(option == Options.AsFound ? x.AsFound.Deviation : x.AsLeft.Deviation))).RoundTo(readabilityDecimalCount);
            foreach (var accuracy in requiredAccuracies)
            {
                // An existing tolerance at a nearly equal accuracy is updated instead of adding a
                // duplicate, so grading the as-left stage after the as-found stage fills the same
                // entries.
                var existingTolerance = newGwpTest.Tolerances.FirstOrDefault(x => x.RequiredWeighingAccuracy.AlmostEqual(accuracy));
                if (existingTolerance == null)
                {
                    existingTolerance = new GwpTolerance();
                    newGwpTest.Tolerances.Add(existingTolerance);
                }

                existingTolerance.RequiredWeighingAccuracy = accuracy;
                existingTolerance.RequiredWeighingAccuracy.Format = PercentageValueStringFormat;
                // Example: a load of 100 with an accuracy of 0.001 gives a tolerance of 0.05.
                existingTolerance.Tolerance = (double)(newGwpTest.TestLoad.ActualValue * accuracy / 2);
                existingTolerance.Tolerance.Format = eccDevReadability.GetFormatString();
                var tolerance = existingTolerance.Tolerance.ActualValue.RoundTo(readabilityDecimalCount);
                var result = IndicationResult.Pass;
                // The checks overwrite one another in order. A rounded tolerance below the max
                // deviation is Inconclusive, but a tolerance below the readability is Fail either
                // way.
                if (tolerance.AlmostCompare(maxEccentricity) < 0)
                {
                    result = IndicationResult.Inconclusive;
                }

                if (existingTolerance.Tolerance < eccDevReadability)
                {
                    result = IndicationResult.Fail;
                }

                // A passing result falls to CompliantByGuard when the tolerance divided by the
                // safety factor is below the deviation. For example, 0.05 / 2 = 0.025 against a
                // deviation of 0.03.
                if (result == IndicationResult.Pass && (existingTolerance.Tolerance / safetyFactor).RoundTo(readabilityDecimalCount).AlmostCompare(maxEccentricity) < 0)
                {
                    result = IndicationResult.CompliantByGuard;
                }

                if (option == Options.AsFound)
                {
                    existingTolerance.AsFoundResult = result;
                }
                else
                {
                    existingTolerance.AsLeftResult = result;
                }
            }

            // Tolerances are kept in ascending accuracy order, whatever order the accuracies came
            // in.
            newGwpTest.Tolerances = newGwpTest.Tolerances.OrderBy(x => x.RequiredWeighingAccuracy).ToList();
        }

        /// <summary>
        /// Builds the new error-of-indication test list with at most two entries: the graded
        /// pre-test first, if one is performed and found, then the graded main test.
        /// </summary>
        private void ApplyGwpAnnexToErrorOfIndication(IAccCertificate certificate)
        {
            var tests = new List<ErrorOfIndicationTest>();
            if (certificate.Device.PreTestSettings.PerformPreTest)
            {
                var preTest = ApplyGwpAnnexToErrorOfIndicationWithPreTest(certificate);
                if (preTest != null)
                {
                    tests.Add(preTest);
                }
            }

            tests.Add(ApplyGwpAnnexToErrorOfIndicationWithoutPreTest(certificate));

            certificate.ErrorOfIndication.Tests = tests;
        }

        /// <summary>
        /// Grades the first test marked as a pre-test as an as-found stage. Afterwards it sets
        /// OptionsPerformed to AsLeftOnly on the certificate and does not restore the previous
        /// value.
        /// </summary>
        private ErrorOfIndicationTest ApplyGwpAnnexToErrorOfIndicationWithPreTest(IAccCertificate certificate)
        {
            if (!certificate.Device.PreTestSettings.PerformPreTest)
            {
                return null;
            }

            certificate.OptionsPerformed = UniqueOption.AsFoundOnly;
            // If no pre-test exists, FirstOrDefault passes null on to the mapper.
            var preTest = ApplyGwpAnnexToErrorOfIndicationTest(certificate, certificate.ErrorOfIndication.Tests.FirstOrDefault(x => x.PreTest.GetValueOrDefault()),
                true);
            certificate.OptionsPerformed = UniqueOption.AsLeftOnly;

            return preTest;
        }

        /// <summary>
        /// Takes the first test not marked as a pre-test. A null PreTest counts as not a pre-test.
        /// </summary>
        private ErrorOfIndicationTest ApplyGwpAnnexToErrorOfIndicationWithoutPreTest(IAccCertificate certificate)
        {
            return ApplyGwpAnnexToErrorOfIndicationTest(certificate, certificate.ErrorOfIndication.Tests.FirstOrDefault(x => !x.PreTest.GetValueOrDefault()),
                false);
        }

        /// <summary>
        /// Converts the test to its GWP form, grades its readings, and then collects one overall
        /// result per accuracy and stage from the reading tolerances.
        /// </summary>
        private ErrorOfIndicationTest ApplyGwpAnnexToErrorOfIndicationTest(IAccCertificate certificate, ErrorOfIndicationTest errorOfIndicationTest, bool isPreTest)
        {
            var mapper = _profileAutoMapperFactory.CreateMapperFromTypedProfileFor<GwpData>();
            var newGwpTest = errorOfIndicationTest as GwpErrorOfIndicationTest;
            if (newGwpTest == null)
            {
                newGwpTest = new GwpErrorOfIndicationTest();
                mapper.Map(errorOfIndicationTest, newGwpTest);
            }

            ApplyGwpAnnexToEoiReadings(certificate, newGwpTest, certificate.OptionsPerformed, certificate.SafetyFactorAsLeft, isPreTest);
            // Only increasing, non-zero, non-substitution GWP readings count toward the
            // per-accuracy summaries. The readings below 5% of capacity, which are cloned as plain
            // readings, drop out through OfType.
            var tolerances = newGwpTest.Readings.Where(x => !x.IsDecreasing && !x.TestLoad.AlmostEqual(0) && !x.IsSubstitutionStep.GetValueOrDefault())
                .OfType<GwpErrorOfIndicationReading>().SelectMany(x => x.GetAllTolerances()).ToList();
            // Summaries are cleared and then re-seeded with the distinct accuracies in ascending
            // order, before the results are set for them.
            newGwpTest.ResetToleranceSummaries();
            newGwpTest.InitializeWeighingAccuracies(tolerances.GroupBy(x => x.RequiredWeighingAccuracy).OrderBy(x => x.Key.Actual).Select(x => x.Key.ActualValue));
            foreach (var accuracy in tolerances.GroupBy(x => x.RequiredWeighingAccuracy).OrderBy(x => x.Key.Actual))
            {
                // The as-found result is also set for a pre-test, matching the as-found-only
                // grading its readings received.
                if (certificate.OptionsPerformed == UniqueOption.AsFoundOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft || isPreTest)
                {
                    SetEoiAccuracyResult(accuracy, newGwpTest, Options.AsFound);
                }

                if (certificate.OptionsPerformed == UniqueOption.AsLeftOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
                {
                    SetEoiAccuracyResult(accuracy, newGwpTest, Options.AsLeft);
                }
            }

            return newGwpTest;
        }

        /// <summary>
        /// Combines one accuracy's reading results for one stage. Any Fail makes the result Fail;
        /// otherwise the result with the highest underlying enum value wins.
        /// </summary>
        private static void SetEoiAccuracyResult(IGrouping<NumberDisplay, GwpTolerance> accuracy, GwpErrorOfIndicationTest newGwpTest, Options option)
        {
            var results = accuracy.Select(x => option == Options.AsFound ? x.AsFoundResult : x.AsLeftResult)
                .ToList();
            var result = results.Any(x => x == IndicationResult.Fail) ? IndicationResult.Fail : (IndicationResult)results.Max(x => (int) x);
            newGwpTest.SetResult(accuracy.Key.ActualValue, result, option);
        }

        /// <summary>
        /// Rebuilds the reading list. Readings below 5% of the device's max capacity are cloned
        /// unchanged, except zero loads. All others become GWP readings, have their tolerances
        /// reset and are graded per stage. Example: with a max capacity of 200 the threshold is 10,
        /// so a 5 load is cloned while 0 and 50 loads are graded.
        /// </summary>
        private void ApplyGwpAnnexToEoiReadings(IAccCertificate certificate, GwpErrorOfIndicationTest test, UniqueOption option, double safetyFactor, bool preTest)
        {
            var mapper = _profileAutoMapperFactory.CreateMapperFromTypedProfileFor<GwpData>();
            var gwpReadings = test.Readings;
            var readings = new List<ErrorOfIndicationReading>();
            foreach (var reading in gwpReadings)
            {
                if (reading.TestLoad < certificate.Device.GetMaxCapacity() * 0.05 && !reading.TestLoad.AlmostEqual(0))
                {
                    readings.Add(reading.Clone());
                    continue;
                }

                var newGwpReading = reading as GwpErrorOfIndicationReading;
                if (newGwpReading == null)
                {
                    newGwpReading = new GwpErrorOfIndicationReading();
                    mapper.Map(reading, newGwpReading);
                    newGwpReading.IsAnnex = true;
                }

                newGwpReading.ResetToleranceAccuracies();
                if (option == UniqueOption.AsFoundOnly || option == UniqueOption.AsFoundAsLeft || preTest)
                {
                    ApplyGwpAnnexToEoiReading(certificate, Options.AsFound, safetyFactor, newGwpReading, reading);
                }

                if (option == UniqueOption.AsLeftOnly || option == UniqueOption.AsFoundAsLeft)
                {
                    ApplyGwpAnnexToEoiReading(certificate, Options.AsLeft, safetyFactor, newGwpReading, reading);
                }

                readings.Add(newGwpReading);
            }

            test.Readings = readings;
        }

        /// <summary>
        /// Takes the readability from the reading's base test load format, in the same way as the
        /// eccentricity version: ".2" gives 10^-2 = 0.01. A null load or a bad format keeps the
        /// range readability.
        /// </summary>
        private static double ReadingEoiBaseReadability(ErrorOfIndicationReading eoiReading, Options option, double readability)
        {
            var bp = eoiReading.BaseTestLoad;
            if (bp == null)
            {
                return readability;
            }

            if (string.IsNullOrWhiteSpace(bp.Format) || bp.Format.Length < 2)
            {
                return readability;
            }

            var decimalsCount = 0;
            // Expect from position 1 to the end to be number of decimals (.f == .3f)
            if (!int.TryParse(bp.Format.Substring(1), out decimalsCount))
            {
                return readability;
            }

            return Math.Pow(10, -decimalsCount);
        }

        /// <summary>
        /// Grades one reading for one stage against every required accuracy and stores the
        /// tolerance and result for each accuracy on the GWP reading.
        /// </summary>
        private static void ApplyGwpAnnexToEoiReading(IAccCertificate certificate, Options option, double safetyFactor, GwpErrorOfIndicationReading newGwpReading, ErrorOfIndicationReading reading)
        {
            var useChangeoverMethod = certificate.SelectedDisplayMode == DisplayMode.Changeover;
            var readability = certificate.Device.GetRange(reading.TestLoad).Readability.ActualValue;
            // The base load's format overrides the range readability, and changeover mode then
            // divides the result by ten.
            readability = ReadingEoiBaseReadability(reading, option, readability);
            readability = useChangeoverMethod ? readability * 0.1 : readability;
            var readabilityDecimalCount = readability.GetFirstDecimalCount();
            var maxTolerance = readability.GetFormatString();
            // The absolute deviation of the reading is rounded to a whole multiple of the
            // readability before comparison.
            var maxEccentricity = Math.Abs(option == Options.AsFound ? newGwpReading.AsFound.Deviation.ActualValue : newGwpReading.AsLeft.Deviation.ActualValue).RoundToNearest(readability);
            var requiredAccuracies = certificate.GetRequiredWeighingAccuracies();
            // Tolerance slots are created for every accuracy before any result is set, each one
            // formatted as a percentage.
            newGwpReading.InitializeToleranceAtAccuracy(requiredAccuracies.Select(x => new NumberDisplay()
            {
                Actual = x,
                Format = x.GetPercentFormatString(),
            }));
            foreach (var accuracy in requiredAccuracies)
            {
                // Example: a load of 50 with an accuracy of 0.002 gives 0.05, which is then
                // rounded to the readability's decimal count.
                var tolerance = ((double) reading.TestLoad * accuracy) / 2;
                tolerance = tolerance.RoundTo(readabilityDecimalCount);
                var result = IndicationResult.Pass;
                // The same order of checks as for eccentricity: Inconclusive when the tolerance is
                // below the deviation, Fail when it is below the readability, and CompliantByGuard
                // when a pass only holds without the safety factor's guard band.
                if (tolerance.AlmostCompare(maxEccentricity) < 0)
                {
                    result = IndicationResult.Inconclusive;
                }

                if (tolerance < readability)
                {
                    result = IndicationResult.Fail;
                }

                if (result == IndicationResult.Pass && (tolerance / safetyFactor).RoundTo(readabilityDecimalCount).AlmostCompare(maxEccentricity) < 0)
                {
                    result = IndicationResult.CompliantByGuard;
                }

                newGwpReading.SetResult(accuracy, option, new NumberDisplay() {Actual = tolerance, Format = maxTolerance}, result);
            }
        }

        /// <summary>
        /// Only tests at the smallest test load are converted and graded; tests at any other load
        /// are passed through unchanged. The as-found stage is skipped when the as-found
        /// repeatability tests were skipped.
        /// </summary>
        private void ApplyGwpAnnexToRepeatability(IAccCertificate certificate)
        {
            var mapper = _profileAutoMapperFactory.CreateMapperFromTypedProfileFor<GwpData>();
            var gwpTests = certificate.Repeatability.Tests;
            var tests = new List<RepeatabilityTest>();
            // Min throws on an empty test list, so at least one repeatability test is expected.
            var customTestLoad = gwpTests.Min(x => x.TestLoad.ActualValue);

            foreach (var gwpTest in gwpTests)
            {
                if (!customTestLoad.AlmostEqual(gwpTest.TestLoad))
                {
                    tests.Add(gwpTest);
                    continue;
                }

                var test = gwpTest as GwpToleranceRepeatabilityTest;
                if (test == null)
                {
                    test = new GwpToleranceRepeatabilityTest();
                    mapper.Map(gwpTest, test);
                    test.IsAnnex = true;
                }

                test.ToleranceType = ToleranceType.Gwp.ToString();
                if (certificate.OptionsPerformed == UniqueOption.AsFoundOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
                {
                    if (!certificate.Repeatability.AsFoundRepeatabilityTestsSkipped)
                    {
                        ApplyGwpRepeatabilityTolerances(certificate, certificate.GetRequiredWeighingAccuracies(), certificate.SafetyFactorAsLeft, test, gwpTest, Options.AsFound, certificate.SmallestNetWeight);
                    }
                }

                if (certificate.OptionsPerformed == UniqueOption.AsLeftOnly || certificate.OptionsPerformed == UniqueOption.AsFoundAsLeft)
                {
                    ApplyGwpRepeatabilityTolerances(certificate, certificate.GetRequiredWeighingAccuracies(), certificate.SafetyFactorAsLeft, test, gwpTest, Options.AsLeft, certificate.SmallestNetWeight);
                }

                tests.Add(test);
            }

            certificate.Repeatability.Tests = tests;
        }


        /// <summary>
        /// Checks whether the smallest net weight's tolerance (weight × accuracy / 2) covers the
        /// observed standard deviation, and records per stage whether the 4D rule applies.
        /// </summary>
        private void ApplyGwpRepeatabilityTolerances(IAccCertificate certificate, IList<double> requiredAccuracies, double safetyFactor, GwpToleranceRepeatabilityTest newGwpTest, RepeatabilityTest originalTest, Options option, double? smallestNetWeight)
        {
            bool useHighResolutionMethod = certificate.SelectedDisplayMode == DisplayMode.HighResolution;
            var useChangeoverMethod = certificate.SelectedDisplayMode == DisplayMode.Changeover;
            var nearestRange = certificate.Device.GetRange(originalTest.TestLoad);
            var readability = nearestRange.Readability.ActualValue;
            var boundaryReadability = originalTest.TestLoad.AlmostEqual(nearestRange.GetMaxCapacity(false)) && certificate.Device.GetNextRange(nearestRange) != null ? certificate.Device.GetReadability(certificate.Device.GetNextRange(nearestRange), false) : certificate.Device.GetReadability(nearestRange, false);
            var repeDevReadability = useChangeoverMethod ? boundaryReadability * 0.1 : boundaryReadability;
            // Example: a readability of 0.01 gives an estimated standard deviation of 0.0041,
            // which is the floor for both the tolerance check and the expected deviation.
            var standardDeviationEstimate = 0.41 * readability;

            // 4.2.3 - Calculate the lowest readability value
            var lowestDesignatedReadability = useHighResolutionMethod ? certificate.Device.HighResolutionValue.ActualValue * 0.1 : useChangeoverMethod ? boundaryReadability * 0.01 : boundaryReadability * 0.1;

            // The reference load is the CMV, or 0 if that is missing, unless the platform is
            // custom and CMV use is off. It is rounded to the readability, and each reading's
            // deviation is measured from it; in changeover mode the ValueOfLoad values are used
            // instead.
            var testLoad = (!certificate.IsPlatformCustom.GetValueOrDefault() || certificate.UseCmv ? (newGwpTest.Cmv?.ActualValue ?? 0) : newGwpTest.TestLoad.ActualValue)
                .RoundToProperNearest(readability);
            var actualStandardDeviation = _generalCalculations.GetStandardDeviation(newGwpTest.Readings.Select(x =>
                    option == Options.AsFound ? x.AsFound : x.AsLeft)
                .Select(x => useChangeoverMethod ? x.ValueOfLoad?.ActualValue ?? 0 : ((x.Value?.ActualValue ?? 0) - testLoad)).ToList());

            // 4D Rule
            var is4DFormula = actualStandardDeviation < standardDeviationEstimate;

            // is4DFormula can only become true inside the loop. The flag written on the last pass
            // is therefore true if the measured deviation was below the estimate or if any
            // accuracy's tolerance fell below it. With no accuracies, no flag is written.
            foreach (var accuracy in requiredAccuracies)
            {
                var existingTolerance = newGwpTest.Tolerances.FirstOrDefault(x => x.RequiredWeighingAccuracy.AlmostEqual(accuracy));
                if (existingTolerance == null)
                {
                    existingTolerance = new GwpTolerance();
                    newGwpTest.Tolerances.Add(existingTolerance);
                }

                existingTolerance.RequiredWeighingAccuracy = accuracy;
                existingTolerance.RequiredWeighingAccuracy.Format = PercentageValueStringFormat;

                // Fail is the default: it stays when the tolerance is below the estimate. Without
                // a smallest net weight, no result is written for this stage.
                var result = IndicationResult.Fail;
                if (smallestNetWeight != null)
                {
                    // Example: a weight of 10 with an accuracy of 0.001 gives 0.005. That is at
                    // least the estimate of 0.0041 from above, so it is graded.
                    var tolerance = smallestNetWeight * accuracy / 2;

                    if (tolerance >= standardDeviationEstimate)
                    {
                        existingTolerance.Tolerance = tolerance;
                        if (existingTolerance.Tolerance != null)
                        {
                            existingTolerance.Tolerance.Format = repeDevReadability.GetFormatString();
                            var actualTolerance = tolerance.Value.RoundToNearest(lowestDesignatedReadability);
                            // The expected deviation is never below the estimate. Both sides are
                            // rounded to the lowest designated readability before they are
                            // compared.
                            var expectedStandardDeviation = (actualStandardDeviation.LessThanOrAlmostEqual(standardDeviationEstimate) ? standardDeviationEstimate : actualStandardDeviation);

                            result = IndicationResult.Pass;
                            if (actualTolerance.AlmostCompare(expectedStandardDeviation.RoundToNearest(lowestDesignatedReadability)) < 0)
                            {
                                result = IndicationResult.Inconclusive;
                            }

                            // CompliantByGuard is used when the tolerance passes but tolerance
                            // divided by the safety factor is below the expected deviation.
                            if (result == IndicationResult.Pass && (existingTolerance.Tolerance / safetyFactor).RoundToNearest(lowestDesignatedReadability).AlmostCompare(expectedStandardDeviation.RoundToNearest(lowestDesignatedReadability)) < 0)
                            {
                                result = IndicationResult.CompliantByGuard;
                            }
                        }
                    }
                    else
                    {
                        is4DFormula = true;
                    }

                    if (option == Options.AsFound)
                    {
                        existingTolerance.AsFoundResult = result;
                    }
                    else
                    {
                        existingTolerance.AsLeftResult = result;
                    }
                }

                // If as found, apply 4D rule
                if (option == Options.AsFound)
                {
                    newGwpTest.AsFoundIs4DRuleApplied = is4DFormula;
                }
                else
                {
                    newGwpTest.AsLeftIs4DRuleApplied = is4DFormula;
                }
            }

            // As with eccentricity, the tolerances are left sorted by ascending accuracy.
            newGwpTest.Tolerances = newGwpTest.Tolerances.OrderBy(x => x.RequiredWeighingAccuracy).ToList();
        }
    }
}
