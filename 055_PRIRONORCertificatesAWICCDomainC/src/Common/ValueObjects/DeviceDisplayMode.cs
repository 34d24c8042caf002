using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Whether the instrument displays its normal scale interval or a high resolution.
    /// </summary>
    public sealed class DeviceDisplayMode : EnumTypeValueObject<DeviceDisplayMode>
    {
        public static readonly DeviceDisplayMode HighResolution = new(nameof(HighResolution));
        public static readonly DeviceDisplayMode Normal = new(nameof(Normal));

        private DeviceDisplayMode()
        {
        }

        private DeviceDisplayMode(string name) : base(name)
        {
        }

        public static Result<string, IValidationState> Validate(string value) => ValidateName(value);

        public static Result<DeviceDisplayMode, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
