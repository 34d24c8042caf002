/*
 * Validates a SystemPartManDateVM with FluentValidation. When Mandatory is true, Manufacturer,
 * Model, SerialNumber and CalibrationDue must be non-empty, and each failing property reports its
 * own message string. When Mandatory is false, none of these four rules runs.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    /// <summary>
    /// SystemPartManDateVM Validator
    /// </summary>
    public class SystemPartManDateVMValidator : MiraCalBaseValidator<SystemPartManDateVM>
    {
        public SystemPartManDateVMValidator()
        {
            // When gates only the rule chain it ends, so each property below repeats the Mandatory
            // condition.
            RuleFor(x => x.Manufacturer).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Manufacturer");
            RuleFor(x => x.Model).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.SerialNumber).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_SerialNumber");
            RuleFor(x => x.CalibrationDue).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_CalibrationDue");
        }
    }
}
