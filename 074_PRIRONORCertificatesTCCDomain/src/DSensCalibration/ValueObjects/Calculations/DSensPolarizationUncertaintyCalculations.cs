/*
 * Derives three uncertainty components for one DSens polarization point from its DMM and sensor
 * statistics and the multimeter's accuracy data. Create first requires the polarization's
 * Calculations to be present and returns a validation failure if they are not. Only then does it
 * compute the values into an immutable value object compared by all three fields.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations
{
    public sealed class DSensPolarizationUncertaintyCalculations : ValueObject
    {
        /// <summary>
        /// Multiplier applied after a random error is divided by the square root of 10, shared by
        /// both repeatability formulas.
        /// </summary>
        private const decimal URepeatabilityN10 = 1.06m;

        private DSensPolarizationUncertaintyCalculations()
        {

        }

        public decimal DmmUDvm { get; init; }
        public decimal DmmURepeatability { get; init; }
        public decimal SensorURepeatability { get; init; }

        internal static Result<DSensPolarizationUncertaintyCalculations, IValidationState> Create(
          DSensPolarization polarization, Candidates.DigitalMultimeterCalculationsCandidate digitalMultimeterEntity)
        {
            return
                ValidationStateBuilder.Pure()
                    .Ensure(polarization.Calculations != null, DSensCalibrationErrors.PolarizationCalculationsAreRequired())
                    .Map(_ =>
                    {
                        // Half the reading percentage of the absolute mean, plus half the range
                        // percentage of the range. For example, mean 10, reading 0.01 % and range
                        // 0.002 % of 100 give 0.0005 + 0.001 = 0.0015. Only the reading term is
                        // made absolute.
                        var dmmUDvm = Math.Abs(polarization.Calculations.DMM.Mean.OriginalValue * (digitalMultimeterEntity.ReadingPercent / 2) / 100)
                                        + (digitalMultimeterEntity.RangePercent / 2 * digitalMultimeterEntity.Range / 100);
                        // Random error divided by sqrt(10), which is computed in double and cast
                        // to decimal, then multiplied by 1.06. A random error of 0.5 gives about
                        // 0.1676.
                        var dmmURepeatability = polarization.Calculations.DMM.RandomError.OriginalValue / (decimal)Math.Sqrt(10) * URepeatabilityN10;
                        var sensorURepeatability = polarization.Calculations.Sensor.RandomError.OriginalValue / (decimal)Math.Sqrt(10) * URepeatabilityN10;

                        return new DSensPolarizationUncertaintyCalculations
                        {
                            DmmUDvm = dmmUDvm,
                            DmmURepeatability = dmmURepeatability,
                            SensorURepeatability = sensorURepeatability
                        };
                    });

        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DmmUDvm;
            yield return DmmURepeatability;
            yield return SensorURepeatability;
        }
    }
}
