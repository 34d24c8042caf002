/*
 * Derives the calibration results of a series burette against a reference burette whose
 * calculations are already available. Create first checks that both measurement groups carry
 * calculations, then builds the object and fills its results in a fixed order. That order is:
 * normalized values from the series measurements, the two zero volumes, the mean of the normalized
 * values, the systematic and random errors checked against MPE values for the device volume, and
 * finally the uncertainty. Later steps read properties set by earlier ones, so that order must be
 * kept. A failed validation or error check ends the chain and returns the failure instead of an
 * object.
 */
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using CSharpFunctionalExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Extensions;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public class BuretteCalibrationCalculation : ValueObject
    {
        /// <summary>
        /// Reference burette uncertainty taken from the candidate; CalculateUncertainty divides it
        /// by 1000 and by 2 before squaring it.
        /// </summary>
        private readonly decimal _uncertaintyAt;
        /// <summary>
        /// Multiplier applied to every normalized value, paired with the reference mean as the
        /// divisor.
        /// </summary>
        private readonly decimal _certifiedVolumeAt;
        private readonly BuretteVolume _deviceVolume;
        private readonly BuretteMeasurementsGroup _referenceBurette;
        private readonly BuretteMeasurementsGroup _seriesBurette;

        /// <summary>
        /// Reached only from Create after Validate succeeds. The result properties stay unset until
        /// Create's later steps run.
        /// </summary>
        private BuretteCalibrationCalculation(decimal uncertaintyAt, decimal certifiedVolumeAt, BuretteVolume deviceVolume, BuretteMeasurementsGroup referenceBurette, BuretteMeasurementsGroup seriesBurette, BuretteCalibrationCategory weightAt)
        {
            _uncertaintyAt = uncertaintyAt;
            _certifiedVolumeAt = certifiedVolumeAt;
            _deviceVolume = deviceVolume;
            _referenceBurette = referenceBurette.ThrowIfNull(nameof(referenceBurette));
            _seriesBurette = seriesBurette.ThrowIfNull(nameof(seriesBurette));
            WeightAt = weightAt;
        }

        public ReadOnlyCollection<decimal> IntermediateNormalizedValuesSeriesBurette { get; private set; }
        public BuretteCalibrationCategory WeightAt { get; }
        public Numeric VolumeTested { get; private set; }
        public Numeric DispensedVolume { get; private set; }
        public Numeric MeanNormalized { get; private set; }
        public BuretteCalibrationCalculationError SystematicError { get; private set; }
        public BuretteCalibrationCalculationError RandomError { get; private set; }
        public Numeric Uncertainty { get; private set; }

        /// <summary>
        /// Map builds the object only when validation succeeds, and each Tap then runs on that same
        /// instance. Each Check keeps the calculation as the result when the error factory
        /// succeeds, but returns that factory's failure otherwise. So SystematicError is assigned
        /// before RandomError is attempted, and CalculateUncertainty runs only when both are set.
        /// </summary>
        internal static Result<BuretteCalibrationCalculation, IValidationState> Create(BuretteCalibrationCalculationCandidate candidate)
        {
            return Validate(candidate.ReferenceBurette, candidate.SeriesBurette)
                .Map(data => new BuretteCalibrationCalculation(candidate.ReferenceBuretteUncertaintyAt, candidate.CertifiedVolumeAt, candidate.DeviceVolume, candidate.ReferenceBurette, candidate.SeriesBurette, candidate.WeightAt))
                .Tap(calculation => calculation.CalculateIntermediateNormalizedValues())
                .Tap(calculation => calculation.CalculateVolumeTested())
                .Tap(calculation => calculation.CalculateDispensedVolume())
                .Tap(calculation => calculation.CalculateMeanNormalized())
                .Check(calculation => BuretteCalibrationCalculationError.Create(calculation.GetSystematicError(), BuretteCalibrationCalculationMPE.Create(candidate.DeviceVolume, ErrorType.Systematic).MPE)
                    .Tap(error => calculation.SystematicError = error))
                .Check(calculation => BuretteCalibrationCalculationError.Create(calculation.GetRandomError(), BuretteCalibrationCalculationMPE.Create(candidate.DeviceVolume, ErrorType.Random).MPE)
                    .Tap(error => calculation.RandomError = error))
                .Tap(calculation => calculation.CalculateUncertainty());
        }

        /// <summary>
        /// Each series reading is scaled by certifiedVolumeAt divided by the unrounded reference
        /// mean. For example, a reading of 9.98 with certified volume 10 and reference mean 9.99
        /// gives about 9.98999. Values keep the measurement order, and a zero reference mean makes
        /// the decimal division throw DivideByZeroException.
        /// </summary>
        private void CalculateIntermediateNormalizedValues()
        {
            var values = new decimal[_seriesBurette.Measurements.Count];
            var index = 0;
            foreach (var measurement in _seriesBurette.Measurements)
            {
                values[index] = (decimal)measurement.Value.Value * _certifiedVolumeAt / _referenceBurette.Calculations.Value.Mean.OriginalValue;
                index++;
            }
            IntermediateNormalizedValuesSeriesBurette = values.ToReadOnlyCollection();
        }

        private void CalculateVolumeTested()
        {
            VolumeTested = 0M.ToNumeric<BuretteVolumeTestedRoundingRule>();
        }

        private void CalculateDispensedVolume()
        {
            DispensedVolume = 0M.ToNumeric<BuretteDispensedVolumeRoundingRule>();
        }

        private void CalculateMeanNormalized()
        {
            // Averages the unrounded normalized values. With no series measurements the collection
            // is empty and Average throws InvalidOperationException.
            MeanNormalized = IntermediateNormalizedValuesSeriesBurette.Average().ToNumeric<BuretteMeanNormalizedRoundingRule>();
        }

        private void CalculateUncertainty()
        {
            // Coverage multiplier for each category. Any other category value throws
            // ArgumentException, which Create does not catch.
            double GetConfidenceInterval(BuretteCalibrationCategory category)
            {
                switch (category)
                {
                    case BuretteCalibrationCategory.WeightAt10:
                        return 1.06;
                    case BuretteCalibrationCategory.WeightAt50:
                        return 1.11;
                    case BuretteCalibrationCategory.WeightAt100:
                        return 1.14;
                }
                throw new ArgumentException($"enum value {category} is not handled");
            }

            // The arithmetic runs in double and is converted back to decimal only at the end.
            // RandomError must already be set, as Create ensures, and its unrounded OriginalValue
            // is used.
            var firstValue = Math.Pow((double)_uncertaintyAt / 1000 / 2, 2);
            var secondValue = Math.Pow((double)RandomError.Error.OriginalValue * GetConfidenceInterval(WeightAt) / Math.Sqrt(BuretteMeasurementsGroup.GetMeasurementsCountByCategory(WeightAt)), 2);
            // Worked example with a category count of 4: uncertaintyAt 2 gives 0.001 squared, or
            // 1e-6. A random error of 0.004 times 1.11, divided by 2, gives 0.00222, which squares
            // to about 4.93e-6. The square root of the sum is about 0.002435, so the result before
            // rounding is about 0.00487.
            var calculation = 2 * (decimal)Math.Sqrt(firstValue + secondValue);
            Uncertainty = calculation.ToNumeric<BuretteUncertaintyRoundingRule>();
        }

        private Numeric GetSystematicError()
        {
            // Both values are cast to decimal before dividing by 100, so the division is decimal
            // rather than integer. For example, underlying values of 50 for WeightAt and 20 for
            // the device volume give 0.5 * 20 = 10, from which the unrounded mean is subtracted.
            return ((decimal)(int)WeightAt / 100 * (decimal)(int)_deviceVolume - MeanNormalized.OriginalValue).ToNumeric<BuretteSystematicErrorRoundingRule>();
        }

        private Numeric GetRandomError()
        {
            // Spread of the unrounded normalized values; the rounding rule is applied only to the
            // result.
            return IntermediateNormalizedValuesSeriesBurette.StandardDeviation().ToNumeric<BuretteRandomErrorRoundingRule>();
        }

        private static Result<Unit, IValidationState> Validate(BuretteMeasurementsGroup referenceBurette, BuretteMeasurementsGroup seriesBurette)
        {
            referenceBurette.ThrowIfNull(nameof(referenceBurette));
            seriesBurette.ThrowIfNull(nameof(seriesBurette));

            // Both conditions are passed to the builder, so missing calculations on both groups
            // can be reported in one result.
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(referenceBurette.Calculations.HasNoValue, BuretteCalibrationErrors.MeasurementsCalculationsRequired(referenceBurette.Id))
                .AppendErrorIf(seriesBurette.Calculations.HasNoValue, BuretteCalibrationErrors.MeasurementsCalculationsRequired(seriesBurette.Id));
        }

        /// <summary>
        /// Equality compares the derived results, the category and _uncertaintyAt. The certified
        /// volume, the device volume and the two measurement groups are not components.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return IntermediateNormalizedValuesSeriesBurette;
            yield return WeightAt;
            yield return VolumeTested;
            yield return DispensedVolume;
            yield return MeanNormalized;
            yield return SystematicError;
            yield return RandomError;
            yield return Uncertainty;
            yield return _uncertaintyAt;
        }
    }
}
