using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// Represents an abstract base class for eccentricity view model calculations.
    /// </summary>
    public abstract class EccentricityViewModelBaseCalculations : IEccentricityCalculation
    {
        /// <summary>
        /// Data object containing information related to eccentricity testing test.
        /// </summary>
        protected readonly IEccentricityTestViewModel _data;

        /// <summary>
        /// Data object containing information related to eccentricity weighing device.
        /// </summary>
        protected readonly IEccentricityMpeCalculationData _mpeData;

        /// <summary>
        /// Represents the allowed weight applied for the weight applied MPE (Maximum Permissible Error).
        /// </summary>
        private WeightAppliedMpe _weightAppliedMpeAllowed;

        /// <summary>
        /// Gets the result of indication related to eccentricity calculation.
        /// </summary>
        /// <value>
        /// The result of indication.
        /// </value>
        public abstract IndicationResult? Result { get; }

        /// <summary>
        /// This abstract base class provides common functionality for eccentricity view model calculations.
        /// </summary>
        /// <remarks>
        /// The EccentricityViewModelBaseCalculations class is an abstract base class that is responsible
        /// for providing common functionality for eccentricity view model calculations. It contains a data object
        /// _data that represents the data related to the eccentricity test. The class has overloaded constructors
        /// and properties that allow for different calculations and evaluations related to eccentricity data.
        /// </remarks>
        public EccentricityViewModelBaseCalculations(IEccentricityTestViewModel eccentricityNonTruckTestViewModel)
        {
            // Only this constructor sets _data; the other sets only _mpeData, so each instance has
            // just one of the two.
            _data = eccentricityNonTruckTestViewModel ?? throw new ArgumentNullException(nameof(eccentricityNonTruckTestViewModel));
        }

        /// <summary>
        /// This abstract base class provides common functionality for eccentricity view model calculations.
        /// </summary>
        public EccentricityViewModelBaseCalculations(IEccentricityMpeCalculationData eccentricityMpeCalculationData)
        {
            _mpeData = eccentricityMpeCalculationData ?? throw new ArgumentNullException(nameof(eccentricityMpeCalculationData));
        }

        /// <summary>
        /// Gets the maximum permissible error (MPE) for the eccentricity test.
        /// </summary>
        /// <value>
        /// The maximum permissible error (MPE) for the eccentricity test.
        /// </value>
        public double MPE
        {
            get
            {
                // Reading MPE also records the weight it was calculated for, and
                // GetWeightAppliedMpe compares against that.
                var (weightApplied, mpe) = CalculateMpe();
                
                _weightAppliedMpeAllowed = new WeightAppliedMpe(weightApplied, mpe);
                
                return mpe;
            }
        }

        /// <summary>
        /// Gets the format string for the maximum permissible error (MPE) of the eccentricity test.
        /// </summary>
        public string MpeFormat
        {
            get
            {
                var (data, checkWeight) = GetCalculationsData();
                // Periodic inspection uses the verification interval as is; otherwise a tenth of
                // it, as the MPE can be halved and needs a finer format.
                var result = data.IsPeriodicInspection ? checkWeight ?? 0 : (checkWeight ?? 0) / 10;
                return result.GetFormatString();
            } 
        }

        /// <summary>
        /// Gets the weight applied MPE for a given weight applied value.
        /// </summary>
        /// <param name="weightApplied">The weight applied value.</param>
        /// <returns>The weight applied MPE.</returns>
        public WeightAppliedMpe GetWeightAppliedMpe(double weightApplied)
        {
            // Fills the stored baseline from the current weight applied on first use.
            if(_weightAppliedMpeAllowed == null) _ = MPE;

            var (_, mpe) = CalculateMpe(weightApplied);

            // A different MPE marks the result as changed and leaves the stored baseline alone.
            if (mpe != _weightAppliedMpeAllowed.Mpe) return new WeightAppliedMpe(weightApplied, mpe, true);

            // With the same MPE, the baseline moves to the new weight.
            if (weightApplied != _weightAppliedMpeAllowed.WeightApplied) _weightAppliedMpeAllowed = new WeightAppliedMpe(weightApplied, mpe);

            return _weightAppliedMpeAllowed;
        }
 
        private (IEccentricityMpeCalculationData data, double? checkWeight) GetCalculationsData()
        {
            // Whichever of the two data objects this instance was built with.
            var data = _mpeData ?? _data;

            var checkWeight = data.IsMultiRange ? data.CurrentTestRange?.Verification : data.CurrentWeightRange?.Verification;

            return (data, checkWeight);
        }

        private (double weightApplied, double mpe) CalculateMpe(double? weightApplied = null)
        {
            var (data, checkWeight) = GetCalculationsData(); 

            // With no verification interval the MPE is 0.
            if (checkWeight == null) return (data.WeightApplied, 0);

            // An explicit weight uses the interval of the range that holds it, falling back to the
            // current one.
            if (weightApplied != null)
                checkWeight = data.GetWeightRange((double)weightApplied)?.Verification ?? checkWeight;

            weightApplied = weightApplied ?? data.WeightApplied;

            // Load in verification intervals, e.g. 6000 / 20 = 300.
            double? weightAppliedRatio = weightApplied / checkWeight;

            const double limit1 = 50_000;
            const double limit2 = 200_000;
            
            double coefficent = 0;
            double totalWeights  = 0;

            switch (data.CertificateDeviceClass)
            {
                case "I":
                    coefficent = limit1;
                    totalWeights = limit2;
                    break;
                case "II":
                    coefficent = limit1 / 10;
                    totalWeights = limit2 / 10;
                    break;
                case "III":
                    coefficent = limit1 / 100;
                    totalWeights = limit2 / 100;
                    break;
                case "IIII":
                    coefficent = limit1 / 1000;
                    totalWeights = limit2 / 1000;
                    break;
            }

            double coefficientMultiplier;

            // Up to the first band gives 1 interval, up to the second 2, above that 3; e.g. class
            // III with ratio 300 is 1, with 1500 it is 3.
            if (weightAppliedRatio.LessThanOrAlmostEqual(coefficent)) coefficientMultiplier = 1;
            else if (weightAppliedRatio.LessThanOrAlmostEqual(totalWeights)) coefficientMultiplier = 2;
            else coefficientMultiplier = 3;
            
            // Halved outside periodic inspection, e.g. 2 intervals becomes 1.
            if (!data.IsPeriodicInspection) coefficientMultiplier /= 2;

            // Multiplier times interval, e.g. 3 * 20 = 60 in periodic inspection or 1.5 * 20 = 30
            // otherwise.
            return (weightApplied.Value, coefficientMultiplier * checkWeight.Value);
        }
    }
}
