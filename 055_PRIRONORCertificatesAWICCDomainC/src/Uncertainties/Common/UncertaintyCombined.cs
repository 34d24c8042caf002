/*
 * Merges independent uncertainty contributions into one combined standard uncertainty by taking
 * the square root of their sum. The reference-mass, mean-error and two in-use factories add terms
 * that already are variances. The at-calibration factory squares each term with Square before
 * adding. Each factory computes in double, casts to decimal and wraps the result in a Numeric.
 * Only the at-calibration result keeps UncertaintyAtCalibration.CalculationPrecision; the others
 * go through Numeric.Create.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class UncertaintyCombined : ValueObject
    {
        public Numeric Value { get; private set; }

        private UncertaintyCombined()
        {
        }

        /// <summary>
        /// A null precision lets Numeric.Create pick the precision, while a given precision goes
        /// straight to the Numeric constructor.
        /// </summary>
        private UncertaintyCombined(decimal value, int? precision = null)
        {
            Value = precision == null ? Numeric.Create(value) : new Numeric(value, precision.Value);
        }

        /// <summary>
        /// All six arguments are taken as variances and added unchecked. If the sum is negative,
        /// Math.Sqrt returns NaN and the decimal cast throws OverflowException. For example, 0.0003
        /// + 0.0001 with the rest zero gives √0.0004 = 0.02.
        /// </summary>
        internal static UncertaintyCombined CreateReferenceMass(
            double uncertaintyReferenceTestWeights,
            double contributionFromDriftOfWeights,
            double contributionStandardDeviation,
            double contributionControlInstrumentAtZero,
            double contributionControlInstrumentAtLoad,
            double uncertaintyDueToAirDensityVariation)
        {
            var combined = Math.Sqrt(
                uncertaintyReferenceTestWeights +
                contributionFromDriftOfWeights +
                contributionStandardDeviation +
                contributionControlInstrumentAtZero +
                contributionControlInstrumentAtLoad +
                uncertaintyDueToAirDensityVariation);

            return new UncertaintyCombined((decimal) combined);
        }

        /// <summary>
        /// Resolution at load and at zero, reproducibility, eccentricity and reference mass each
        /// supply Uncertainty. Repeatability supplies its Value, which is added in the same way as
        /// a variance.
        /// </summary>
        internal static UncertaintyCombined CreateMeanError(
            ResolutionAwi resolution,
            ResolutionAwiAtZeroLoad resolutionAtZero,
            MeanError.ValueObjects.UncertaintyRepeatability uncertaintyRepeatability,
            MeanError.ValueObjects.ReproducibilityMaxDifference rprMaxDiff,
            MeanError.ValueObjects.EccentricityMaxDifference eccMaxDiff,
            ReferenceMassValue mass)
        {
            if (resolution == null) throw new ArgumentNullException(nameof(resolution));
            if (resolutionAtZero == null) throw new ArgumentNullException(nameof(resolutionAtZero));
            if (uncertaintyRepeatability == null) throw new ArgumentNullException(nameof(uncertaintyRepeatability));
            if (rprMaxDiff == null) throw new ArgumentNullException(nameof(rprMaxDiff));
            if (eccMaxDiff == null) throw new ArgumentNullException(nameof(eccMaxDiff));
            if (mass == null) throw new ArgumentNullException(nameof(mass));

            // When project settings exclude the zero-load term, resolutionAtZero.Uncertainty is
            // 0.0 and leaves the sum unchanged.
            var combined = Math.Sqrt(
                resolution.Uncertainty +
                resolutionAtZero.Uncertainty +
                uncertaintyRepeatability.Value +
                rprMaxDiff.Uncertainty +
                eccMaxDiff.Uncertainty +
                mass.Uncertainty);

            return new UncertaintyCombined((decimal) combined);
        }

        /// <summary>
        /// Sums the same eight terms as CreateInUseReading and adds meanError.Uncertainty as a
        /// ninth. A change to one list of terms has to be matched in the other, or the two results
        /// drift apart.
        /// </summary>
        internal static UncertaintyCombined CreateInUseWeighing(
            ResolutionAwi resolution,
            InUse.ValueObjects.UncertaintyRepeatability uncertaintyRepeatability,
            InUse.ValueObjects.ReproducibilityMaxDifference rprMaxDiff,
            InUse.ValueObjects.EccentricityMaxDifference eccMaxDiff,
            StabilityAutomaticZeroSetting stabilityAutomaticZero,
            TemperatureVariation temperatureVariation,
            AirDensityVariation airDensityVariation,
            DriftAwi driftAwi,
            MeanErrorCombined meanError)
        {
            if (resolution == null) throw new ArgumentNullException(nameof(resolution));
            if (uncertaintyRepeatability == null) throw new ArgumentNullException(nameof(uncertaintyRepeatability));
            if (rprMaxDiff == null) throw new ArgumentNullException(nameof(rprMaxDiff));
            if (eccMaxDiff == null) throw new ArgumentNullException(nameof(eccMaxDiff));
            if (stabilityAutomaticZero == null) throw new ArgumentNullException(nameof(stabilityAutomaticZero));
            if (temperatureVariation == null) throw new ArgumentNullException(nameof(temperatureVariation));
            if (airDensityVariation == null) throw new ArgumentNullException(nameof(airDensityVariation));
            if (driftAwi == null) throw new ArgumentNullException(nameof(driftAwi));
            if (meanError == null) throw new ArgumentNullException(nameof(meanError));

            var combined = Math.Sqrt(
                resolution.Uncertainty +
                uncertaintyRepeatability.Value +
                rprMaxDiff.Uncertainty +
                eccMaxDiff.Uncertainty +
                stabilityAutomaticZero.Uncertainty +
                temperatureVariation.Uncertainty +
                airDensityVariation.Uncertainty +
                driftAwi.Uncertainty +
                meanError.Uncertainty);

            return new UncertaintyCombined((decimal) combined);
        }

        /// <summary>
        /// Mirrors CreateInUseWeighing without the mean-error term, so the reading result is never
        /// larger than the weighing result for the same inputs.
        /// </summary>
        internal static UncertaintyCombined CreateInUseReading(
            ResolutionAwi resolution,
            InUse.ValueObjects.UncertaintyRepeatability uncertaintyRepeatability,
            InUse.ValueObjects.ReproducibilityMaxDifference rprMaxDiff,
            InUse.ValueObjects.EccentricityMaxDifference eccMaxDiff,
            StabilityAutomaticZeroSetting stabilityAutomaticZero,
            TemperatureVariation temperatureVariation,
            AirDensityVariation airDensityVariation,
            DriftAwi driftAwi)
        {
            if (resolution == null) throw new ArgumentNullException(nameof(resolution));
            if (uncertaintyRepeatability == null) throw new ArgumentNullException(nameof(uncertaintyRepeatability));
            if (rprMaxDiff == null) throw new ArgumentNullException(nameof(rprMaxDiff));
            if (eccMaxDiff == null) throw new ArgumentNullException(nameof(eccMaxDiff));
            if (stabilityAutomaticZero == null) throw new ArgumentNullException(nameof(stabilityAutomaticZero));
            if (temperatureVariation == null) throw new ArgumentNullException(nameof(temperatureVariation));
            if (airDensityVariation == null) throw new ArgumentNullException(nameof(airDensityVariation));
            if (driftAwi == null) throw new ArgumentNullException(nameof(driftAwi));

            var combined = Math.Sqrt(
                resolution.Uncertainty +
                uncertaintyRepeatability.Value +
                rprMaxDiff.Uncertainty +
                eccMaxDiff.Uncertainty +
                stabilityAutomaticZero.Uncertainty +
                temperatureVariation.Uncertainty +
                airDensityVariation.Uncertainty +
                driftAwi.Uncertainty);

            return new UncertaintyCombined((decimal) combined);
        }

        /// <summary>
        /// Unlike the other factories, these eight inputs are standard uncertainties rather than
        /// variances, so each one is squared before adding. For example, 0.003 and 0.004 with the
        /// rest zero give √(0.000009 + 0.000016) = 0.005.
        /// </summary>
        internal static UncertaintyCombined CreateAtCalibration(
            RoundingErrorOfIndicationAtLoad roundingErrorOfIndicationAtLoad,
            RoundingErrorOfNoLoadIndication roundingErrorOfNoLoadIndication,
            ErrorDueToOffCenterPosition errorDueToOffCenterPosition,
            ErrorDueToRepeatability errorDueToRepeatability,
            UncertaintyDueToReferenceMass uncertaintyDueToReferenceMass,
            CorrectionForAirBuoyancy correctionForAirBuoyancy,
            CorrectionForDriftOfWeights correctionForDriftOfWeights,
            CorrectionForConvection correctionForConvection)
        {
            if (roundingErrorOfIndicationAtLoad == null)
                throw new ArgumentNullException(nameof(roundingErrorOfIndicationAtLoad));
            if (roundingErrorOfNoLoadIndication == null)
                throw new ArgumentNullException(nameof(roundingErrorOfNoLoadIndication));
            if (errorDueToOffCenterPosition == null)
                throw new ArgumentNullException(nameof(errorDueToOffCenterPosition));
            if (errorDueToRepeatability == null) throw new ArgumentNullException(nameof(errorDueToRepeatability));
            if (uncertaintyDueToReferenceMass == null)
                throw new ArgumentNullException(nameof(uncertaintyDueToReferenceMass));
            if (correctionForAirBuoyancy == null) throw new ArgumentNullException(nameof(correctionForAirBuoyancy));
            if (correctionForDriftOfWeights == null)
                throw new ArgumentNullException(nameof(correctionForDriftOfWeights));
            if (correctionForConvection == null) throw new ArgumentNullException(nameof(correctionForConvection));

            var combined = Math.Sqrt(
                Square(roundingErrorOfIndicationAtLoad.Value) +
                Square(roundingErrorOfNoLoadIndication.Value) +
                Square(errorDueToOffCenterPosition.Value) +
                Square(errorDueToRepeatability.Value) +
                Square(uncertaintyDueToReferenceMass.Value) +
                Square(correctionForAirBuoyancy.Value) +
                Square(correctionForDriftOfWeights.Value) +
                Square(correctionForConvection.Value));

            // Keeping the at-calibration precision means the result is rounded the same way as its
            // components, such as CorrectionForAirBuoyancy.
            return new UncertaintyCombined((decimal) combined, UncertaintyAtCalibration.CalculationPrecision);
        }

        /// <summary>
        /// The decimal is converted to double before squaring, so any digits beyond double
        /// precision are lost.
        /// </summary>
        internal static double Square(decimal value)
        {
            return Math.Pow((double) value, 2);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
