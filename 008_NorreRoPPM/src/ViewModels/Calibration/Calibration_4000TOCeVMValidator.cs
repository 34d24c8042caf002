/*
 * Declares FluentValidation rules that make a Calibration_4000TOCeVM invalid unless its next
 * calibration, test result and all eight TOC calibration and verification multiplier and adder
 * values are filled in; each failure reports a message string named after its field.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_4000TOCeVMValidator
		: MiraCalBaseValidator<Calibration_4000TOCeVM>
	{
		public Calibration_4000TOCeVMValidator()
		{
			RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");
			RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");

			// NotEmpty rejects null, blank strings and a type's default value, so if these fields
			// are numeric an entered zero also fails.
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
