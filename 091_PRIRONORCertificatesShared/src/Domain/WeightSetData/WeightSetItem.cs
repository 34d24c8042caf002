/*
 * Represents one weight of a set as an immutable value. It holds the weight's id, nominal mass and
 * unit, an optional conventional mass, uncertainty, tolerance, a basket flag and an optional
 * description. The constructor validates the numeric values before storing them.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSetItem
    {
        public WeightSetItem(WeightId weightId, decimal nominal, MassUnitOfMeasure nominalUnitOfMeasure, 
            decimal? conventional, decimal uncertainty, decimal tolerance,
            bool isWeightBasket, string description = null)
        {
            WeightId = weightId;
            // The nominal value must be greater than zero.
            Nominal = nominal.RequireArgument(nameof(Nominal)).GreaterThan(default(decimal));
            NominalUnitOfMeasure = nominalUnitOfMeasure;
            // The conventional value is checked only when present, and the result of the chain is
            // not used. The value is stored unchanged, and null is allowed.
            if (conventional.HasValue)
                conventional.Value.RequireArgument(nameof(Conventional)).GreaterThan(default(decimal));
            Conventional = conventional;
            // Uncertainty and tolerance may be zero but not negative.
            Uncertainty = uncertainty.RequireArgument(nameof(Uncertainty)).GreaterOrEqualTo(default(decimal));
            Tolerance = tolerance.RequireArgument(nameof(Tolerance)).GreaterOrEqualTo(default(decimal));
            IsWeightBasket = isWeightBasket;
            Description = description;
        }
        public WeightId WeightId { get; }
        public decimal Nominal { get; }
        public MassUnitOfMeasure NominalUnitOfMeasure { get; }
        public decimal? Conventional { get; }
        public decimal Uncertainty { get; }
        public decimal Tolerance { get; }
        public bool IsWeightBasket { get; }
        public string Description { get; }
    }
}
