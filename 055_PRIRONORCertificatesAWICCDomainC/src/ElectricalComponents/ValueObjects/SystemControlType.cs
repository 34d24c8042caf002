/*
 * Enum-like value object with exactly two instances, IpcRtc named "IPC/RTC" and Terminal named
 * "Terminal". Validate rejects null or empty input and then applies the inherited ValidateName
 * check; Create runs Validate and turns the string into the matching static instance only on
 * success. Terminal.Create relies on this to decide whether a terminal may exist.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class SystemControlType : EnumTypeValueObject<SystemControlType>
    {
        public const string RtcIpcName = "IPC/RTC";

        public static readonly SystemControlType IpcRtc = new(RtcIpcName);
        
        public const string TerminalName = "Terminal";

        public static readonly SystemControlType Terminal = new(TerminalName);

        private SystemControlType(string name) : base(name, null)  { }

        private SystemControlType()
        {
        }
        
        public static Result<Unit, IValidationState> Validate(string value)
        {
            return ValidationStateBuilder
                .Pure(value)
                .AppendErrors(value.RequireArgument(nameof(SystemControlType), true).NotNullOrEmpty().Errors)
                .Check(ValidateName)
                .AsUnit();
        }
        
        public static Result<SystemControlType, IValidationState> Create(string value)
        {
            // The lookup runs only after Validate succeeds, and it accepts either the name or the
            // display name of an instance.
            return Validate(value)
                .Map(() => GetValueFromNameOrDisplayName(value));
        }
    }
}
