/*
 * Defines a fixed set of temperature limit ranges as an enum-like value object, where each
 * instance carries only its name. A string becomes an instance by validating the name and then
 * looking up the matching value by name or display name.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    using System.Collections.Generic;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public class TemperatureLimit : EnumTypeValueObject<TemperatureLimit>
    {
        private TemperatureLimit() { }
        /// <summary>
        /// The range text, such as "0 / +40", is the name, and the second base argument is null.
        /// </summary>
        private TemperatureLimit(string name) : base(name, null) { }
        public static readonly TemperatureLimit ZeroToForty = new TemperatureLimit("0 / +40");
        public static readonly TemperatureLimit FiveToForty = new TemperatureLimit("+5 / +40");
        public static readonly TemperatureLimit MinusTenToForty = new TemperatureLimit("-10 / +40");

        public static CSharpFunctionalExtensions.Result<string, IValidationState> Validate(string value) => ValidateName(value);


        /// <summary>
        /// Map runs the lookup only when Validate succeeds; otherwise the validation failure is
        /// returned unchanged.
        /// </summary>
        public static CSharpFunctionalExtensions.Result<TemperatureLimit, IValidationState> Create(string value) => Validate(value).Map(GetValueFromNameOrDisplayName);
        public static IEnumerable<TemperatureLimit> TemperatureLimits => GetAllEnumValues;
    }
}
