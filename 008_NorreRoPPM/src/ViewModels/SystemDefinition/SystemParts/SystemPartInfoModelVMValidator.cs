/*
 * Requires the model view model's Model and SerialNumber to be non-empty and at most 15
 * characters. For example, a 20-character serial number fails with RuleMaxLen_SerialNumber.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoModelVMValidator : MiraCalBaseValidator<SystemPartInfoModelVM>
    {
        public SystemPartInfoModelVMValidator()
        {
            RuleFor(x => x.Model)
                .NotEmpty()
                .WithMessage("RuleReq_Model")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_Model");

            RuleFor(x => x.SerialNumber)
                .NotEmpty()
                .WithMessage("RuleReq_SerialNumber")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_SerialNumber");
        }
    }
}
