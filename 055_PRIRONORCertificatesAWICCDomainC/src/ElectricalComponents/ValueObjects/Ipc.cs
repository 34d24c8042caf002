/*
 * Builds an immutable IPC value from an IpcCandidate, but only for the IPC/RTC system control
 * type. Create first runs Validate, which collects presence and length errors for all five text
 * fields when the control type is empty or equals the IPC/RTC name. It then parses the control
 * type and adds a critical error for any type other than IPC/RTC. The private constructor runs
 * only when both stages succeed, and equality follows the five copied fields.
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
    public class Ipc : ValueObject
    {
        public string IpcManufacturer { get; init; }
        public string IpcModel { get; init; }
        public string IpcOperatingSystem { get; init; }
        public string IpcOperationSystemRevision { get; init; }
        public string IpcAppSoftVersion { get; init; }

        private Ipc()
        {
        }

        /// <summary>
        /// Copies the candidate fields as they are, with no checks of its own; it is reached only
        /// from Create's Map, after validation and the control-type check have passed.
        /// </summary>
        private Ipc(IpcCandidate ipcCandidate)
        {
            IpcManufacturer = ipcCandidate.Manufacturer;
            IpcModel = ipcCandidate.Model;
            IpcOperatingSystem = ipcCandidate.OperatingSystem;
            IpcOperationSystemRevision = ipcCandidate.OperationSystemRevision;
            IpcAppSoftVersion = ipcCandidate.AppSoftVersion;
        }

        /// <summary>
        /// The stages run in order and stop at the first failure. If Validate returns errors, the
        /// control type is never parsed; if SystemControlType.Create fails, its error is returned;
        /// otherwise a type other than IPC/RTC yields the critical ipc.creation.error. For example,
        /// a control type naming another system skips the field checks, passes Validate, and then
        /// fails here on the type comparison.
        /// </summary>
        internal static Result<Ipc, IValidationState> Create(IpcCandidate ipcCandidate, string controlType) =>
            Validate(ipcCandidate, controlType)
                .Check(_ => SystemControlType.Create(controlType)
                    .Check(type =>
                        Pure(type)
                            .AppendErrorIf(type != SystemControlType.IpcRtc,
                                ValidationError.Create(null,
                                    "Cannot create IPC object with system control type other than IPC/RTC",
                                    "ipc.creation.error", null, ErrorSeverity.Critical))))
                .Map<Ipc>(() => new Ipc(ipcCandidate));

        /// <summary>
        /// Each field's errors are added to one collection before they are handed to
        /// Pure().AppendErrors, so a single failure reports every bad field, not only the first.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(IpcCandidate ipcCandidate, string controType)
        {
            // A null candidate throws instead of becoming a validation error.
            if (ipcCandidate == null)
                throw new ArgumentNullException(nameof(ipcCandidate));
            var validationErrorCollection = ValidationErrorCollection.Empty;
            // Field checks apply only when the control type is empty or is IPC/RTC. For any other
            // type the collection stays empty and Validate succeeds, which leaves the rejection to
            // Create.
            if (string.IsNullOrEmpty(controType) || controType == SystemControlType.IpcRtc.Name)
            {
                validationErrorCollection = validationErrorCollection.WithErrors(
                    ipcCandidate.Manufacturer.RequireArgument(nameof(IpcManufacturer), false)
                        .NotNullOrEmpty()
                        .NotLongerThan(255).Errors);
                validationErrorCollection = validationErrorCollection.WithErrors(
                    ipcCandidate.Model.RequireArgument(nameof(IpcModel), false)
                        .NotNullOrEmpty()
                        .NotLongerThan(255).Errors);
                // The operating system is capped at 50 characters, unlike the 255 limit on the
                // other four fields.
                validationErrorCollection = validationErrorCollection.WithErrors(
                    ipcCandidate.OperatingSystem.RequireArgument(nameof(IpcOperatingSystem), false).NotNullOrEmpty()
                        .NotLongerThan(50).Errors);
                validationErrorCollection = validationErrorCollection.WithErrors(
                    ipcCandidate.OperationSystemRevision
                        .RequireArgument(nameof(IpcOperationSystemRevision), false).NotNullOrEmpty()
                        .NotLongerThan(255)
                        .Errors);
                validationErrorCollection = validationErrorCollection.WithErrors(
                    ipcCandidate.AppSoftVersion.RequireArgument(nameof(IpcAppSoftVersion), false).NotNullOrEmpty()
                        .NotLongerThan(255)
                        .Errors);
            }

            return Pure().AppendErrors(validationErrorCollection);
        }

        /// <summary>
        /// The ValueObject base compares these five values in this order for Equals and
        /// GetHashCode.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return IpcManufacturer;
            yield return IpcModel;
            yield return IpcOperatingSystem;
            yield return IpcOperationSystemRevision;
            yield return IpcAppSoftVersion;
        }
    }
}
