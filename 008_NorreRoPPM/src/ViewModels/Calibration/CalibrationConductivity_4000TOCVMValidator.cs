/*
 * Declares FluentValidation rules that require the view model's NextCalibration, TestResult and
 * eight TOC calibration and verification Mult and Adder values to be non-empty, each failing with
 * its own message key.
 */
using NorreRo.Core.Common;
using FluentValidation;
using NorreRo.Core.Resources;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_4000TOCVMValidator : MiraCalBaseValidator<CalibrationConductivity_4000TOCVM>
    {
        /// <summary>
        /// The rules are registered once, when the validator is constructed, and FluentValidation
        /// applies them on each validation.
        /// </summary>
        public CalibrationConductivity_4000TOCVMValidator()
        {
            // NotEmpty rejects null, empty or whitespace-only strings, empty collections and a
            // value type's default, so a value of 0 fails too.
            RuleFor(x => x.NextCalibration)
                .NotEmpty()
                .WithMessage("RuleReq_NextCalibration");

            RuleFor(x => x.TestResult)
                .NotEmpty()
                .WithMessage("RuleReq_TestResult");

            // The M1, M2, A1 and A2 values are checked one by one, so a message names exactly
            // which field is missing.
            RuleFor(x => x.TOCCalibrationMultM1Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationMultM1Value");

            RuleFor(x => x.TOCCalibrationMultM2Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationMultM2Value");

            RuleFor(x => x.TOCCalibrationAdderA1Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationAdderA1Value");

            RuleFor(x => x.TOCCalibrationAdderA2Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationAdderA2Value");

            // The verification values repeat the calibration checks.
            RuleFor(x => x.TOCVerificationMultM1Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCVerificationMultM1Value");

            RuleFor(x => x.TOCVerificationMultM2Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCVerificationMultM2Value");

            RuleFor(x => x.TOCVerificationAdderA1Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCVerificationAdderA1Value");

            RuleFor(x => x.TOCVerificationAdderA2Value)
                .NotEmpty()
                .WithMessage("RuleReq_TOCVerificationAdderA2Value");
        }
    }
}
