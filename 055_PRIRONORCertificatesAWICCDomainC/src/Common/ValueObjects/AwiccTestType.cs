using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// The kind of test an indication belongs to; it decides which resolution applies.
    /// </summary>
    public sealed class AwiccTestType : EnumTypeValueObject<AwiccTestType>
    {
        public static readonly AwiccTestType Static = new(nameof(Static));
        public static readonly AwiccTestType Dynamic = new(nameof(Dynamic));
        public static readonly AwiccTestType PackageCalibration = new(nameof(PackageCalibration));
        public static readonly AwiccTestType NAWI = new(nameof(NAWI));

        private AwiccTestType(string name) : base(name)
        {
        }

        public static Result<AwiccTestType, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
