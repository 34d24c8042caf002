/*
 * Builds an RTC value from an RtcCandidate, limited to the IPC/RTC system control type by the same
 * two stages Ipc uses. Create runs Validate, which checks the two flags and three strings only
 * when the control type is empty or names IPC/RTC. It then parses the control type and rejects any
 * other type with a critical rtc.creation.error. The private constructor copies the five candidate
 * values only when both stages pass, and equality covers all five.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class Rtc : ValueObject
    {
        public string RtcModel { get; init; }
        public string RtcVersion { get; init; }
        public bool RtcIoExtension { get; init; }
        public bool RtcFimModule { get; init; }
        /// <summary>
        /// Unlike the other properties, the serial number has a public setter, so it can change
        /// after creation, and any change also changes equality and the hash code.
        /// </summary>
        public string RtcSerialNumber { get; set; }

        private Rtc()
        {
        }

        /// <summary>
        /// Copies the candidate values without checks; it is reached only from Create's Map.
        /// </summary>
        private Rtc(RtcCandidate rtcCandidate)
        {
            RtcIoExtension = rtcCandidate.IoExtension;
            RtcVersion = rtcCandidate.Version;
            RtcFimModule = rtcCandidate.FimModule;
            RtcModel = rtcCandidate.Model;
            RtcSerialNumber = rtcCandidate.SerialNumber;
        }

        /// <summary>
        /// Validation errors end the chain before the control type is parsed. A valid candidate
        /// with a control type other than IPC/RTC passes Validate, because the field checks are
        /// skipped, and fails here.
        /// </summary>
        internal static Result<Rtc, IValidationState> Create(RtcCandidate rtcCandidate, string controlType) =>
            Validate(rtcCandidate, controlType)
                .Check(_ => SystemControlType.Create(controlType)
                    .Check(type =>
                        Pure(type)
                            .AppendErrorIf(type != SystemControlType.IpcRtc,
                                ValidationError.Create(null,
                                    "Cannot create RTC object with system control type other than IPC/RTC",
                                    "rtc.creation.error", null, ErrorSeverity.Critical))))
                .Map(() => new Rtc(rtcCandidate));

        /// <summary>
        /// Gathers all field errors into one collection before wrapping them in Pure, so every
        /// failing field is reported together.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(RtcCandidate rtcCandidate, string controlType)
        {
            var validationErrorCollection = ValidationErrorCollection.Empty;
            // For any other control type no field is checked and the result is a success.
            if (string.IsNullOrEmpty(controlType) || controlType == SystemControlType.IpcRtc.Name)
            {
                // The boolean flags are passed to RequireArgument with only a name and get no
                // further rules.
                validationErrorCollection =
                    validationErrorCollection.WithErrors(
                        rtcCandidate.IoExtension.RequireArgument(nameof(RtcIoExtension)).Errors);
                validationErrorCollection =
                    validationErrorCollection.WithErrors(
                        rtcCandidate.FimModule.RequireArgument(nameof(RtcFimModule)).Errors);
                // Version, model and serial number must each be non-empty and at most 255
                // characters.
                validationErrorCollection = validationErrorCollection.WithErrors(
                    rtcCandidate.Version.RequireArgument(nameof(RtcVersion), false).NotNullOrEmpty().NotLongerThan(255)
                        .Errors);
                validationErrorCollection = validationErrorCollection.WithErrors(
                    rtcCandidate.Model.RequireArgument(nameof(RtcModel), false).NotNullOrEmpty()
                        .NotLongerThan(255)
                        .Errors);
                validationErrorCollection = validationErrorCollection.WithErrors(
                    rtcCandidate.SerialNumber.RequireArgument(nameof(RtcSerialNumber), false).NotNullOrEmpty()
                        .NotLongerThan(255).Errors);
            }

            return Pure().AppendErrors(validationErrorCollection);
        }

        /// <summary>
        /// Equality compares version, both flags, model and serial number, in this order.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return RtcVersion;
            yield return RtcIoExtension;
            yield return RtcFimModule;
            yield return RtcModel;
            yield return RtcSerialNumber;
        }
    }
}
