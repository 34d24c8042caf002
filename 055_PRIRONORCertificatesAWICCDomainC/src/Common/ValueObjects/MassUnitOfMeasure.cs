using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Mass unit of the device; found by its name or by its symbol (the display name).
    /// </summary>
    public sealed class MassUnitOfMeasure : EnumTypeValueObject<MassUnitOfMeasure>
    {
        public static readonly MassUnitOfMeasure Microgram = new(nameof(Microgram), "µg");
        public static readonly MassUnitOfMeasure Milligram = new(nameof(Milligram), "mg");
        public static readonly MassUnitOfMeasure Gram = new(nameof(Gram), "g");
        public static readonly MassUnitOfMeasure Kilogram = new(nameof(Kilogram), "kg");
        public static readonly MassUnitOfMeasure Carat = new(nameof(Carat), "ct");
        public static readonly MassUnitOfMeasure Ounce = new(nameof(Ounce), "oz");
        public static readonly MassUnitOfMeasure Pound = new(nameof(Pound), "lb");
        public static readonly MassUnitOfMeasure Ton = new(nameof(Ton), "t");

        private MassUnitOfMeasure()
        {
        }

        private MassUnitOfMeasure(string name, string displayName) : base(name, displayName)
        {
        }

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        public static Result<MassUnitOfMeasure, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);

        private static readonly System.Collections.Generic.Dictionary<string, decimal> GramsPerUnit = new()
        {
            [nameof(Microgram)] = 0.000001m, [nameof(Milligram)] = 0.001m, [nameof(Gram)] = 1m,
            [nameof(Kilogram)] = 1000m, [nameof(Carat)] = 0.2m, [nameof(Ounce)] = 28.349523125m,
            [nameof(Pound)] = 453.59237m, [nameof(Ton)] = 1000000m
        };

        private static readonly System.Collections.Generic.HashSet<string> Avoirdupois = new() { nameof(Ounce), nameof(Pound) };

        /// <summary>
        /// Names of the units a device with this mass unit (name or symbol) allows: those of the same
        /// measurement system (metric or avoirdupois); none for an unknown unit.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyCollection<string> GetAllowedValues(string deviceUnitOfMeasure) =>
            FindByNameOrDisplayName(deviceUnitOfMeasure)
                .Map(unit => GetAll.Where(u => Avoirdupois.Contains(u.Name) == Avoirdupois.Contains(unit.Name)).Select(u => u.Name).ToList())
                .GetValueOrDefault(new System.Collections.Generic.List<string>());

        /// <summary>
        /// The value given in this unit, expressed in the target unit.
        /// </summary>
        public Result<decimal, IValidationState> ConvertTo(MassUnitOfMeasure target, decimal value) =>
            ValidationStateBuilder.Pure(target ?? throw new System.ArgumentNullException(nameof(target)))
                .Map(t => Equals(t) ? value : value * GramsPerUnit[Name] / GramsPerUnit[t.Name]);
    }
}
