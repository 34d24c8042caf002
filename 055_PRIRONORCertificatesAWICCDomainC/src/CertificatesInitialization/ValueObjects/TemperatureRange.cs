using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The span of temperatures expected on site, in its unit, with the device's temperature
    /// coefficient; the span is kept to one decimal.
    /// </summary>
    public sealed class TemperatureRange : ValueObject
    {
        public static readonly IRoundingRule Rounding = new DecimalsPointOneRoundingRule();

        private TemperatureRange()
        {
        }

        private TemperatureRange(decimal? temperatureCoefficient, RangedNumeric temperatureRangeOnSite, TemperatureUnitOfMeasure unitOfMeasure)
        {
            TemperatureCoefficient = temperatureCoefficient;
            TemperatureRangeOnSite = temperatureRangeOnSite;
            UnitOfMeasure = unitOfMeasure;
        }

        public decimal? TemperatureCoefficient { get; private set; }

        public RangedNumeric TemperatureRangeOnSite { get; private set; }

        public TemperatureUnitOfMeasure UnitOfMeasure { get; private set; }

        public static Result<TemperatureRange, IValidationState> Create(TemperatureRangeCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return TemperatureUnitOfMeasure.Create(candidate.TemperatureUnitOfMeasure)
                .Map(unit => new TemperatureRange(candidate.TemperatureCoefficient,
                    Rounding.RoundValue(candidate.TemperatureRangeOnSite ?? 0m), unit));
        }

        /// <summary>
        /// A span entered in the other unit, converted to the given one: a span of 10 °C is 18 °F,
        /// 18 °F is 10 °C. An unknown unit leaves the value as it is.
        /// </summary>
        public static decimal ConvertTemperatureValue(string temperatureUnitOfMeasure, decimal value)
        {
            var unit = TemperatureUnitOfMeasure.Create(temperatureUnitOfMeasure);
            if (unit.IsFailure)
                return value;

            var converted = unit.Value == TemperatureUnitOfMeasure.Fahrenheit ? value * 9m / 5m : value * 5m / 9m;
            return Rounding.RoundValue(converted).RoundedValue;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TemperatureCoefficient;
            yield return TemperatureRangeOnSite;
            yield return UnitOfMeasure;
        }
    }
}
