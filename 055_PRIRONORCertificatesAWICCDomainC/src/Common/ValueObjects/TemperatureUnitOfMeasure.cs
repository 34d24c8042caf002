using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Temperature unit; found by its name or by its symbol (the display name).
    /// </summary>
    public sealed class TemperatureUnitOfMeasure : EnumTypeValueObject<TemperatureUnitOfMeasure>
    {
        public static readonly TemperatureUnitOfMeasure Celsius = new(nameof(Celsius), "°C");
        public static readonly TemperatureUnitOfMeasure Fahrenheit = new(nameof(Fahrenheit), "°F");

        private TemperatureUnitOfMeasure()
        {
        }

        private TemperatureUnitOfMeasure(string name, string displayName) : base(name, displayName)
        {
        }

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        public static Result<TemperatureUnitOfMeasure, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
