using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors
{
    /// <summary>
    /// Errors of the method selection; each code is the key of its text in the screen's
    /// validation translations.
    /// </summary>
    public static class MethodSelectionErrors
    {
        public const string DynamicCalibrationRequiredCode = "DynamicCalibrationRequired";
        public const string LegalVerificationCertificationToleranceSelectionInvalidCode = "LegalVerificationCertificationToleranceSelectionInvalid";
        public const string ToleranceSelectionRequiredCode = "ToleranceSelectionRequired";
        public const string TolerancesSingleSelectionAllowedCode = "TolerancesSingleSelectionAllowed";
        public const string LaneTestLoadSelectionRequiredCode = "LaneTestLoadSelectionRequired";
        public const string InvalidLaneTestLoadSelectionCode = "InvalidLaneTestLoadSelection";
        public const string ConveyorTestLoadSelectionRequiredCode = "ConveyorTestLoadSelectionRequired";
        public const string InvalidConveyorTestLoadSelectionCode = "InvalidConveyorTestLoadSelection";
        public const string ServiceDataAlreadyRecordedCode = "ServiceDataAlreadyRecorded";
        public const string OIMLRequiredWhenMIDIsCheckedCode = "OIMLRequiredWhenMIDIsCheckedError";
        public const string LegalServiceRequiredForMIDSelectionCode = "LegalVerificationOrLegalCertificationRequiredForMIDSelection";

        private static ValidationError Error(string propertyName, string code) =>
            ValidationError.Create(propertyName, null, code, default, ErrorSeverity.Critical);

        public static ValidationError DynamicCalibrationRequired(string propertyName) => Error(propertyName, DynamicCalibrationRequiredCode);

        public static ValidationError LegalVerificationCertificationToleranceSelectionInvalid(string propertyName) =>
            Error(propertyName, LegalVerificationCertificationToleranceSelectionInvalidCode);

        public static ValidationError ToleranceSelectionRequired(string propertyName) => Error(propertyName, ToleranceSelectionRequiredCode);

        public static ValidationError TolerancesSingleSelectionAllowed(string propertyName) => Error(propertyName, TolerancesSingleSelectionAllowedCode);

        public static ValidationError LaneTestLoadSelectionRequired(string propertyName) => Error(propertyName, LaneTestLoadSelectionRequiredCode);

        public static ValidationError InvalidLaneTestLoadSelection(string propertyName) => Error(propertyName, InvalidLaneTestLoadSelectionCode);

        public static ValidationError ConveyorTestLoadSelectionRequired(string propertyName) => Error(propertyName, ConveyorTestLoadSelectionRequiredCode);

        public static ValidationError InvalidConveyorTestLoadSelection(string propertyName) => Error(propertyName, InvalidConveyorTestLoadSelectionCode);

        public static ValidationError OIMLRequiredWhenMIDIsChecked(string propertyName) => Error(propertyName, OIMLRequiredWhenMIDIsCheckedCode);

        public static ValidationError LegalServiceRequiredForMIDSelection(string propertyName) => Error(propertyName, LegalServiceRequiredForMIDSelectionCode);

        /// <summary>
        /// A service with recorded data is locked: it cannot be changed.
        /// </summary>
        public static ValidationError ServicesModificationNotAllowed(string propertyName) => Error(propertyName, ServiceDataAlreadyRecordedCode);

        public static ValidationError TolerancesModificationNotAllowed(string propertyName) => Error(propertyName, ServiceDataAlreadyRecordedCode);

        public static ValidationError TestMethodsModificationNotAllowed(string propertyName) => Error(propertyName, ServiceDataAlreadyRecordedCode);

        public static ValidationError TestPlanMatrixModificationNotAllowed(string propertyName) => Error(propertyName, ServiceDataAlreadyRecordedCode);
    }
}
