/*
 * Computes the measurement-uncertainty figures for a weighing-instrument calibration certificate.
 * For each error-of-indication test point it combines eight component uncertainties from the
 * injected IUncertaintyComponents in quadrature. Across all readings it fits an approximation of
 * the error of indication and checks that fit with a chi-squared test. For each device range it
 * builds the global uncertainty at minimum load and at maximum capacity, then turns it into a line
 * a + b·(load − min) from which uncertainty at a load and minimum sample weight are read. Every
 * intermediate value is also written to the shared CalculatedUncertanity singleton, keyed by test
 * point or range, option and load, so any path that stores needs a non-null option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using CalculationStorage = PRIRONOR.Certificates.Common.Calculations.CalculationStorage;

namespace NorreRo.Dkd.Calculations.Impl
{
    internal class UncertaintyCalculations : IUncertaintyCalculations
    {
        /// <summary>
        /// Beta multiplier for the chi-squared acceptance band in GetValidationOfTheApproximation.
        /// It is read once from the technician info at construction, so later changes to that
        /// object are not picked up.
        /// </summary>
        private readonly double _validationOfTheApproximationBeta;
        /// <summary>
        /// Default relative accuracy for the minimum sample weight, used when no explicit accuracy
        /// is passed.
        /// </summary>
        private const double Accuracy = 0.001; //0.1%
        /// <summary>
        /// A factor of 1 leaves alpha and beta unscaled in GetMinimumSampleWeight.
        /// </summary>
        private const double SafetyFactor = 1;
        /// <summary>
        /// Fixed k = 2 applied to the global uncertainty, independent of the k factor that
        /// GetKFactor derives from degrees of freedom.
        /// </summary>
        private const double CoverageFactor = 2;

        private IDegreeOfFreedomKFactorProcess KFactorProcess { get; set; }
        public IWeightDetailsProcess WeightDetails { get; set; }
        private IWeightSelection WeightSelection { get; set; }
        private IWeightUnitConversion WeightUnitConversion { get; set; }
        private IUncertaintyComponents Components { get; set; }

        public UncertaintyCalculations(
            IWeightSelection weightSelection,
            IWeightUnitConversion weightUnitConversion,
            IUncertaintyComponents components,
            IDegreeOfFreedomKFactorProcess kFactorProcess,
            IWeightDetailsProcess weightDetails,
            ITechnicianInfo technicianInfo)
        {
            KFactorProcess = kFactorProcess;
            WeightDetails = weightDetails;
            WeightSelection = weightSelection;
            WeightUnitConversion = weightUnitConversion;
            Components = components;
            _validationOfTheApproximationBeta = technicianInfo.ValidationOfTheApproximationBetaFactor;
        }

        /// <summary>
        /// Derives the effective degrees of freedom, then lets the k-factor process map that value
        /// to a coverage factor. Infinity is passed through when repeatability does not limit the
        /// degrees of freedom.
        /// </summary>
        public double GetKFactor(IDkdCertificate certificate, Options? option, double nonExpandedUncertainty)
        {
            var wsf = GetWelchSatterthwaiteFormulaValue(certificate, option, nonExpandedUncertainty);
            return KFactorProcess.GetKFactor(wsf);
        }

        /// <summary>
        /// Welch–Satterthwaite with repeatability as the only finite-dof term: νeff = u⁴·(n−1)/s⁴,
        /// rounded down. Example: u = 0.02, s = 0.01, n = 5 gives 16·4 = 64. When there are 10 or
        /// more readings, or the standard deviation is zero, the result stays +∞.
        /// </summary>
        public double GetWelchSatterthwaiteFormulaValue(IDkdCertificate certificate, Options? option, double nonExpandedUncertainty)
        {
            // Only the first repeatability test flagged as Euramet is used; with none, sd and
            // count are both 0, so the result is +∞.
            var t = certificate.Repeatability.Tests.FirstOrDefault(x => x.IsEuramet);
            double sd = t == null ? 0 : option == Options.AsFound ? t.AsFoundSd.ActualValue : t.AsLeftSd.ActualValue;
            int sampleCount = t == null ? 0 : t.Readings.Count;

            double wsf = double.PositiveInfinity;
            // A single reading gives v = 0 and therefore a result of 0 rather than infinity.
            if (sampleCount < 10 && !sd.AlmostEqual(0.0))
            {
                int v = sampleCount - 1;
                wsf = Math.Pow(nonExpandedUncertainty, 4.0) * v / Math.Pow(sd, 4.0);
                wsf = Math.Floor(wsf);
            }
            return wsf;
        }

        /// <summary>
        /// Expanded uncertainty is k·u, but it is never reported below the best measurement
        /// capability, which is the smallest coefficient times the load. Example: k = 2 and u =
        /// 0.01 give 0.02; a minimum coefficient of 0.00005 at load 500 gives 0.025, so the result
        /// is (0.025, true). On a tie k·u is kept and the flag is false.
        /// </summary>
        public Tuple<double, bool> GetExpandedUncertaintyAtCalibration(IDkdCertificate certificate, double kFactor, double nonExpandedUncertainty, double load)
        {
            double u = kFactor*nonExpandedUncertainty;
            // An empty capability list gives a floor of 0, so k·u is used unless it is negative.
            double bmcMin = certificate.BestMeasurementCapabilities.Count == 0 ? 0 : (double)certificate.BestMeasurementCapabilities.Min(x => x.Coefficient) * load;
            bool bmcIsLarger = u < bmcMin;
            return new Tuple<double, bool>(bmcIsLarger ? bmcMin : u, bmcIsLarger);
        }

        /// <summary>
        /// Maximum permissible error of the reference weights that make up the load. The load is
        /// converted to grams, the weights composing it are selected, and each chosen weight's MPE
        /// is summed. All of them use the class that sorts highest among every selected weight on
        /// the certificate, not only the chosen ones. The sum is converted back to the device unit.
        /// </summary>
        private double GetMpe(IDkdCertificate certificate, double load)
        {
            var loadInGrams = WeightUnitConversion.Convert(load, certificate.Device.UnitOfMeasure, WeightUnit.Gram);
            var appropriateWeights = WeightSelection.SelectAppropriateWeights(certificate.SelectedWeights, loadInGrams, certificate.UseCmv);
            var weightClass = certificate.SelectedWeights.OrderByDescending(x => x.Class).Select(x => x.Class).FirstOrDefault();
            var mpe = appropriateWeights.Select(weight => new { weight, classAndWeightMpe = WeightDetails.GetClassAndWeightMpeInGrams(weightClass, (double)weight.Nominal, WeightSystem.Metric.ToString()) }).Sum(a => a.classAndWeightMpe);
            mpe = WeightUnitConversion.Convert(mpe, WeightUnit.Gram, certificate.Device.UnitOfMeasure);
            return mpe;
        }

        /// <summary>
        /// Standard uncertainty of one test point. It takes the first reading with this TestPoint
        /// across all error-of-indication tests and returns 0 without storing anything when there
        /// is none. Otherwise it stores u1–u8 and their root-sum-square, so every call rewrites the
        /// stored components for that point. Example: u1 = 0.003, u2 = 0.004 and the rest 0 give
        /// 0.005.
        /// </summary>
        public double GetStandardUncertaintyOfDiscreteValues(IDkdCertificate certificate, Options? option, int point)
        {
            var errorOfIndication = certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings).FirstOrDefault(x => x.TestPoint == point);
            if (errorOfIndication == null)
            {
                return 0.0;
            }

            // The first Euramet eccentricity test supplies the off-centre deviation; without one,
            // both the deviation and u3 are 0.
            var eccentridityAt1000gTest = certificate.Eccentricity.Tests.FirstOrDefault(x => x.IsEuramet);
            double load = errorOfIndication.TestLoad.ActualValue;
            // This one MPE feeds the reference-mass, buoyancy and drift components (u5–u7).
            double calibratedMaximumPermissibleError = GetMpe(certificate, load);
            double maximumCenterLoadDeviation = eccentridityAt1000gTest == null ? 0 : option == Options.AsFound ? eccentridityAt1000gTest.AsFoundMaxDeviation.ActualValue : eccentridityAt1000gTest.AsLeftMaxDeviation.ActualValue;
            var u1 = Components.GetRoundingErrorOfIndicationAtLoad(certificate, load, false);
            var u2 = Components.GetRoundingErrorOfNoLoadIndication(certificate, false);
            var u3 = eccentridityAt1000gTest == null ? 0.0 : Components.GetErrorDueToOffCenterPosition(load, maximumCenterLoadDeviation, eccentridityAt1000gTest.Cmv.ActualValue);
            var u4 = Components.GetErrorDueToRepeatability(certificate, option);
            var u5 = Components.GetUncertaintyDueToReferenceMass(certificate, calibratedMaximumPermissibleError);
            // Any option other than AsLeft uses the as-found adjustment flag.
            var u6 = Components.GetCorrectionForAirBuoyancy(certificate, calibratedMaximumPermissibleError, load, option == Options.AsLeft ? certificate.Device.AsLeftAdjustmentsMade : certificate.Device.AsFoundAdjustmentsMade);
            var u7 = Components.GetCorrectionForDriftOfWeightsSinceLastCalibration(certificate, calibratedMaximumPermissibleError);
            var u8 = Components.GetCorrectionForConvection(certificate, load);
            // option.Value throws InvalidOperationException for a null option, so callers must
            // pass AsFound or AsLeft.
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U1, u1, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U2, u2, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U3, u3, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U4, u4, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U5, u5, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U6, u6, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U7, u7, point, option.Value, load);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U8, u8, point, option.Value, load);

            var us = Math.Sqrt(0.0 + Math.Pow(u1, 2.0) + Math.Pow(u2, 2.0) + Math.Pow(u3, 2.0) + Math.Pow(u4, 2.0) + Math.Pow(u5, 2.0) + Math.Pow(u6, 2.0) + Math.Pow(u7, 2.0) + Math.Pow(u8, 2.0));
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.StandardUncertaintyOfDiscreteValues, us, point, option.Value, load);
            return us;
        }

        /// <summary>
        /// Weighted approximation of the error of indication. Each tuple is (load, error, discrete
        /// uncertainty), and the per-point call receives error and load in that order. The second
        /// items of the per-point results are summed into the numerator and the first items into
        /// the denominator. A zero denominator, including an empty list, returns 0.
        /// </summary>
        public double GetApproximationOfTheErrorOfIndication(List<Tuple<double, double, double>> readingValue)
        {
            double x = 0.0;
            double y = 0.0;
            foreach (var reading in readingValue)
            {
                var errorOfIndication = reading.Item2;
                var uncertaintyOfDiscreteError = reading.Item3;
                var appr = Components.GetApproximationOfTheErrorOfIndicationAtPoint(errorOfIndication, reading.Item1, uncertaintyOfDiscreteError);
                x += appr.Item2;
                y += appr.Item1;
            }

            // Exact comparison with zero: only a denominator of exactly 0 takes this branch.
            if (!(y != 0))
            {
                return 0;
            }

            return x / y;
        }

        /// <summary>
        /// Reuses the same per-point results as GetApproximationOfTheErrorOfIndication but keeps
        /// only the first items, returning sqrt(1/Σ). Example: Σ = 400 gives 0.05. A zero sum
        /// returns 0 instead of dividing.
        /// </summary>
        public double GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(List<Tuple<double, double, double>> readingValues)
        {
            double sum = 0.0;
            foreach (var reading in readingValues)
            {
                var errorOfIndication = reading.Item2;
                var uncertaintyOfDiscreteError = reading.Item3;
                var appr = Components.GetApproximationOfTheErrorOfIndicationAtPoint(errorOfIndication, reading.Item1, uncertaintyOfDiscreteError);
                sum += appr.Item1;
            }
            return Math.Sqrt(sum != 0 ? (1.0 / sum) : 0.0);
        }

        /// <summary>
        /// Chi-squared consistency check of the approximation. The per-reading parts are summed,
        /// and the fit is accepted when |χ² − (n−1)| ≤ β·√(2(n−1)). Example: n = 6, β = 2 gives a
        /// band of 2·√10 ≈ 6.32; χ² = 9 deviates by 4 and passes. An empty list gives √(−2) = NaN,
        /// so the comparison returns false.
        /// </summary>
        public bool GetValidationOfTheApproximation(double approximation, List<Tuple<double, double, double>> readingValues)
        {
            var a = approximation;
            double partSum = 0.0;
            int numberOfReadings;
            double absoluteValue;
            double rightSide;
            double beta;

            foreach (var rdr in readingValues)
            {
                var errorOfIndication = rdr.Item2;
                var uncertaintyOfDiscreteError = rdr.Item3;
                partSum += Components.GetChiSquaredPart(errorOfIndication, rdr.Item1, uncertaintyOfDiscreteError, a);
            }

            numberOfReadings = readingValues.Count - 1;

            beta = _validationOfTheApproximationBeta;

            absoluteValue = Math.Abs(partSum - numberOfReadings);
            rightSide = beta * Math.Sqrt(2 * numberOfReadings);

            return absoluteValue <= rightSide;
        }

        /// <summary>
        /// Global uncertainty of weighing results for one range, with k = 2. Alpha² gathers the
        /// load-independent terms (rounding at the range's max capacity, no-load rounding,
        /// repeatability). Beta² gathers the terms scaled by load² (approximation uncertainty,
        /// eccentricity, tare, temperature). Returns (U at the range's minimum load, U at max
        /// capacity). Example: α² = 1e-6, β² = 1e-10, max 1000 gives 2·√(1.01e-4) ≈ 0.0201.
        /// </summary>
        public Tuple<double, double> GetGlobalUncertaintyOfWeighingResults(IDkdCertificate certificate, Options? option,
            double approximation, double uncertaintyOfTheError, Range range)
        {
            double maxCapacityOfRange = (double)range.MaxCapacity;
            // The minimum load serves here only as the storage key; the minimum-load result below
            // requests it again from the device.
            double loadAtTheLowerLimit = certificate.Device.GetMinLoad(range.Number);

            double u1 = Components.GetRoundingErrorOfIndicationAtLoad(certificate, maxCapacityOfRange, true);
            double u2 = Components.GetRoundingErrorOfNoLoadIndication(certificate, true);
            double u4 = Components.GetErrorDueToRepeatability(certificate, option);                     
            double u10 = uncertaintyOfTheError;
            // This overload takes the certificate and option, unlike the load-based three-argument
            // form used for u3 in the per-point calculation.
            double u11 = Components.GetErrorDueToOffCenterPosition(certificate, option);
            double u12 = Components.GetUncertaintyDueToTareBalancingOperation(certificate, option);
            double u13 = Components.GetUncertaintyDueToChangeInAmbientTemperature(certificate, option);

            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U1, u1, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U2, u2, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U4, u4, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U10, u10, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U11, u11, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U12, u12, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U13, u13, range, option.Value, loadAtTheLowerLimit);

            var alpha2W = Math.Pow(u1, 2.0) + Math.Pow(u2, 2.0) + Math.Pow(u4, 2.0);
            var beta2W = Math.Pow(u10, 2.0) + Math.Pow(u13, 2.0) + Math.Pow(u12, 2.0) + Math.Pow(u11, 2.0);

            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Alpha2W, alpha2W, range, option.Value, loadAtTheLowerLimit);
            CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Beta2W, beta2W, range, option.Value, loadAtTheLowerLimit);

            var minValue = CoverageFactor * Math.Sqrt(alpha2W + beta2W * Math.Pow(certificate.Device.GetMinLoad(range.Number), 2.0));
            var maxValue = CoverageFactor * Math.Sqrt(alpha2W + beta2W * Math.Pow((double)range.MaxCapacity, 2.0));

            return new Tuple<double, double>(minValue, maxValue);
        }

        /// <summary>
        /// Straight line through (minLoad, uWmn) and (maxCapacity, uWm), widened by |approximation|
        /// in both intercept and slope. Example: uWmn = 0.002, uWm = 0.02, minLoad 0, max 1000,
        /// approximation 1e-5 gives a = 0.002 and b = 0.018/1000 + 1e-5 = 2.8e-5. When max capacity
        /// equals min load, the slope division yields infinity or NaN.
        /// </summary>
        public Tuple<double, double> GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(IDkdCertificate certificate, double uWmn, double uWm, double approximation, Range range)
        {
            var minLoad = certificate.Device.GetMinLoad(range.Number);
            double a = uWmn + minLoad * Math.Abs(approximation);
            double b = (uWm - uWmn) / ((double)range.MaxCapacity - minLoad) + Math.Abs(approximation);
            return new Tuple<double, double>(a, b);
        }

        /// <summary>
        /// Evaluates the line relative to the range's minimum load. Continuing the example, load
        /// 500 gives 0.002 + 2.8e-5·500 = 0.016.
        /// </summary>
        public double GetMeasurementUncertainty(double a, double b, double load, double rangeMinCapacity)
        {
            return a + b * (load - rangeMinCapacity);
        }

        /// <summary>
        /// Flattens every error-of-indication test and keeps readings that are Euramet or not
        /// annex, so a reading flagged as both still counts.
        /// </summary>
        public List<ErrorOfIndicationReading> GetErrorOfIndicationReadings(IDkdCertificate certificate)
        {
            return certificate.ErrorOfIndication.Tests
                    .SelectMany(x => x.Readings)
                    .Where(x => x.IsEuramet || !@x.IsAnnex)
                    .ToList();
        }

        /// <summary>
        /// Runs the full chain for one option. It collects (load, error, discrete uncertainty) for
        /// each kept reading, fits the approximation once, and builds global and linear values per
        /// range. It then evaluates the line of the range holding factor × GetMaxCapacity(0).
        /// Computing discrete uncertainties also stores per-point components as a side effect.
        /// </summary>
        public double GetMeasurementUncertaintyAtFactor(IDkdCertificate certificate, Options? option, double factor)
        {
            var errorOfIndicationReadings = GetErrorOfIndicationReadings(certificate);

            var readingValues = new List<Tuple<double, double, double>>();
            foreach (var errorOfIndicationReading in errorOfIndicationReadings)
            {
                // The option picks the as-found or as-left error; the discrete uncertainty is
                // computed for the same option.
                double errorOfIndication = option == Options.AsFound ? errorOfIndicationReading.AsFound.Value.ActualValue : errorOfIndicationReading.AsLeft.Value.ActualValue;
                double uncertaintyOfTheDiscreteValue = GetStandardUncertaintyOfDiscreteValues(certificate, option, errorOfIndicationReading.TestPoint);
                readingValues.Add(new Tuple<double, double, double>(errorOfIndicationReading.Cmv.ActualValue, errorOfIndication, uncertaintyOfTheDiscreteValue));
            }

            double approximation = GetApproximationOfTheErrorOfIndication(readingValues);
            double uncertaintyOfTheError = GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(readingValues);

            var rangesUncertainty = new List<RangeUncertainty>();
            // The approximation and its uncertainty are shared by all ranges; only the global and
            // linear values differ per range.
            foreach (var range in certificate.Device.Ranges)
            {
                var loadAtBottom = certificate.Device.GetMinLoad(range.Number);
                var item = new RangeUncertaintyValues();

                var global = GetGlobalUncertaintyOfWeighingResults(certificate, option, approximation, uncertaintyOfTheError, range);
                item.UwMin.Actual = global.Item1;
                item.UwMax.Actual = global.Item2;

                var linear = GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(
                        certificate,
                        item.UwMin.ActualValue,
                        item.UwMax.ActualValue,
                        approximation,
                        range);

                item.Alpha.Actual = linear.Item1;
                item.Beta.Actual = linear.Item2;
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.A1, approximation, range, option.Value, loadAtBottom);
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Alpha, linear.Item1, range, option.Value, loadAtBottom);
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Beta, linear.Item2, range, option.Value, loadAtBottom);

                // One entry per range number: if two ranges share a number, the later one
                // overwrites the earlier entry's values.
                var rangeUncertainty = rangesUncertainty.FirstOrDefault(x => x.RangeNumber == range.Number);
                if (rangeUncertainty == null)
                {
                    rangeUncertainty = new RangeUncertainty { RangeNumber = range.Number };
                    rangesUncertainty.Add(rangeUncertainty);
                }
                // The AsFound slot holds the values for whichever option was requested, and the
                // lookup below reads the same slot.
                rangeUncertainty.AsFound = item;
            }

            // Example: factor 0.5 with GetMaxCapacity(0) = 2000 gives load 1000, and the range
            // containing 1000 is used.
            var load = factor*certificate.Device.GetMaxCapacity(0);
            var rng = certificate.Device.GetRangeByLoad(load);
            var selectedRange = rangesUncertainty.FirstOrDefault(x => x.RangeNumber == rng.Number);
            if (selectedRange != null)
            {
                var values = selectedRange.AsFound;
                return this.GetMeasurementUncertainty(values.Alpha.ActualValue, values.Beta.ActualValue, load, certificate.Device.GetMinLoad(selectedRange.RangeNumber));
            }
            // No computed range matching the selected range number gives 0.
            return 0.0;
        }

        /// <summary>
        /// Smallest load whose relative uncertainty meets the accuracy: (α·SF)/(accuracy − β·SF).
        /// Example: α = 0.002, β = 2.8e-5, SF = 1, accuracy 0.001 gives 0.002/0.000972 ≈ 2.06. If
        /// β·SF reaches the accuracy, the result becomes infinite or negative.
        /// </summary>
        public double GetMinimumSampleWeight(double alpha, double beta, double safetyFactor, double accuracy)
        {
            return (alpha * safetyFactor) / (accuracy - (beta * safetyFactor));
        }

        /// <summary>
        /// Uses SafetyFactor 1 and accuracy 0.001.
        /// </summary>
        public double GetMinimumSampleWeightForPlausibilityCheck(IDkdCertificate certificate, Options? option)
        {
            return this.GetMinimumSampleWeightForPlausibilityCheck(certificate, option, SafetyFactor, Accuracy);
        }

        /// <summary>
        /// Same reading filter and fitting steps as GetMeasurementUncertaintyAtFactor, but only for
        /// the range containing zero load. Its linear coefficients give the minimum sample weight.
        /// </summary>
        public double GetMinimumSampleWeightForPlausibilityCheck(IDkdCertificate certificate, Options? option, double safetyFactor, double accuracy)
        {
            var errorOfIndicationReadings = certificate.ErrorOfIndication.Tests
                                            .SelectMany(x => x.Readings)
                                            .Where(x => x.IsEuramet || !x.IsAnnex)
                                            .ToList();

            var readingValues = new List<Tuple<double, double, double>>();
            foreach (var errorOfIndicationReading in errorOfIndicationReadings)
            {
                double errorOfIndication = option == Options.AsFound ? errorOfIndicationReading.AsFound.Value.ActualValue : errorOfIndicationReading.AsLeft.Value.ActualValue;
                double uncertaintyOfTheDiscreteValue = GetStandardUncertaintyOfDiscreteValues(certificate, option, errorOfIndicationReading.TestPoint);
                readingValues.Add(new Tuple<double, double, double>(errorOfIndicationReading.Cmv.ActualValue, errorOfIndication, uncertaintyOfTheDiscreteValue));
            }

            double approximation = GetApproximationOfTheErrorOfIndication(readingValues);
            double uncertaintyOfTheError = GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(readingValues);


            var selectedRange = certificate.Device.GetRangeByLoad(0.0);
            var global =
                GetGlobalUncertaintyOfWeighingResults(certificate, option, approximation, uncertaintyOfTheError, selectedRange);
            double minGlobalUncertainty = global.Item1;
            double maxGlobalUncertainty = global.Item2;


            var linear =
                GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(
                    certificate, minGlobalUncertainty,
                    maxGlobalUncertainty, approximation, selectedRange);
            double alpha = linear.Item1;
            double beta = linear.Item2;
            return this.GetMinimumSampleWeight(alpha, beta, safetyFactor, accuracy);
        }
    }
}
