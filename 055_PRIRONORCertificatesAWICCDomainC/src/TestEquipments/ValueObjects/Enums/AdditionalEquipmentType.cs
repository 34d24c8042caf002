using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums
{
    /// <summary>
    /// Kind of an additional piece of test equipment that the tests mark as used.
    /// </summary>
    public sealed class AdditionalEquipmentType : EnumTypeValueObject<AdditionalEquipmentType>
    {
        public static readonly AdditionalEquipmentType AmbientThermometer = new(nameof(AmbientThermometer));
        public static readonly AdditionalEquipmentType Tachometer = new(nameof(Tachometer));

        private AdditionalEquipmentType()
        {
        }

        private AdditionalEquipmentType(string name) : base(name)
        {
        }

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        public static Result<AdditionalEquipmentType, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
