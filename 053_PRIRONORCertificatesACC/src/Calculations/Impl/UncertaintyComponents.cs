/*
 * Computes the individual uncertainty contributions for a balance calibration certificate:
 * rounding at load and at no load, repeatability, off-center loading, reference mass, air
 * buoyancy, weight drift, convection, tare balancing, ambient temperature change, creep and
 * hysteresis, and the per-point terms of a weighted fit of the error of indication. Most public
 * methods read an IAccCertificate and its device ranges. Three public wrappers and the creep
 * method share one private reading filter, each passing different thresholds and flags.
 * Repeatability standard deviations come from one LINQ query and are then picked per load by
 * single-range or multi-range rules. Injected services supply standard deviations, unit
 * conversion, apparent-mass change, per-class weight tolerances and technician settings, all set
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Castle.Core.Logging;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Calculations.Impl
{
    [Serializable]
    public class UncertaintyComponents : IUncertaintyComponents
    {
        /// <summary>
        /// Used only by the drift component, to check that each used nominal exists in the least
        /// accurate selected class and to look up that class's tolerance and uncertainty.
        /// </summary>
        private readonly IWeightDetailsProcess _weightDetails;
        /// <summary>
        /// Multiplies the certificate's TemperatureCoefficient in the ambient-temperature
        /// component.
        /// </summary>
        private const double TemperatureCoefficientConstant = .000001;
        /// <summary>
        /// With the least-accurate-weight option, convection is zero unless every selected weight
        /// class is in this list.
        /// </summary>
        private readonly IList<string> _u8LeastAccurateClasses;
        /// <summary>
        /// Convection is zero unless the highest-sorting class of the used weight sets is in this
        /// list.
        /// </summary>
        private readonly IList<string> _u8AllowedClasses;
        /// <summary>
        /// Air buoyancy is zero unless the highest-sorting used class is in this list, and with the
        /// least-accurate option every selected class must be in it too.
        /// </summary>
        private readonly IList<string> _u6AllowedClasses;
        /// <summary>
        /// Combined as sqrt(offset + multiplier * dT^2) * P0Pc with dT in Celsius; for dT = 10 that
        /// is sqrt(0.000107 + 0.000133) = 0.015492, times 0.00015 = 2.32e-6.
        /// </summary>
        private const double AirBuoyancyOffsetConstant = .000107;
        private const double AirBuoyancyMultiplierConstant = .00000133;
        private const double AirBuoyancyP0PcConstant = .00015;

        private IChangeInApparentMassProcess ChangeInMassProcess { get; }
        private IGeneralCalculations GeneralCalculations { get; }
        private IWeightUnitConversion WeightUnitConversion { get; }

        /// <summary>
        /// Read for AccSettings.KdFactor in the drift component and TemperatureDifferenceInKelvin
        /// in convection; kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public ITechnicianInfo TechnicianSettings { get; set; }

        /// <summary>
        /// Starts as NullLogger.Instance so logging works without a setter call; excluded from
        /// binary serialization, and the property is excluded from XML.
        /// </summary>
        [NonSerialized]
        private ILogger _logger = NullLogger.Instance;
        [XmlIgnore]
        public ILogger Logger { get { return _logger; } set { _logger = value; } }

        public UncertaintyComponents(
            IGeneralCalculations generalCalculations,
            IWeightUnitConversion weightUnitConversion,
            IChangeInApparentMassProcess changeInApparentMass,
            ITechnicianInfo technicianInfo,
            IWeightDetailsProcess weightDetails)
        {
            ChangeInMassProcess = changeInApparentMass;
            GeneralCalculations = generalCalculations;
            WeightUnitConversion = weightUnitConversion;
            _weightDetails = weightDetails;
            TechnicianSettings = technicianInfo;
            // Each instance builds its own class lists; all membership tests are exact,
            // case-sensitive string matches.
            _u8LeastAccurateClasses = new List<string> { "E1", "E2", "F1" };
            _u8AllowedClasses = new List<string> { "E1", "E2", "F1", "ASTM 0", "ASTM 1", "ASTM 2", "ASTM 3" };
            _u6AllowedClasses = new List<string> { "E1", "E2", "F1", "F2", "M1", "ASTM 0", "ASTM 1", "ASTM 2", "ASTM 3", "ASTM 4", "ASTM 5" };
        }

        /// <summary>
        /// Eoi tests at the points (if they contain load)
        /// </summary>
        /// <returns>list of eoi tests</returns>
        public IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForUncertaintyInUse(IAccCertificate certificate)
        {
            // Keeps readings of at least 5% of the maximum capacity, plus zero loads, and drops
            // decreasing points, a trailing zero and tare loads through the defaults.
            return GetErrorOfIndicationReadings(
                certificate: certificate,
                testLoadLowerPercentageThreshold: .05);
        }

        /// <summary>
        /// Get eoi test for EOI graph
        /// </summary>
        /// <returns></returns>
        public IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForEoiGraph(IAccCertificate certificate)
        {
            // Same as the in-use set but also keeps pre-test (as found/as left) readings that are
            // not common points.
            return GetErrorOfIndicationReadings(
                certificate: certificate,
                testLoadLowerPercentageThreshold: .05,
                includePreTestPoints: true);
        }

        /// <summary>
        /// Eoi tests at the points for uncertainty at calibration results
        /// </summary>
        /// <returns>list of eoi tests</returns>
        public IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForUncertaintyAtCalibration(IAccCertificate certificate)
        {
            // A threshold of 0 and all exclusions off keep decreasing points, the trailing zero
            // and tare loads; only substitution steps and non-common pre-test readings are still
            // dropped.
            return GetErrorOfIndicationReadings(
                certificate: certificate,
                testLoadLowerPercentageThreshold: 0,
                excludeDecreasingPoints: false,
                excludeSecondZero: false,
                excludeTestLoadsWithTare: false);
        }

        /// <summary>
        /// Filters the readings of every error-of-indication test and joins them in test order; the
        /// threshold is a fraction of the device maximum capacity.
        /// </summary>
        private IList<ErrorOfIndicationReading> GetErrorOfIndicationReadings(
            IAccCertificate certificate,
            double testLoadLowerPercentageThreshold,
            bool includeZero = true,
            bool excludeDecreasingPoints = true,
            bool excludeSecondZero = true,
            bool excludeTestLoadsWithTare = true,
            bool includePreTestPoints = false)
        {
            // The threshold is a fraction, so 0.05 means 5%; anything outside 0..1 throws before
            // any reading is read.
            if(testLoadLowerPercentageThreshold > 1 || testLoadLowerPercentageThreshold < 0)
            {
                throw new ArgumentException("testLoadLowerPercentageThreshold must be in rage 0 to 1");
            }

            // val in eoi should be at least 5% of max capacity
            var minTestLoadValue = certificate.Device.GetMaxCapacity(RangeOption.Max) * testLoadLowerPercentageThreshold;

            // Results from all tests land in one flat list, so callers see readings test after
            // test.
            var errorOfIndicationReadingsForUncertainty = new List<ErrorOfIndicationReading>();
            foreach (var test in certificate.ErrorOfIndication.Tests)
            {
                var eoiPoints = test.Readings
                    // only nominal eoi
                    .Where(x => 
                    {
                        // A reading with no PreTestLoad counts as a normal point, and one with no
                        // CommonPoint counts as common, so pre-test points are dropped only when
                        // flagged pre-test and explicitly not common; the last three checks are
                        // delegated to reading helpers.
                        return
                            // as found/as left
                            (includePreTestPoints || (!x.PreTestLoad.GetValueOrDefault(false) || x.CommonPoint.GetValueOrDefault(true)))
                            // substitution
                            && !(x.IsSubstitutionStep ?? false)
                            // decreasing
                            && x.DecreasingPointFilter(excludeDecreasingPoints)
                            // min val
                            && x.MinTestLoadValueFilter(minTestLoadValue, includeZero)
                            // with/without tare
                            && x.TareFilter(excludeTestLoadsWithTare);
                    })
                    .ToList();

                // Only the last reading left after filtering is checked, and only within each
                // test, so a zero load in the middle of a test is kept.
                var lastEoi = eoiPoints.LastOrDefault();

                // if last eoi reading equal to zero - remove it from equation
                if (excludeSecondZero && lastEoi != null && lastEoi.TestLoad.AlmostEqual(0))
                {
                    eoiPoints.Remove(lastEoi);
                }

                errorOfIndicationReadingsForUncertainty.AddRange(eoiPoints);
            }

            return errorOfIndicationReadingsForUncertainty;
        }

        public double GetRoundingErrorOfIndicationAtLoadInUse(IAccCertificate certificate, double indication)
        {
            return GetRoundingErrorOfIndicationAtIndication(certificate, indication, true);
        }

        public double GetRoundingErrorOfIndicationAtLoadAtCalibration(IAccCertificate certificate, double indication, double readability)
        {
            return GetRoundingErrorOfIndicationAtIndication(certificate, indication, false, readability);
        }

        /// <summary>
        /// The rounding term is the uniform-distribution value e / (2 * sqrt(3)). For readability
        /// 0.1 that is 0.1 / 3.4641 = 0.02887, and in changeover mode at calibration 0.002887.
        /// </summary>
        private double GetRoundingErrorOfIndicationAtIndication(IAccCertificate certificate, double indication, bool ignoreHrv, double? loadReadability = null)
        {
            // A zero indication has no rounding contribution, so range lookup is skipped.
            if (indication.AlmostEqual(0))
            {
                return 0f;
            }
            
            // The range found by load is then moved up through Next until its capacity covers the
            // indication, stopping at the last range.
            var rangeForErrorOfIndicationAtMinimumWeighableValue = certificate.Device.GetRangeByLoad(indication);

            // Actual indication should be less or equal to this capacity. 
            // If indication is less than maximum capacity of range then report range.
            while (rangeForErrorOfIndicationAtMinimumWeighableValue.GetMaxCapacity(false) < indication && rangeForErrorOfIndicationAtMinimumWeighableValue.Next != null)
            {
                rangeForErrorOfIndicationAtMinimumWeighableValue = rangeForErrorOfIndicationAtMinimumWeighableValue.Next;
            }

            var readability = rangeForErrorOfIndicationAtMinimumWeighableValue.Readability;

            // A supplied readability is used only when it is positive; null, zero or negative fall
            // back to the range readability.
            var loadToUse = (loadReadability ?? 0) > 0 ? loadReadability.Value : (double)readability;

            // The in-use path always uses the range readability, whatever was supplied.
            if (ignoreHrv)
            {
                loadToUse = readability;
            }

            // for hrv range forces use changeover then e = 0.1e
            if (certificate.SelectedDisplayMode == DisplayMode.Changeover && !ignoreHrv)
            {
                // The tenfold finer step applies only at calibration; the in-use path skips it.
                loadToUse = loadToUse * 0.1;
            }

            var result = loadToUse / (2 * Math.Sqrt(3));

            return result;
        }

        public double GetRoundingErrorOfNoLoadIndicationInUse(IAccCertificate certificate)
        {
            return GetRoundingErrorOfNoLoadIndication(certificate);
        }

        public double GetRoundingErrorOfNoLoadIndicationAtCalibration(IAccCertificate certificate, double zeroPointReadability)
        {
            return GetRoundingErrorOfNoLoadIndication(certificate, zeroPointReadability, false);
        }

        /// <summary>
        /// Same e / (2 * sqrt(3)) rule as at load, but d is always the readability of the smallest
        /// range.
        /// </summary>
        private double GetRoundingErrorOfNoLoadIndication(IAccCertificate certificate, double? zeroPointReadability = null, bool ignoreHrv = true)
        {
            var d = certificate.Device.GetReadability(RangeOption.Min, ignoreHrv);

            // A positive zero-point readability replaces d; null, zero or negative keep d.
            var deviceReadability = (zeroPointReadability ?? 0) > 0 ? zeroPointReadability.Value : d;

            if (ignoreHrv)
            {
                deviceReadability = d;
            }

            // if hrv display mode use changeover -> d = 0.1d
            if (certificate.SelectedDisplayMode == DisplayMode.Changeover && !ignoreHrv)
            {
                // In changeover mode the smaller of the supplied value and d/10 wins: d = 0.1 and
                // a supplied 0.05 give min(0.05, 0.01) = 0.01, so the result is 0.01 / 3.4641 =
                // 0.002887.
                deviceReadability = Math.Min(deviceReadability, 0.1 * d);
            }

            var result = deviceReadability / (2 * Math.Sqrt(3));

            return result;
        }

        /// <summary>
        /// Scales the largest eccentricity deviation from its test load to the error-of-indication
        /// load: load 100, deviation 0.3 and eccentricity load 50 give 30 / (100 * 1.732) = 0.1732.
        /// </summary>
        public double GetErrorDueToOffCenterPosition(double eoiTestLoad, double maxEccentricityDeviation, double eccentricityTestLoad)
        {
            return eoiTestLoad * maxEccentricityDeviation / (2 * eccentricityTestLoad * Math.Sqrt(3));
        }

        /// <summary>
        /// Returns null when there are no repeatability tests; otherwise the device range count
        /// picks the selection rule.
        /// </summary>
        public double? GetErrorDueToRepeatability(IAccCertificate certificate, Options? option, double eoiTestPoint)
        {
            // The query is lazy, so Any() here and the later pick each run it again.
            var repeat = GetRepeatabilityStandardDeviations(certificate, option);
            if (!repeat.Any())
            {
                return null;
            }

            return certificate.Device.Ranges.Count == 1
                ? GetStandardDeviationForSingleRangeDevices(certificate, eoiTestPoint, repeat)
                : GetStandardDeviationForMultiRangeDevices(certificate, eoiTestPoint, repeat);
        }

        /// <summary>
        /// for all devices
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="option"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public double? GetErrorDueToRepeatability(IAccCertificate certificate, Options? option, Range range)
        {

            // Single-range devices ignore the range and get the lowest-load deviation, or the RMS
            // rule when it is not smaller than the highest; multi-range devices look up the test
            // in the range holding range.MaxCapacity.
            var repeat = GetRepeatabilityStandardDeviations(certificate, option);
            if (!repeat.Any())
            {
                return null;
            }

            return certificate.Device.Ranges.Count == 1
                ? GetStandardDeviationForSingleRangeDevices(certificate, null, repeat)
                : GetStandardDeviationForMultiRangeDevices(certificate, range.MaxCapacity, repeat);
        }

        /// <summary>
        /// Yields one tuple per repeatability test, ordered by test load: the load, the range
        /// containing it, and the standard deviation of its readings. A null option is treated as
        /// as-left. Readings marked not performed are skipped. Outside changeover mode each value
        /// is the CMV actual (0 when missing) minus the reading; in changeover mode the ValueOfLoad
        /// is used directly.
        /// </summary>
        public IEnumerable<Tuple<NumberDisplay, AccRange, double>> GetRepeatabilityStandardDeviations(IAccCertificate certificate, Options? option)
        {
            return (from test in certificate.Repeatability.Tests.OrderBy(test => test.TestLoad)
                    select new
                    {
                        test,
                        readingsValue = from reading in test.Readings
                                        where (option == Options.AsFound && reading.AsFound != null && !reading.AsFound.NotPerformed) ||
                                            (option != Options.AsFound && reading.AsLeft != null && !reading.AsLeft.NotPerformed)
                                        select
                                            (certificate.SelectedDisplayMode != DisplayMode.Changeover)
                                                ? ((test.Cmv.Actual ?? 0) - (option == Options.AsFound ? reading.AsFound.Value.ActualValue : reading.AsLeft.Value.ActualValue))
                                                : (option != Options.AsFound
                                                    ? reading.AsLeft.ValueOfLoad.ActualValue
                                                    : reading.AsFound.ValueOfLoad.ActualValue)
                    } into c
                    select new Tuple<NumberDisplay, AccRange, double>(
                            c.test.TestLoad,
                            (AccRange)certificate.Device.GetRangeByLoad(c.test.TestLoad),
                            GeneralCalculations.GetStandardDeviation(c.readingsValue.ToList())
                            ));
        }




        /// <summary>
        /// Only legal-for-trade devices with at least two repeatability tests qualify.
        /// </summary>
        public double? RepeatabilityAlternateStdDeviations(IAccCertificate certificate, Options? option)
        {
            if (certificate.Device.InstrumentType != RangeType.Legal)
            {
                return null;
            }

            var repeatabilityStdDeviations = GetRepeatabilityStandardDeviations(certificate, option).ToList();

            if (repeatabilityStdDeviations.Count() < 2)
            {
                return null;
            }

            // values of 1st and 2nd reading will always be lowest on the range
            var first = repeatabilityStdDeviations.First().Item3;
            // Because tests are ordered by load, first is the lowest-load test and second the
            // highest; the highest-load deviation is returned only when it is strictly larger.
            var second = repeatabilityStdDeviations.Last().Item3;

            if (first >= second)
            {
                return null;
            }

            return second;
        }

        //used by repeatibility and eoi
        private double GetStandardDeviationForSingleRangeDevices(IAccCertificate certificate, double? eoiTestPoint, IEnumerable<Tuple<NumberDisplay, AccRange, double>> repeatabilityStdDeviations)
        {
            if (certificate.Device.Ranges.Count != 1)
            {
                throw new ApplicationException("This method is for single-range devices only.");
            }

            var stdDeviations = repeatabilityStdDeviations as IList<Tuple<NumberDisplay, AccRange, double>> ?? repeatabilityStdDeviations.ToList();

            // One test means its deviation applies everywhere; callers already return null for
            // zero tests.
            if (stdDeviations.Count() == 1)
            {
                return stdDeviations.First().Item3;
            }

            var firstStdDev = stdDeviations.First().Item3;
            var lastStdDev = stdDeviations.Last().Item3;
            // Despite its name, this holds the lowest repeatability test load, which splits points
            // between the two deviations.
            double maxCapacity = stdDeviations.First().Item1;

            if (firstStdDev.GreaterThanOrAlmostEqual(lastStdDev))
            {
                // When the low-load deviation is not smaller, the RMS of both is used: 0.02 and
                // 0.01 give sqrt((0.0004 + 0.0001) / 2) = 0.01581.
                return Math.Sqrt((Math.Pow(firstStdDev, 2) + Math.Pow(lastStdDev, 2)) / 2);
            }

            if (eoiTestPoint != null)
            {
                // Points up to the lowest test load take its deviation and higher points take the
                // highest-load one; with no point, the lowest-load deviation is returned.
                return eoiTestPoint.LessThanOrAlmostEqual(maxCapacity) ? firstStdDev : lastStdDev;
            }

            return firstStdDev;
        }

        /// <summary>
        /// Picks the deviation of the first test whose range contains the point.
        /// </summary>
        private double GetStandardDeviationForMultiRangeDevices(IAccCertificate certificate, double eoiTestPoint, IEnumerable<Tuple<NumberDisplay, AccRange, double>> repeatabilityStdDeviations)
        {
            if (certificate.Device.Ranges.Count == 1)
            {
                throw new ApplicationException("This method is for multi-range devices only.");
            }

            var stdDeviations = repeatabilityStdDeviations as Tuple<NumberDisplay, AccRange, double>[] ?? repeatabilityStdDeviations.ToArray();

            if (stdDeviations.Count() == 1)
            {
                return stdDeviations.First().Item3;
            }

            var stdDev = stdDeviations.FirstOrDefault(x => x.Item2.IsInRange(eoiTestPoint));

            // When no test's range contains the point, the highest-load test is used.
            if (stdDev == null)
            {
                // decide if eoiTestPoint was just above last range,  or some kind of an error exists
                stdDev = stdDeviations.OrderByDescending(x => x.Item1).First();
            }

            return stdDev.Item3;
        }

        /// <summary>
        /// Reference mass MPE 0.3 gives 0.15 with CMV and 0.3 / 1.732 = 0.1732 without.
        /// </summary>
        public double GetUncertaintyDueToReferenceMass(IAccCertificate certificate, double mpe)
        {
            // Use the gravity service rule of multiplying by Sqrt(2).  Not CMV, we are using a single weight of multiple pieces and then comparing.
            // Use the SDD rule of Sqrt(3) using a discreet value.  Assume a uniform distribution. Testing a different weight each time.
            return certificate.UseCmv? mpe / 2 :mpe / Math.Sqrt(3);
        }

        /// <summary>
        /// A null or empty set of used weights gives zero before any class check.
        /// </summary>
        public double GetCorrectionForAirBuoyancy(IAccCertificate certificate, double mpe, double load, bool adjustmentsMade, IEnumerable<WeightEquipment> usedWeightSets, bool useOimlLeastAccurateWeight)
        {
            if(usedWeightSets == null || usedWeightSets.Count() == 0)
            {
                return 0f;
            }

            if (useOimlLeastAccurateWeight)
            {
                // This check reads the certificate's selected weights, while the worst class below
                // comes from the used sets.
                var anyClassNotAllowed = certificate.SelectedWeights.Select(w => w.Class).Any(c => !_u6AllowedClasses.Contains(c));

                if (anyClassNotAllowed)
                {
                    return 0;
                }
            }
            // The worst class is the one sorting last as a string, so among "E2", "F1" and "F2" it
            // is "F2", and any OIML class sorts after every "ASTM" class.
            var orderedSelectedWeightClasses = usedWeightSets.OrderByDescending(x => x.Class).Select(x => x.Class);
            var worstOimlClass = orderedSelectedWeightClasses.FirstOrDefault();  //find least occurate class in oiml
            if (worstOimlClass == null || !_u6AllowedClasses.Contains(worstOimlClass))
            {
                return 0;
            }

            // With adjustments made only the weight term remains: MPE 0.3 gives 0.3 / (1.732 * 4)
            // = 0.0433.
            if (adjustmentsMade)
            {
                return mpe / (Math.Sqrt(3) * 4);
            }

            // Without adjustments the temperature-dependent factor scales with load and is added
            // linearly to the weight term.
            return GetBouyancyFactorFromTemperatureRange(certificate.TemperatureRange, certificate.TemperatureUnitOfMeasure) * load + mpe / (Math.Sqrt(3) * 4);
        }

        private static double GetBouyancyFactorFromTemperatureRange(double temperatureRange, string tempUnitOfMeasure)
        {
            var temperatureRangeCelsiusSquared = Math.Pow(GetTemperatureRangeInCelsius(temperatureRange, tempUnitOfMeasure), 2);
            var result = Math.Sqrt(AirBuoyancyOffsetConstant + AirBuoyancyMultiplierConstant * temperatureRangeCelsiusSquared) * AirBuoyancyP0PcConstant;
            return result;
        }

        private static double GetTemperatureRangeInCelsius(double temperatureRange, string tempUnitOfMeasure)
        {
            // Only the exact string "°F" converts; being a range, it is scaled by 5/9 with no
            // offset, so 18 °F becomes 10, and every other unit passes unchanged.
            var f = tempUnitOfMeasure == "°F" ? 5d / 9 : 1;
            return temperatureRange * f;
        }

        /// <summary>
        /// o7
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="usedWeightSets"></param>
        /// <param name="useOimlLeastAccurateWeight"></param>
        /// <returns></returns>
        public double GetCorrectionForDriftOfWeightsSinceLastCalibration(IAccCertificate certificate, IEnumerable<WeightEquipment> usedWeightSets, bool useOimlLeastAccurateWeight)
        {
            var u7 = 0d;
            // Groups are ordered by class name descending, so the first group holds the
            // highest-sorting, least accurate class.
            var weightSetsGroupByClass = certificate.SelectedWeights.GroupBy(x => x.Class).OrderByDescending(x => x.Key);

            // The class lookup applies only when the option is on and more than one class was
            // selected; otherwise each weight's own uncertainty is summed.
            if (useOimlLeastAccurateWeight && weightSetsGroupByClass.Count() > 1)
            {
                var allWeightsInUse = usedWeightSets.SelectMany(x => x.Details);

                //weights with least accurate class
                var worstWeights = weightSetsGroupByClass.FirstOrDefault();
                var weightClass = worstWeights.Key;
                // Every used nominal must exist in the worst class for the device's weight system,
                // or the calculation throws.
                if (allWeightsInUse.Any(w => !_weightDetails.IsWeightAvailable(weightClass, w.Nominal, certificate.Device.WeightSystem.ToString())))
                {
                    throw new UncertaintyCalculationException(1, "u7", "Could not find weight in least occurate class");
                }

                // The lookup is lazy, so it runs again for the null check and again for the sum.
                var allDetailUncertainty = usedWeightSets.SelectMany(ws => ws.Details,
                    (ws, wd) => _weightDetails.GetToleranceAndUncertaintyInGrams(worstWeights.Key, wd.Nominal, certificate.Device.WeightSystem.ToString()));

                if (allDetailUncertainty.Any(unc => unc == null))
                {
                    throw new UncertaintyCalculationException(1, "u7", "Could not find weight in least occurate class");
                }
                // Item2 of each looked-up tuple is summed in grams and multiplied by 1000 to
                // milligrams, the unit the conversion below expects.
                u7 = allDetailUncertainty.Sum(unc => unc == null ? 0 : unc.Item2) * 1000;
            }
            else
            {
                u7 = usedWeightSets.SelectMany(x => x.Details).Sum(x => x.Uncertainty);
            }

            // Scaled by the technician's KdFactor and divided by sqrt(3): 2 mg with Kd 1 on a gram
            // device gives 0.002 / 1.732 = 0.001155.
            var result = (TechnicianSettings.AccSettings.KdFactor * WeightUnitConversion.Convert(u7, WeightUnit.MilliGram, certificate.Device.UnitOfMeasure) / Math.Sqrt(3));
            return result;
        }

        public double GetCorrectionForConvection(IAccCertificate certificate, double load, IEnumerable<WeightEquipment> usedWeightSets, bool useOimlLeastAccurateWeight)
        {
            // A null set returns zero here; an empty set returns zero at the class check, because
            // it has no worst class.
            if (usedWeightSets == null)
            {
                return 0f;
            }

            var orderedSelectedWeightClasses = usedWeightSets.OrderByDescending(x => x.Class).Select(x => x.Class);

            if (useOimlLeastAccurateWeight)
            {
                // With the least-accurate option, a single selected class outside the E1/E2/F1
                // list disables convection.
                var anyClassNotLeastAccurate = certificate.SelectedWeights.Select(w => w.Class).Any(weightClass => !_u8LeastAccurateClasses.Contains(weightClass));

                if (anyClassNotLeastAccurate)
                {
                    return 0;
                }
            }

            var worstOimlClass = orderedSelectedWeightClasses.FirstOrDefault();  //find least occurate class in oiml
            if (worstOimlClass == null || !_u8AllowedClasses.Contains(worstOimlClass))
            {
                return 0;
            }

            // Convection applies only when the summed nominals lie within 10 to 50000 inclusive;
            // outside that it is zero.
            var totalLoad = usedWeightSets.SelectMany(ws => ws.Details).Sum(wd => wd.Nominal);
            if (totalLoad < 10 || totalLoad > 50000)
            {
                return 0;
            }

            // Each weight's apparent mass change for the configured temperature difference is
            // summed in grams (as the process returns it), then converted to the device unit.
            var c = usedWeightSets.SelectMany(weightSet => weightSet.Details, (weightSet, weight) =>
                 ChangeInMassProcess.GetChangeByDifferenceAndMass(TechnicianSettings.AccSettings.TemperatureDifferenceInKelvin, weight.Nominal)).Sum();

            c = WeightUnitConversion.Convert(c, WeightUnit.Gram, certificate.Device.UnitOfMeasure);

            // The summed change is treated as the bound of a uniform distribution.
            return c / Math.Sqrt(3);
        }

        public double GetErrorDueToOffCenterPosition(IAccCertificate certificate, Options? option)
        {
            // Only the first eccentricity test is used; a certificate with none contributes zero.
            var eccentricityTest = certificate.Eccentricity.Tests.FirstOrDefault();
            if (eccentricityTest == null)
            {
                // Returns a per-unit-load value: deviation 0.2 with CMV 100 gives 0.2 / 173.2 =
                // 0.001155, which callers can scale by a load.
                return 0;
            }

            // EMD = (Load x EPMD)/(Cmv x ?3); a test read at no position (a worksheet's) has no deviation, read as 0.

            return (double)(option == Options.AsFound ? eccentricityTest.AsFoundEurametMaxDeviation : eccentricityTest.AsLeftEurametMaxDeviation) / (eccentricityTest.Cmv.ActualValue * Math.Sqrt(3));
        }

        /// <summary>
        /// U17 – abs(dMPE/dI x e/(2V(3))
        /// </summary>
        /// <returns></returns>
        public double GetUncertaintyDueToTareBalancingOperation(IAccCertificate certificate, Options? option)
        {
            // find change of MPE
            double minChange = double.MaxValue, maxChange = double.MinValue;
            // The extremes start at sentinels so any real slope replaces them; errors and loads
            // are collected in the same order so index j pairs them.
            var prevErrors = new List<double>();
            var prevLoads = new List<double>();

            // by readings pairs
            foreach (var reading in GetErrorOfIndicationReadingsForUncertaintyInUse(certificate))
            {
                // A null option reads the as-left data.
                var pointTest = (option == Options.AsFound ? reading.AsFound : reading.AsLeft);

                var readingValue =  (certificate.SelectedDisplayMode == DisplayMode.Changeover) ? pointTest.ValueOfLoad : pointTest.Value;

                // With the substitution method the reference is the combined load of the same
                // point; otherwise it is the reading's CMV.
                var combinedLoadActualValue = certificate.UseSubstitutionMethod
                    ? (option == Options.AsFound ? reading.AsFound : reading.AsLeft).CombinedLoad.ActualValue
                    : reading.Cmv.ActualValue;

                var currentError = readingValue - combinedLoadActualValue;

                prevErrors.Add(currentError);
                prevLoads.Add(readingValue);
            }

            // Slopes are taken between consecutive readings of the flat list, including across
            // test boundaries; steps with no load change are skipped.
            for (var j = 0; j < prevErrors.Count - 1; j++)
            {
                var dMpe = prevErrors[j + 1] - prevErrors[j];
                var dLoad = prevLoads[j + 1] - prevLoads[j];

                if (dLoad.AlmostEqual(0))
                {
                    continue;
                }

                // Errors 0, 0.1 and 0.3 at loads 0, 100 and 200 give slopes 0.001 and 0.002, so
                // the result is (0.002 - 0.001) / 3.4641 = 0.000289.
                var result = dMpe / dLoad;

                if (result < minChange)
                {
                    minChange = result;
                }

                if (result > maxChange)
                {
                    maxChange = result;
                }
            }

            // for single eoi
            if (maxChange.AlmostEqual(double.MinValue))
            {
                // Fewer than two readings, or no usable step, leave the sentinels, which become
                // zero so the result is zero.
                maxChange = 0;
            }

            if (minChange.AlmostEqual(double.MaxValue))
            {
                minChange = 0;
            }

            return (maxChange - minChange) / Math.Sqrt(12);
        }

        public double GetUncertaintyDueToChangeInAmbientTemperature(IAccCertificate certificate, Options? option)
        {
            // Only ACC certificates get this component; all others give zero.
            if (!certificate.IsAcc)
            {
                // Coefficient 2 over a 10 °C range gives 2e-5 / 3.4641 = 5.77e-6.
                return 0;
            }

            // U15 – (0.000001*(tempCoef)*(temprange)) / (2V(3))
            return (double)certificate.TemperatureCoefficient * TemperatureCoefficientConstant *
                   GetTemperatureRangeInCelsius(
                       certificate.TemperatureRange,
                       certificate.TemperatureUnitOfMeasure) / Math.Sqrt(12);
        }

        public double GetUncertaintyDueToBouyancy(IAccCertificate certificate)
        {
            // Returns only the temperature-dependent buoyancy factor, without the load scaling or
            // MPE term used in the air buoyancy correction.
            return GetBouyancyFactorFromTemperatureRange(certificate.TemperatureRange, certificate.TemperatureUnitOfMeasure);
        }

        /// <summary>
        /// U18 – Eoi at load closest to 0 / V 3 (if zero load exist)
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public double GetUncertaintyDueToCreepAndHysteresis(IAccCertificate certificate, Options? option)
        {
            // Uses the same filter as the calibration wrapper, so a zero return at the end of a
            // test is kept.
            var readings  = GetErrorOfIndicationReadings(
                certificate: certificate,
                testLoadLowerPercentageThreshold: 0,
                excludeDecreasingPoints: false,
                excludeSecondZero: false,
                excludeTestLoadsWithTare: false);

            // Only the last reading of the last test is checked; if it is not a zero load, the
            // component is zero.
            var eoi = readings.LastOrDefault();

            if (eoi == null || !eoi.TestLoad.AlmostEqual(0))
            {
                return 0;
            }

            var maxCapacity = certificate.Device.GetMaxCapacity(false);

            var point = (option == Options.AsFound ? eoi.AsFound : eoi.AsLeft);

            var reading = certificate.SelectedDisplayMode == DisplayMode.Changeover ? point.ValueOfLoad : point.Value;

            // The zero-return reading is taken relative to maximum capacity: 0.01 with capacity
            // 200 gives 0.01 / 346.41 = 2.89e-5.
            return reading / (maxCapacity * Math.Sqrt(3));
        }

        /* MEASUREMENT OF UNCERTAINTY U10 */

        public Tuple<double, double> GetApproximationOfTheErrorOfIndicationAtPoint(double reading, double testLoad, double standardUncertainty)
        {
            //={ (1/ u10 ^ 2) * (Indication ^ 2) , (1 / u10 ^ 2) * (Indication) * (IndicationReading - LoadReading)            
            var uSqr = Math.Pow(standardUncertainty, 2);

            // Each point is weighted by 1/u^2, so points with larger uncertainty count less.
            var weightingCoefficient = 1 / uSqr;

            var indication = reading;          

            // The error at the point is indication minus test load.
            var diff = indication - testLoad;
            var indicationSqr = Math.Pow(indication, 2);

            var c23 = weightingCoefficient * indicationSqr;
            // For indication 100.02, load 100 and u 0.01: weight 10000, first term 10000 *
            // 10004.0004 = 1.0004e8, second 10000 * 100.02 * 0.02 = 20004.
            var c24 = weightingCoefficient * indication * diff;

            return new Tuple<double, double>(c23, c24);
        }

        /* MEASUREMENT OF UNCERTAINTY U10*/

        /// <summary>
        /// ={ (((AVERAGE of table where Point is not zero/Sum of test results for each test..)*Indication) - (Indication - Load) )^2) } * 1/(u10)^2 
        /// </summary>
        /// <param name="reading"></param>
        /// <param name="testLoad"></param>
        /// <param name="standardUncertainty"></param>
        /// <param name="approximationOfTheError"></param>
        /// <returns></returns>
        public double GetChiSquaredPart(double reading, double testLoad, double standardUncertainty, double approximationOfTheError)
        {         
            var uSqr = Math.Pow(standardUncertainty, 2);

            var c27 = 1 / uSqr;
            var indication = reading;
            var diff = indication - testLoad;

            // Squares the gap between the fitted error (coefficient times indication) and the
            // observed error, weighted by 1/u^2: a = 0.0002, indication 100.02, load 100 and u
            // 0.01 give (0.020004 - 0.02)^2 * 10000 = 1.6e-7.
            var result = c27 * Math.Pow(approximationOfTheError * indication - (diff), 2);
            return result;
        }
    }
}
