/*
 * Holds the error codes used by the Conditions validation rules, plus two factories that wrap the
 * photo-eye stage rule codes in ValidationError objects. Codes appear either as constants or as
 * get-only static properties set once when the type is initialized.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors
{
    /// <summary>
    /// Provides constant values for validation error messages that are used in the Conditions context.
    /// </summary>
    public static class ConditionsValidationMessages
    {
        public const string PhotoEyesAsFoundStageRuleCode = "PhotoEyesAsFoundStageRule";
        public const string PhotoEyesAsLeftStageRuleCode = "PhotoEyesAsLeftStageRule";

        
        /// <summary>
        /// Both stage-rule errors are attached to the property name "Id" with a null message, so
        /// callers can tell them apart only by their error code.
        /// </summary>
        public  static ValidationError PhotoEyesAsFoundStageRule()
            => ValidationError.Create(
                "Id", null,
                errorCode: PhotoEyesAsFoundStageRuleCode);
        
        public  static ValidationError PhotoEyesAsleftStageRule()
            => ValidationError.Create(
                "Id", null,
                errorCode: PhotoEyesAsLeftStageRuleCode);
        
        public static string BeltSpeedTooBigValueCode { get; } = "BeltSpeedTooBigError";

        public static string BeltSpeedGreaterThanZeroValueCode { get; } = "BeltSpeedGreaterThanZeroValueError";
        
        /// <summary>
        /// Unlike the other belt-speed codes, this value is the bare word "Required" and has no
        /// belt-speed prefix.
        /// </summary>
        public static string BeltSpeedRequired { get; } = "Required";

        public static string BeltSpeedDecimalPlaceCode { get; } = "BeltSpeedDecimalPlacesError";
        
        public static string EntryPhotoEyeRequired { get; } = "EntryPhotoEyeRequired";

        public static string EntryPhotoEyeMeasurementMaxValue { get; } = "EntryPhotoEyeMeasurementMaxValueError";

        public static string EntryPhotoEyeMeasurementRequired { get; } = "EntryPhotoEyeMeasurementRequired";

        public static string EntryPhotoEyeMeasurementDecimalPlaceCode { get; } =
            "EntryPhotoEyeMeasurementDecimalPlaceError";
    }
}
