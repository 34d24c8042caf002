using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Length unit of the device (article and photo-eye dimensions). Each unit carries the number
    /// of decimal places a length is entered with and the step of one increment or decrement.
    /// </summary>
    public sealed class DimensionUnitOfMeasure : EnumTypeValueObject<DimensionUnitOfMeasure>
    {
        public static readonly DimensionUnitOfMeasure Millimeter = new(nameof(Millimeter), "mm", 0);
        public static readonly DimensionUnitOfMeasure Centimeter = new(nameof(Centimeter), "cm", 1);
        public static readonly DimensionUnitOfMeasure Meter = new(nameof(Meter), "m", 3);
        public static readonly DimensionUnitOfMeasure Inch = new(nameof(Inch), "in", 2);
        public static readonly DimensionUnitOfMeasure Foot = new(nameof(Foot), "ft", 3);

        private DimensionUnitOfMeasure()
        {
        }

        private DimensionUnitOfMeasure(string name, string displayName, int decimalPlaces) : base(name, displayName)
        {
            DecimalPlaces = decimalPlaces;
        }

        public int DecimalPlaces { get; private set; }

        /// <summary>The smallest step of a length entered in this unit.</summary>
        public decimal IncrementDecrementValue => 1m / (decimal)System.Math.Pow(10, DecimalPlaces);

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        /// <summary>
        /// Checks the unit and that the measurement has no more decimal places than the unit
        /// allows.
        /// </summary>
        public static Result<string, IValidationState> Validate(string value, decimal? measurement, string propertyName) =>
            Validate(value)
                .Bind(name => ValidationStateBuilder.Pure(name)
                    .AppendErrorIf(measurement.HasValue
                                   && (measurement.Value / 1.000000000000000000000000000000000m).Scale > GetValueFromNameOrDisplayName(name).DecimalPlaces,
                        GeneralErrors.MaxiumumAllowedDecimalPlaces(GetValueFromNameOrDisplayName(name).DecimalPlaces, propertyName)));

        public static Result<DimensionUnitOfMeasure, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
