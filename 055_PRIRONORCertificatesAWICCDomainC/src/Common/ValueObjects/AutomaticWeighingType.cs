using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Whether the automatic weighing instrument is a catchweigher or a checkweigher.
    /// </summary>
    public sealed class AutomaticWeighingType : EnumTypeValueObject<AutomaticWeighingType>
    {
        public static readonly AutomaticWeighingType Catchweigher = new(nameof(Catchweigher));
        public static readonly AutomaticWeighingType Checkweigher = new(nameof(Checkweigher));

        private AutomaticWeighingType()
        {
        }

        private AutomaticWeighingType(string name) : base(name)
        {
        }

        public static Result<AutomaticWeighingType, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
