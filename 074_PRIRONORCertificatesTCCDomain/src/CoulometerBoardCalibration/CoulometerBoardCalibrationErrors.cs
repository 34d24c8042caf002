/*
 * Builds the validation errors of the coulometer board calibration: each method returns a new
 * ValidationError with Error severity, a fixed message and its own method name.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration
{
	public static class CoulometerBoardCalibrationErrors
	{
        /// <summary>
        /// Both Must rules in the measurements specification report this error: one for a wrong
        /// order or set of currents, one for a set without exactly ten values.
        /// </summary>
        public static ValidationError AllElectricCurrentSetsRequired()
            => ValidationError.Create(null, "All electric current sets are required to complete calibration", nameof(AllElectricCurrentSetsRequired), null, ErrorSeverity.Error);

        public static ValidationError IndexCannotBeLessThanOne()
            => ValidationError.Create(null, "Measurement index cannot be less than 1", nameof(IndexCannotBeLessThanOne), null, ErrorSeverity.Error);
    }
}
