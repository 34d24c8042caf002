using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums
{
    /// <summary>
    /// Unit system the weights of a set are made in.
    /// </summary>
    public sealed class WeightSystem : EnumTypeValueObject<WeightSystem>
    {
        public static readonly WeightSystem Metric = new(nameof(Metric));
        public static readonly WeightSystem Avoirdupois = new(nameof(Avoirdupois));
        public static readonly WeightSystem Imperial = new(nameof(Imperial));

        private WeightSystem()
        {
        }

        private WeightSystem(string name, string displayName = null) : base(name, displayName)
        {
        }

        public static Result<WeightSystem, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
