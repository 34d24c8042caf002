/*
 * Validated, immutable snapshot of terminal details copied from a TerminalCandidate. Validate
 * checks the five fields only when the control type is empty or exactly "Terminal", collecting
 * every field error together. Create adds a second gate: the control type must parse through
 * SystemControlType.Create and be the Terminal instance, so a valid Terminal exists only for that
 * type. For example, "IPC/RTC" passes Validate with no field checks but fails the type gate.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class Terminal : ValueObject
    {
        public string TerminalManufacturer { get; init; }
        public string TerminalModel { get; init; }
        public string TerminalSoftwareVersion { get; init; }
        public string TerminalSerialNo { get; init; }
        public string TerminalAssetNumber { get; init; }
        
        private Terminal() { }

        /// <summary>
        /// Copies without checks; being private, it is reached here only through Create after both
        /// gates succeed.
        /// </summary>
        private Terminal(TerminalCandidate terminalCandidate)
        {
            TerminalManufacturer = terminalCandidate.Manufacturer;
            TerminalModel = terminalCandidate.Model;
            TerminalSoftwareVersion = terminalCandidate.SoftwareVersion;
            TerminalSerialNo = terminalCandidate.SerialNo;
            TerminalAssetNumber = terminalCandidate.AssetNumber;
        }

        public static Result<Terminal, IValidationState> Create(TerminalCandidate terminalCandidate, string controlType)
        {
            // CSharpFunctionalExtensions Check runs the lambda only if Validate succeeded and
            // turns a failed inner result into failure. An empty controlType passes Validate but
            // fails inside SystemControlType.Create, so the result is never a Terminal.
            return Validate(terminalCandidate, controlType)
                .Check(_ => SystemControlType.Create(controlType)
                    .Check(type => ValidationStateBuilder
                    .Pure(type)
                    .AppendErrorIf(
                        type != SystemControlType.Terminal,
                        ValidationError.Create(null, "Cannot create Terminal object with system control type other than Terminal",
                            "terminal.creation.error", null))))
                .Map(() => new Terminal(terminalCandidate));
        }
        
        public static Result<Unit, IValidationState> Validate(TerminalCandidate terminalCandidate, string controlType)
        {
            // A null candidate throws rather than becoming a validation error.
            if (terminalCandidate == null) throw new System.ArgumentNullException(nameof(terminalCandidate));
            
            var errors = ValidationErrorCollection.Empty;
            
            // Comparison is exact and case-sensitive, so any other non-empty type, including
            // "IPC/RTC", skips all field checks and returns success.
            if (string.IsNullOrEmpty(controlType) || controlType == SystemControlType.Terminal.Name)
            {
                // Errors accumulate instead of stopping early: a 300-character manufacturer and an
                // empty model both appear in one result.
                errors = errors.WithErrors(terminalCandidate.Manufacturer.RequireArgument(nameof(TerminalManufacturer), false).NotNullOrEmpty().NotLongerThan(255).Errors);
                errors = errors.WithErrors(terminalCandidate.Model.RequireArgument(nameof(TerminalModel), false).NotNullOrEmpty().NotLongerThan(255).Errors);
                errors = errors.WithErrors(terminalCandidate.SerialNo.RequireArgument(nameof(TerminalSerialNo), false).NotNullOrEmpty().NotLongerThan(255).Errors);
                errors = errors.WithErrors(terminalCandidate.SoftwareVersion.RequireArgument(nameof(TerminalSoftwareVersion), false).NotNullOrEmpty().NotLongerThan(255).Errors);
                errors = errors.WithErrors(terminalCandidate.AssetNumber.RequireArgument(nameof(TerminalAssetNumber), false).NotNullOrEmpty().NotLongerThan(255).Errors);
            }
            
            return ValidationStateBuilder
                .Pure()
                .AppendErrors(errors);
        }
        
        /// <summary>
        /// Two terminals are equal only when all five strings match; yield order need only stay
        /// consistent.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TerminalManufacturer;
            yield return TerminalSoftwareVersion;
            yield return TerminalAssetNumber;
            yield return TerminalModel;
            yield return TerminalSerialNo;
        }
    }
}
