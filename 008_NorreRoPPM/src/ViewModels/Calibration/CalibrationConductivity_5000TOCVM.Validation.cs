/*
 * Declares FluentValidation rules that require a next calibration date, a test result and eight
 * TOC calibration and verification coefficients on this view model. Each rule fails on its own and
 * reports its own message key, so several failures can appear together.
 */
using FluentValidation;
using FluentValidation.Results;
using ISFS.WPF.Core.Common;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PPM.ViewModels.Calibration
{
    #region Validators
    public class CalibrationConductivity_5000TOCVMValidator : MiraCalBaseValidator<CalibrationConductivity_5000TOCVM>
    {
        //Validation
        public CalibrationConductivity_5000TOCVMValidator()
        {
            // NotEmpty fails on null, on empty or whitespace strings and on a type's default
            // value, so an unset date fails here.
            RuleFor(x => x.NextCalibration)
                .NotEmpty()
                .WithMessage("RuleReq_NextCalibration");

            RuleFor(x => x.TestResult)
                .NotEmpty()
                .WithMessage("RuleReq_TestResult");

            // If these coefficients are numeric, a value of exactly 0 counts as empty under
            // NotEmpty and is rejected.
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

            // The verification coefficients are checked separately from the calibration ones, so
            // both sets must be filled.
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
    #endregion
}
