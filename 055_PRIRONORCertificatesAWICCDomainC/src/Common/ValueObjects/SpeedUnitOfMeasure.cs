using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Belt speed unit of the device; found by its name or by its symbol (the display name).
    /// </summary>
    public sealed class SpeedUnitOfMeasure : EnumTypeValueObject<SpeedUnitOfMeasure>
    {
        public static readonly SpeedUnitOfMeasure MetersPerMinute = new(nameof(MetersPerMinute), "m/min");
        public static readonly SpeedUnitOfMeasure MetersPerSecond = new(nameof(MetersPerSecond), "m/s");
        public static readonly SpeedUnitOfMeasure FeetPerMinute = new(nameof(FeetPerMinute), "ft/min");

        private SpeedUnitOfMeasure()
        {
        }

        private SpeedUnitOfMeasure(string name, string displayName) : base(name, displayName)
        {
        }

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        public static Result<SpeedUnitOfMeasure, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
