using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors
{
    /// <summary>
    /// Errors of the method selection's certificate remarks. The three "required" codes are the ones
    /// the remarks state reads to open a remark field.
    /// </summary>
    public static class MethodSelectionCertificateRemarksErrors
    {
        public const string DynamicEccentricityReasonRequiredCode = "DynamicEccentricityResonRequired";
        public const string DynamicReproducibilityReasonRequiredCode = "DynamicReproducibilityResonRequired";
        public const string StaticCalibrationReasonRequiredCode = "StaticCalibrationReasonRequired";
        public const string ReasonExplanationRequiredCode = "ReasonExplanationRequired";
        public const string OpenRemarksNotAllowedCode = "OpenRemarksNotAllowed";

        private static ValidationError Error(string propertyName, string code) =>
            ValidationError.Create(propertyName, null, code, null, ErrorSeverity.Error);

        public static ValidationError DynamicEccentricityReasonRequired(string propertyName) => Error(propertyName, DynamicEccentricityReasonRequiredCode);

        public static ValidationError DynamicReproducibilityReasonRequired(string propertyName) => Error(propertyName, DynamicReproducibilityReasonRequiredCode);

        public static ValidationError StaticCalibrationReasonRequired(string propertyName) => Error(propertyName, StaticCalibrationReasonRequiredCode);

        public static ValidationError ReasonExplanationRequired(string propertyName) => Error(propertyName, ReasonExplanationRequiredCode);

        public static ValidationError OpenRemarksNotAllowed(string propertyName) => Error(propertyName, OpenRemarksNotAllowedCode);
    }
}
