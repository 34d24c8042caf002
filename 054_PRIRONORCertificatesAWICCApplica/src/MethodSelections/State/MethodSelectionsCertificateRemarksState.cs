/*
 * Decides which of the three remark fields are visible in the certificate-remarks step of method
 * selection. When validation fails, a field is shown if its "reason required" error code is among
 * the errors or if its reason text is already filled. When validation passes, only filled text
 * counts. The flags start false and are only ever set to true here, so a field once shown stays
 * visible on that instance. Equality and hashing use exactly the three flags.
 */
using NorreRo.Common.Domain.StateManager;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionsCertificateRemarksState : ValidatableAbstractState<MethodSelectionCertificateRemarksDto>
    {
        public bool DynamicEccentricityRemarksVisible { get; private set; } = false;

        public bool DynamicReproducibilityRemarksVisible { get; private set; } = false;

        public bool StaticCalibrationRemarksVisible { get; private set; } = false;

        public MethodSelectionsCertificateRemarksState(MethodSelectionCertificateRemarksDto obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Each check is independent, so any combination of the three fields can become visible in
        /// one call.
        /// </summary>
        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            // Error codes are compared with ordinary string equality, so only an exact,
            // case-sensitive match turns the field on.
            if (validationErrors.Any(c => c.ErrorCode == "DynamicEccentricityResonRequired") ||
                !string.IsNullOrWhiteSpace(CurrentValue.EccentricityTestReason))
            {
                DynamicEccentricityRemarksVisible = true;
            }

            if (validationErrors.Any(c => c.ErrorCode == "DynamicReproducibilityResonRequired") ||
                !string.IsNullOrWhiteSpace(CurrentValue.ReproducibilityTestReason))
            {
                DynamicReproducibilityRemarksVisible = true;
            }

            if (validationErrors.Any(c => c.ErrorCode == "StaticCalibrationReasonRequired") ||
                !string.IsNullOrWhiteSpace(CurrentValue.NotAllConveyorsSelectedReason))
            {
                StaticCalibrationRemarksVisible = true;
            }

            return Task.CompletedTask;
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // IsNullOrWhiteSpace treats a reason of only spaces as empty, so "   " leaves the
            // field hidden.
            if (!string.IsNullOrWhiteSpace(CurrentValue.EccentricityTestReason))
            {
                DynamicEccentricityRemarksVisible = true;
            }

            if (!string.IsNullOrWhiteSpace(CurrentValue.ReproducibilityTestReason))
            {
                DynamicReproducibilityRemarksVisible = true;
            }

            if (!string.IsNullOrWhiteSpace(CurrentValue.NotAllConveyorsSelectedReason))
            {
                StaticCalibrationRemarksVisible = true;
            }

            // The flags are set first, and then the base task is returned so its valid-state
            // handling still runs.
            return base.EvaluateValidState(cancellationToken);
        }


        public override bool Equals(object obj) => Equals(obj as MethodSelectionsCertificateRemarksState);

        /// <summary>
        /// Mixes the flags in the order eccentricity, reproducibility, static, each step
        /// multiplying by the same constant, so two states with equal flags hash alike.
        /// </summary>
        public override int GetHashCode() =>
            (((unchecked(149697719 * -1521134295) + DynamicEccentricityRemarksVisible.GetHashCode()) * -1521134295)
                + DynamicReproducibilityRemarksVisible.GetHashCode()) * -1521134295 + StaticCalibrationRemarksVisible.GetHashCode();

        /// <summary>
        /// Returns false for null; otherwise equal only when all three visibility flags match.
        /// </summary>
        public bool Equals(MethodSelectionsCertificateRemarksState other) => other != default &&
                   other is MethodSelectionsCertificateRemarksState state &&
                   DynamicEccentricityRemarksVisible == state.DynamicEccentricityRemarksVisible &&
                   DynamicReproducibilityRemarksVisible == state.DynamicReproducibilityRemarksVisible &&
                   StaticCalibrationRemarksVisible == state.StaticCalibrationRemarksVisible;
    }
}
