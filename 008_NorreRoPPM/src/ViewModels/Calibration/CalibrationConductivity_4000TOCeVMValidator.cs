/*
 * Requires a calibration view model to carry a next-calibration value, a test result and four
 * calibration plus four verification TOC multiplier and adder values, each failing with its own
 * message string when empty.
 */
using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_4000TOCeVMValidator : MiraCalBaseValidator<CalibrationConductivity_4000TOCeVM>
    {
        /// <summary>
        /// The rules are registered here, after the base constructor has run, and failures are
        /// reported in the order the rules are listed.
        /// </summary>
        public CalibrationConductivity_4000TOCeVMValidator() : base()
        {
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");
            RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");
            // NotEmpty rejects null, empty or whitespace-only strings and the type's default
            // value, so a numeric value of 0 fails the same as a missing one.
            RuleFor(x => x.TOCCalibrationMultM1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationMultM1Value");
            RuleFor(x => x.TOCCalibrationMultM2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationMultM2Value");
            RuleFor(x => x.TOCCalibrationAdderA1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationAdderA1Value");
            RuleFor(x => x.TOCCalibrationAdderA2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationAdderA2Value");
            RuleFor(x => x.TOCVerificationMultM1Value).NotEmpty().WithMessage("RuleReq_TOCVerificationMultM1Value");
            RuleFor(x => x.TOCVerificationMultM2Value).NotEmpty().WithMessage("RuleReq_TOCVerificationMultM2Value");
            RuleFor(x => x.TOCVerificationAdderA1Value).NotEmpty().WithMessage("RuleReq_TOCVerificationAdderA1Value");
            RuleFor(x => x.TOCVerificationAdderA2Value).NotEmpty().WithMessage("RuleReq_TOCVerificationAdderA2Value");
        }
    }
}
