using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums
{
    /// <summary>
    /// Standard a weight set is made to.
    /// </summary>
    public sealed class WeightSetType : EnumTypeValueObject<WeightSetType>
    {
        public static readonly WeightSetType OIML = new(nameof(OIML));
        public static readonly WeightSetType ASTM = new(nameof(ASTM));
        public static readonly WeightSetType NIST = new(nameof(NIST));
        public static readonly WeightSetType OIML_WEIGHT_BASKET = new(nameof(OIML_WEIGHT_BASKET), "OIML Weight Basket");
        public static readonly WeightSetType FR_NATIONAL_WEIGHT = new(nameof(FR_NATIONAL_WEIGHT), "FR National Weight");

        private WeightSetType()
        {
        }

        private WeightSetType(string name, string displayName = null) : base(name, displayName)
        {
        }

        public static Result<WeightSetType, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
