/*
 * Requires that the next calibration, the test result and the four TOC calibration and four TOC
 * verification coefficients are filled in, giving a fixed message key for each missing one.
 */
using FluentValidation;
using NorreRo.Core.Common;





namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_5000TOCeVMValidator : MiraCalBaseValidator<CalibrationConductivity_5000TOCeVM>
    {
        /// <summary>
        /// Rules are registered once in the constructor, and each one checks its own property
        /// separately.
        /// </summary>
        public CalibrationConductivity_5000TOCeVMValidator()
        {
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");

            RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");

            // NotEmpty rejects null, empty or whitespace text and a value type's default, so a
            // coefficient of exactly 0 fails if these properties are numeric.
            RuleFor(x => x.TOCCalibrationMultM1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationMultM1Value");
            RuleFor(x => x.TOCCalibrationMultM2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationMultM2Value");
            RuleFor(x => x.TOCCalibrationAdderA1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationAdderA1Value");
            RuleFor(x => x.TOCCalibrationAdderA2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationAdderA2Value");

            // Same M1, M2, A1 and A2 checks as the calibration set above.
            RuleFor(x => x.TOCVerificationMultM1Value).NotEmpty().WithMessage("RuleReq_TOCVerificationMultM1Value");
            RuleFor(x => x.TOCVerificationMultM2Value).NotEmpty().WithMessage("RuleReq_TOCVerificationMultM2Value");
            RuleFor(x => x.TOCVerificationAdderA1Value).NotEmpty().WithMessage("RuleReq_TOCVerificationAdderA1Value");
            RuleFor(x => x.TOCVerificationAdderA2Value).NotEmpty().WithMessage("RuleReq_TOCVerificationAdderA2Value");

        }
    }
}
