using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects
{
    /// <summary>
    /// How the correction factor of a lane is set: one global value, a matrix over weights, or
    /// one value per package.
    /// </summary>
    public sealed class CorrectionFactorType : EnumTypeValueObject<CorrectionFactorType>
    {
        public static readonly CorrectionFactorType Global = new(nameof(Global));
        public static readonly CorrectionFactorType Matrix = new(nameof(Matrix));
        public static readonly CorrectionFactorType Package = new(nameof(Package));

        private CorrectionFactorType()
        {
        }

        private CorrectionFactorType(string name) : base(name)
        {
        }

        public static Result<CorrectionFactorType, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
