using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The kind of automatic weighing device the registry names.
    /// </summary>
    public sealed class DeviceType : EnumTypeValueObject<DeviceType>
    {
        public static readonly DeviceType CheckWeigher = new(nameof(CheckWeigher));
        public static readonly DeviceType CatchWeigher = new(nameof(CatchWeigher));

        private DeviceType() { }

        private DeviceType(string name) : base(name) { }

        public static Result<DeviceType, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
