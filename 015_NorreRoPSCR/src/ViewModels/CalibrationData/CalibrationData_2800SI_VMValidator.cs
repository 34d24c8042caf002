/*
 * Declares validation rules for the two numeric inputs of the 2800SI calibration view model. Each
 * input must be present and within a fixed inclusive range, with a separate message key for each
 * kind of failure.
 */
using System.Linq.Expressions;
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.CalibrationData 
{
    public class CalibrationData_2800SI_VMValidator: MiraCalBaseValidator<CalibrationData_2800SI_VM>
    {
        public CalibrationData_2800SI_VMValidator()
        {
            // NotEmpty rejects null and also 0. The Must check accepts null, so a missing value
            // reports only the required message.
            RuleFor(x => x.SlopeValue).
            NotEmpty().
            WithMessage("RuleReq_SlopeValue").
            Must((vm, x) => x == null || (x >= -99.9999m && x <= 99.9999m)).
            WithMessage("RuleRange_SlopeValue");

            RuleFor(x => x.StandardSolutionConcentrationAnalyzerValueFor250ppb).
            NotEmpty().
            WithMessage("RuleReq_StandardSolutionConcentrationAnalyzerValueFor250ppb").
            Must((vm, x) => x == null || (x >= -9999.9999m && x <= 9999.9999m)).
            WithMessage("RuleRange_StandardSolutionConcentrationAnalyzerValueFor250ppb");
        }
    }
}
