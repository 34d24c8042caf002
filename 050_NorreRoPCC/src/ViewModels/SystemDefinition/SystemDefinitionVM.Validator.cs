/*
 * Requires the graduated cylinder and other fields, with the given message strings, only when the
 * view model reports IsOtherInformation, meaning its device model contains "TOC".
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.SystemDefinition
{
    public class SystemDefinitionVMValidator : MiraCalBaseValidator<SystemDefinitionVM>
    {
        public SystemDefinitionVMValidator()
        {
            RuleFor(x => x.GraduatedCylinder).NotEmpty().When(vm => vm.IsOtherInformation).WithMessage("RuleReq_GraduatedCylinder");
            RuleFor(x => x.Other).NotEmpty().When(vm => vm.IsOtherInformation).WithMessage("RuleReq_Other");
        }
    }
}
