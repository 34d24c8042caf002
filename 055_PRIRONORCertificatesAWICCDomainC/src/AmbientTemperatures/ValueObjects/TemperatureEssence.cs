/*
 * Holds a temperature as rounded degrees plus a unit of measure, and compares instances by those
 * two values only. Instances come either from a validated candidate or from a 20 °C default. Every
 * constructor call passes the degrees through the stored rounding rule, so converted values are
 * rounded too. WithUoM converts between Celsius and Fahrenheit and only relabels other units.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects
{
    public class TemperatureEssence : ValueObject
    {
        internal const decimal DefaultDegrees = 20m;
        internal static readonly TemperatureUnitOfMeasure DefaultUnitOfMeasure = TemperatureUnitOfMeasure.Celsius;

        protected TemperatureEssence()
        {
            // No op to support EF
        }

        /// <summary>
        /// Kept so that conversions and With reuse the rounding of the original instance; it is not
        /// part of equality.
        /// </summary>
        internal IRoundingRule Rounding { get; }
        public decimal Degrees { get; }

        public TemperatureUnitOfMeasure UnitOfMeasure { get; }

        private protected TemperatureEssence(decimal degrees, TemperatureUnitOfMeasure unitOfMeasure, IRoundingRule rounding)
        {
            // A null rule throws before anything is stored, and Degrees always holds the rule's
            // rounded value, never the raw input.
            Rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            Degrees = rounding.RoundValue(degrees).RoundedValue;
            UnitOfMeasure = unitOfMeasure;
        }

        internal static TemperatureEssence Create(TemperatureUnitOfMeasure uom, IRoundingRule rounding)
        {
            // Starts from 20 °C and converts. Fahrenheit gives 20 * 9 / 5 + 32 = 68 before
            // rounding, Celsius keeps 20, and any other unit keeps 20 under the new label.
            return new TemperatureEssence(DefaultDegrees, DefaultUnitOfMeasure, rounding).WithUoM(uom);
        }
        
        /// <summary>
        /// Validates a temperature candidate and creates a temperature essence from it.
        /// </summary>
        /// <returns>Result.Failure with invalid validation state or the created TemperatureEssence.</returns>
        public static Result<TemperatureEssence, IValidationState> Create(TemperatureCandidate candidate, IRoundingRule rounding)
        {
            // A null candidate throws instead of failing validation. An unknown unit name returns
            // the unit's validation failure; otherwise the candidate's degrees are rounded into a
            // new essence.
            return ValidationStateBuilder.Combine(
                    ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate))),
                    TemperatureUnitOfMeasure.Create(candidate.UnitOfMeasure),
                    ValidationStateBuilder.Flatten)
                .Map(x => (Candidate: x.Item1, UnitOfMeasure: x.Item2))
                .Map(x => new TemperatureEssence(x.Candidate.Degrees, x.UnitOfMeasure, rounding));
        }


        internal Result<TemperatureEssence, IValidationState> With(TemperatureCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            // If the unit is the current one, the candidate's degrees are taken. If it is a
            // different Celsius or Fahrenheit unit, the current degrees are converted and the
            // candidate's are ignored, so 20 °C with a Fahrenheit candidate gives 68 °F. Any other
            // unit takes the candidate's degrees.
            return ValidationStateBuilder.Pure(candidate)
                .Bind(x => TemperatureUnitOfMeasure.Create(x.UnitOfMeasure))
                .Bind(x => x switch
                       {
                           { } when UnitOfMeasure == x => Create(candidate, Rounding),
                           _ when x == TemperatureUnitOfMeasure.Celsius || x == TemperatureUnitOfMeasure.Fahrenheit => ValidationStateBuilder.Pure(WithUoM(x)),
                           _ => Create(candidate, Rounding)
                       });
        }


        internal TemperatureEssence WithUoM(TemperatureUnitOfMeasure uom)
        {
            return uom switch
            {
                _ when uom == TemperatureUnitOfMeasure.Celsius => ConvertToCelsius(this),
                _ when uom == TemperatureUnitOfMeasure.Fahrenheit => ConvertToFahrenheit(this),
                _ => new TemperatureEssence(Degrees, uom, Rounding)
            };
        }


        private static TemperatureEssence ConvertToFahrenheit(TemperatureEssence temperature)
        {
            // An instance already in Fahrenheit is returned as is; any other unit goes through the
            // Celsius formula below.
            if (temperature.UnitOfMeasure == TemperatureUnitOfMeasure.Fahrenheit) return temperature;

            var convertedDegrees = (temperature.Degrees * 9m / 5m) + 32;

            return new TemperatureEssence(convertedDegrees,
                TemperatureUnitOfMeasure.Fahrenheit,
                temperature.Rounding);
        }

        private static TemperatureEssence ConvertToCelsius(TemperatureEssence temperature)
        {
            if (temperature.UnitOfMeasure == TemperatureUnitOfMeasure.Celsius) return temperature;

            // Example: 68 °F gives (68 - 32) * 5 / 9 = 20 before rounding.
            var convertedDegrees = (temperature.Degrees - 32) * 5m / 9m;

            return new TemperatureEssence(convertedDegrees,
                TemperatureUnitOfMeasure.Celsius,
                temperature.Rounding);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Degrees;
            yield return UnitOfMeasure;
        }
    }
}
