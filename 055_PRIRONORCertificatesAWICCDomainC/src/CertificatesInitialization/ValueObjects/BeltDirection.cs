using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The direction the belt of the device runs in, seen from the operator.
    /// </summary>
    public sealed class BeltDirection : EnumTypeValueObject<BeltDirection>
    {
        public static readonly BeltDirection NoSpecified = new(nameof(NoSpecified));
        public static readonly BeltDirection Inbound = new(nameof(Inbound));
        public static readonly BeltDirection Outbound = new(nameof(Outbound));

        private BeltDirection() { }

        private BeltDirection(string name) : base(name) { }

        public static Result<BeltDirection, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
