/*
 * Declares the required-field checks for CalibrationConductivity_450TOCVM. Each rule requires one
 * property to be non-empty and reports its own message string when that check fails.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common;
using System.ComponentModel.DataAnnotations;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_450TOCVMValidator : MiraCalBaseValidator<CalibrationConductivity_450TOCVM>
    {
        /// <summary>
        /// Rules are registered in the constructor, so every validation of an instance checks all
        /// ten properties.
        /// </summary>
        public CalibrationConductivity_450TOCVMValidator()
        {
            RuleFor(x => x.NextCalibration).NotEmpty()
                .WithMessage("RuleReq_NextCalibration");

            RuleFor(x => x.TestResult).NotEmpty()
                .WithMessage("RuleReq_TestResult");

            // Under FluentValidation's NotEmpty, a null, an empty or whitespace string, or a
            // type's default value fails, so a numeric value of zero would be rejected here.
            RuleFor(x => x.TOCCalibrationMultM1Value).NotEmpty()
                   .WithMessage("RuleReq_TOCCalibrationMultM1Value");

            RuleFor(x => x.TOCCalibrationMultM2Value).NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationMultM2Value");

            RuleFor(x => x.TOCCalibrationAdderA1Value).NotEmpty()
                .WithMessage("RuleReq_TOCCalibrationAdderA1Value");

            RuleFor(x => x.TOCCalibrationAdderA2Value).NotEmpty()
               .WithMessage("RuleReq_TOCCalibrationAdderA2Value");




            // The verification M1, M2, A1 and A2 values mirror the calibration set rule for rule.
            RuleFor(x => x.TOCVerificationMultM1Value).NotEmpty()
                .WithMessage("RuleReq_TOCVerificationMultM1Value");

            RuleFor(x => x.TOCVerificationMultM2Value).NotEmpty()
                .WithMessage("RuleReq_TOCVerificationMultM2Value");

            RuleFor(x => x.TOCVerificationAdderA1Value).NotEmpty()
               .WithMessage("RuleReq_TOCVerificationAdderA1Value");

            RuleFor(x => x.TOCVerificationAdderA2Value).NotEmpty()
               .WithMessage("RuleReq_TOCVerificationAdderA2Value");

        }

    }

}
