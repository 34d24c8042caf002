/*
 * Computes the separate standard-uncertainty components of a weighing-instrument calibration from
 * a certificate, plus per-point terms for fitting the error of indication. Most turn a bound or a
 * spread into a standard uncertainty by dividing by √3, 2√3 or √12. Where tests or readings are
 * read, only those flagged IsEuramet count. Where Options matters, AsFound picks as-found values
 * and any other value, null included, picks as-left. The drift factor is read once at
 * construction; the other services are injected and only called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Calculations.Impl
{
    internal class UncertaintyComponents : IUncertaintyComponents
    {
        private const double TemperatureCoefficientConstant = 0.000001;
        /// <summary>
        /// Multiplied by the load and added to the buoyancy component only when no adjustments were
        /// made.
        /// </summary>
        private const double AirBuoyancyConstant = 0.00000866;
        /// <summary>
        /// Temperature difference used for every weight in the convection component.
        /// </summary>
        private const double TemperatureDifference = 2;

        private readonly double _kd;

        private IChangeInApparentMassProcess ChangeInMassProcess { get; set; }
        private IGeneralCalculations GeneralCalculations { get; set; }
        private IWeightSelection WeightSelection { get; set; }
        private IWeightUnitConversion WeightUnitConversion { get; set; }

        public UncertaintyComponents(
            IGeneralCalculations generalCalculations,
            IWeightSelection weightSelection,
            IWeightUnitConversion weightUnitConversion,
            IChangeInApparentMassProcess changeInApparentMass,
            ITechnicianInfo technicianInfo
            )
        {
            ChangeInMassProcess = changeInApparentMass;
            GeneralCalculations = generalCalculations;
            WeightSelection = weightSelection;
            WeightUnitConversion = weightUnitConversion;
            _kd = technicianInfo.KdFactor;
        }

        /// <summary>
        /// Flattens every error-of-indication test's readings in order and keeps the IsEuramet
        /// ones; tare balancing pairs them consecutively in this order.
        /// </summary>
        public IList<ErrorOfIndicationReading> GetErrorOfIndicationReadings(IDkdCertificate certificate)
        {
            return certificate.ErrorOfIndication.Tests
                .SelectMany(x => x.Readings)
                .Where(x => x.IsEuramet)
                .ToList();
        }

        /// <summary>
        /// Divides the readability at the load by 2√3, halving it first in changeover mode unless
        /// ignoreHrv is set. Readability 0.01 gives about 0.00289, or 0.00144 in changeover mode. A
        /// near-zero load contributes nothing.
        /// </summary>
        public double GetRoundingErrorOfIndicationAtLoad(IDkdCertificate certificate, double load, bool ignoreHrv = false)
        {
            if (load.AlmostEqual(0))
            {
                return 0;
            }

            double readability = certificate.Device.GetReadability(load, ignoreHrv);

            if (certificate.SelectedDisplayMode == DisplayMode.Changeover && !ignoreHrv)
            {
                readability = readability * 0.5;
            }

            return readability / (2 * Math.Sqrt(3));
        }

        /// <summary>
        /// Same rule using the readability of the finest range, with no zero-load shortcut.
        /// </summary>
        public double GetRoundingErrorOfNoLoadIndication(IDkdCertificate certificate, bool ignoreHrv = false)
        {
            double readability = certificate.Device.GetReadability(RangeOption.FinestRange, ignoreHrv);

            if (certificate.SelectedDisplayMode == DisplayMode.Changeover && !ignoreHrv)
            {
                readability = readability * 0.5;
            }

            return readability / (2 * Math.Sqrt(3));
        }

        /// <summary>
        /// Scales the eccentricity deviation to the error-of-indication load: loads 100 and 50 with
        /// deviation 0.02 give 2 / 173.2 ≈ 0.0115. A zero eccentricityTestLoad gives infinity or
        /// NaN.
        /// </summary>
        public double GetErrorDueToOffCenterPosition(double eoiTestLoad, double maxEccentricityDeviation, double eccentricityTestLoad)
        {
            return (eoiTestLoad * maxEccentricityDeviation) / (2 * eccentricityTestLoad * Math.Sqrt(3));
        }

        /// <summary>
        /// Standard deviation of deflections, each the test's CMV actual (0 when missing) minus one
        /// reading; readings lacking the chosen value are dropped. CMV 100 with readings 100.01,
        /// 99.99 and 100.00 gives deflections -0.01, 0.01 and 0.00.
        /// </summary>
        public double GetErrorDueToRepeatability(IDkdCertificate certificate, Options? option)
        {
            IList<double> deflections = certificate.Repeatability.Tests.Where(x => x.IsEuramet).SelectMany(test => test.Readings, (test, reading) => new { test, reading })
                .Where(a => (option == Options.AsFound && a.reading.AsFound != null) || (option != Options.AsFound && a.reading.AsLeft != null))
                .Select(a => a.test.Cmv.Actual.GetValueOrDefault() - (option == Options.AsFound ? a.reading.AsFound.Value.ActualValue : a.reading.AsLeft.Value.ActualValue)).ToList();
            return GeneralCalculations.GetStandardDeviation(deflections);
        }

        /// <summary>
        /// With conventional mass values the MPE is divided by 6, otherwise by √3: MPE 0.6 gives
        /// 0.1 or about 0.346.
        /// </summary>
        public double GetUncertaintyDueToReferenceMass(IDkdCertificate certificate, double mpe)
        {
            if (!certificate.UseCmv)
            {
                return mpe / Math.Sqrt(3);
            }
            return mpe / 6;
        }

        /// <summary>
        /// Returns mpe / (4√3), plus AirBuoyancyConstant × load when no adjustments were made: MPE
        /// 0.4 at load 1000 gives 0.0577 + 0.00866 ≈ 0.0664.
        /// </summary>
        public double GetCorrectionForAirBuoyancy(IDkdCertificate certificate, double mpe, double load, bool adjustmentsMade)
        {
            if (!adjustmentsMade)
            {
                return AirBuoyancyConstant * load + (mpe / (4 * Math.Sqrt(3)));
            }

            return mpe / (4 * Math.Sqrt(3));
        }

        /// <summary>
        /// kd 1 and MPE 0.3 give 0.3 / 5.196 ≈ 0.0577.
        /// </summary>
        public double GetCorrectionForDriftOfWeightsSinceLastCalibration(IDkdCertificate certificate, double mpe)
        {
            return _kd * mpe / (3 * Math.Sqrt(3));
        }

        public double GetCorrectionForConvection(IDkdCertificate certificate, double load)
        {
            //Magic string with the E2 and F1 comparisons, which are the max weight class values supported at the moment.
            //If we start supporting more and more weight classes this will have to be adjust.
            string minimumWeightClass = certificate.SelectedWeights.OrderByDescending(x => x.Class).Select(x => x.Class).FirstOrDefault();
            // Descending string order makes the letter-wise last class decide. A set of E2 and F1
            // gives F1 and continues; F1 and F2 give F2 and return zero, as do no weights at all.
            if (minimumWeightClass == null || (!minimumWeightClass.Equals("E2", StringComparison.InvariantCultureIgnoreCase) && !minimumWeightClass.Equals("F1", StringComparison.InvariantCultureIgnoreCase)))
            {
                //If the minimum class is below F1, convection should be zero.
                return 0;
            }
            // Weight selection and the change-in-mass process work in grams, so the load goes to
            // grams and the summed correction comes back to the device unit.
            double convertedLoad = WeightUnitConversion.Convert(load, certificate.Device.UnitOfMeasure, WeightUnit.g);

            IList<WeightEquipment.Detail> weights = WeightSelection.SelectAppropriateWeights(certificate.SelectedWeights, convertedLoad, certificate.UseCmv);

            double correction = weights.Select(weight => ChangeInMassProcess.GetChangeByDifferenceAndMass(TemperatureDifference, (double)weight.Nominal)).Sum();

            correction = WeightUnitConversion.Convert(correction, WeightUnit.g, certificate.Device.UnitOfMeasure);

            return correction / Math.Sqrt(3);
        }

        /// <summary>
        /// Divides the deviation by CMV actual × √3, so the result is relative to the test load:
        /// 0.03 at 100 gives about 0.000173. Without a EURAMET test the component is zero.
        /// </summary>
        public double GetErrorDueToOffCenterPosition(IDkdCertificate certificate, Options? option)
        {
            EccentricityTest test = certificate.Eccentricity.Tests.FirstOrDefault(x => x.IsEuramet);

            if (test == null)
            {
                return 0;
            }

            return ((option == Options.AsFound ? test.AsFoundMaxDeviation.ActualValue : test.AsLeftMaxDeviation.ActualValue) / (test.Cmv.ActualValue * Math.Sqrt(3)));
        }

        /// <summary>
        /// Spread of local slopes of error against indication. Each slope is the change in error
        /// over the change in indication for a consecutive pair, and the result is (largest −
        /// smallest) / √12. Indications 10.001, 50.003 and 100.004 at 10, 50 and 100 give slopes
        /// near 5.0e-5 and 2.0e-5, so about 8.7e-6. Equal consecutive indications divide by zero.
        /// </summary>
        public double GetUncertaintyDueToTareBalancingOperation(IDkdCertificate certificate, Options? option)
        {
            // Start values make any first slope both the minimum and the maximum; with fewer than
            // two readings the loop never runs and the component is zero.
            double minimum = double.MaxValue;
            double maximum = double.MinValue;

            var diffDeflections = new List<double>();
            var readings = new List<double>();

            IList<ErrorOfIndicationReading> errorOfIndicationReadings = GetErrorOfIndicationReadings(certificate);

            foreach (ErrorOfIndicationReading reading in errorOfIndicationReadings)
            {
                // Readings with no value for the chosen option are skipped, as for repeatability.
                if (option == Options.AsFound ? reading.AsFound == null : reading.AsLeft == null)
                {
                    continue;
                }

                double load = option == Options.AsFound ? reading.AsFound.Value.ActualValue : reading.AsLeft.Value.ActualValue;
                double conventional = reading.Cmv.ActualValue;

                diffDeflections.Add(load - conventional);
                readings.Add(load);
            }

            //must do it because EURAMET can have discontinuity in the readings
            for (int i = 0; i < diffDeflections.Count - 1; i++)
            {
                double diffDifferences = diffDeflections[i + 1] - diffDeflections[i];
                double loadDifferences = readings[i + 1] - readings[i];

                double result = diffDifferences / loadDifferences;

                if (result < minimum)
                {
                    minimum = result;
                }

                if (result > maximum)
                {
                    maximum = result;
                }
            }

            // Checked after the loop, this stops the untouched start values from giving (MinValue
            // − MaxValue) / √12.
            if (diffDeflections.Count < 2)
            {
                return 0;
            }

            return (maximum - minimum) / Math.Sqrt(12);
        }

        /// <summary>
        /// Coefficient × 0.000001 × temperature range / √12: coefficient 2 over range 10 gives
        /// about 5.77e-6.
        /// </summary>
        public double GetUncertaintyDueToChangeInAmbientTemperature(IDkdCertificate certificate, Options? option)
        {
            return ((certificate.TemperatureCoefficient * TemperatureCoefficientConstant) * certificate.TemperatureRange) / Math.Sqrt(12);
        }

        /// <summary>
        /// Terms of a fit of error ≈ f × indication weighted by 1/u²: returns (w·I², w·I·(I − W)).
        /// Dividing the summed second items by the summed first gives the f that minimises the
        /// summed GetChiSquaredPart values. With u 0.01, I 100.002 and W 100 the pair is about
        /// (1.00004e8, 2000.04).
        /// </summary>
        public Tuple<double, double> GetApproximationOfTheErrorOfIndicationAtPoint(double reading, double testLoad, double standardUncertainty)
        {
            double uw2 = Math.Pow(standardUncertainty, 2);

            double up2 = 1 / uw2;

            double indicatedMass = reading;
            double conventionalMass = testLoad;

            double eoi = indicatedMass - conventionalMass;

            double iPow2 = Math.Pow(indicatedMass, 2);


            double abs = up2 * iPow2;

            double apir = up2 * indicatedMass * eoi;

            return new Tuple<double, double>(abs, apir);
        }

        /// <summary>
        /// Weighted squared residual (f·I − (I − W))² / u²: f 0.00002 at that same point gives a
        /// residual near 4e-8 and a part near 1.6e-11.
        /// </summary>
        public double GetChiSquaredPart(double reading, double testLoad, double standardUncertainty, double approximationOfTheError)
        {
            double f = approximationOfTheError;

            double uw2 = Math.Pow(standardUncertainty, 2);
            double up2 = 1 / uw2;

            double Im = reading;
            double Wmn = testLoad;
            double eoi = Im - Wmn;


            return up2 * Math.Pow(f * Im - eoi, 2);
        }
    }
}
