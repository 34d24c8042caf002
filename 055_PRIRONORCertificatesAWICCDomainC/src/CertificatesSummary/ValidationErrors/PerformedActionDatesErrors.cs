/*
 * Defines one validation error, whose message asks for a next calibration date or notes. The error
 * code constant equals its own name through nameof. The factory combines that code and the fixed
 * message with whatever property name the caller passes, so the caller picks the field the error
 * is reported against.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValidationErrors
{
    public static class PerformedActionDatesErrors
    {
        public const string NextCalibrationDateOrNextCalibrationNotesRequired = nameof(NextCalibrationDateOrNextCalibrationNotesRequired);

        public static ValidationError CalibrationDateOrNextCalibrationNotesRequired(string propertyName) =>
                                        ValidationError.Error(propertyName,
                                        "NextCalibrationDate or NextCalibrationNotes value is required",
                                        NextCalibrationDateOrNextCalibrationNotesRequired);
    }
}
