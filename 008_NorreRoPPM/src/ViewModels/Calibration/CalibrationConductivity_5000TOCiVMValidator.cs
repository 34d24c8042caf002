/*
 * Declares FluentValidation rules on top of MiraCalBaseValidator that require NextCalibration,
 * TestResult, three TOC slope values and three TOC offset values on the view model, each with its
 * own message string.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_5000TOCiVMValidator : MiraCalBaseValidator<CalibrationConductivity_5000TOCiVM>
    {
       public CalibrationConductivity_5000TOCiVMValidator()
        {
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration");
            RuleFor(x => x.TestResult).NotEmpty().WithMessage("RuleReq_TestResult");
            // NotEmpty rejects null, blank strings and a type's default value, so if these slope
            // and offset properties are numeric, an entered value of exactly zero fails as
            // missing.
            RuleFor(x => x.TOCCalibrationSlopeS1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationSlopeS1Value");
            RuleFor(x => x.TOCCalibrationSlopeS2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationSlopeS2Value");
            RuleFor(x => x.TOCCalibrationSlopeS3Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationSlopeS3Value");
            RuleFor(x => x.TOCCalibrationOffsetO1Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationOffsetO1Value");
            RuleFor(x => x.TOCCalibrationOffsetO2Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationOffsetO2Value");
            RuleFor(x => x.TOCCalibrationOffsetO3Value).NotEmpty().WithMessage("RuleReq_TOCCalibrationOffsetO3Value");
        }
    }
}
