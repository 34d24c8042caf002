/*
 * Declares FluentValidation rules for the fields of SystemDefinition5000TOCeVM. Each rule applies
 * only when the parent view model's IsModelValid flag is true, so nothing is checked while that
 * flag is false. Required fields pair NotEmpty with a 15-character cap, optional fields carry only
 * a length cap, and each failure reports the string given to WithMessage.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using FluentValidation;

namespace NorreRo.SSTR.ViewModels.Customer
{
    internal class SystemDefinition5000TOCeVMValidator : MiraCalBaseValidator<SystemDefinition5000TOCeVM>
    {
        public SystemDefinition5000TOCeVMValidator()
        {
            // NotEmpty fails for a null DateTime? and also for default(DateTime), so an unset date
            // is rejected.
            RuleFor(x => x.DateOfTest).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_DateOfTest");
            // FluentValidation's Length(0, 15) lets null through, so the NotEmpty check in front
            // of it is what makes the value required. A 16-character value trips only the length
            // message.
            RuleFor(x => x.TOCSensorSerialNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorSerialNo")
                                             .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorSerialNo");
            // Comments is optional and may hold up to 500 characters.
            RuleFor(x => x.Comments).Length(0, 500).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_Comments");

            RuleFor(x => x.ModelNo770MAX).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXModelNo")
                                         .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXModelNo");
            RuleFor(x => x.SerialNo770MAX).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXSerialNo")
                                          .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXSerialNo");
            RuleFor(x => x.MainProgram770MAX).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXMainProgram")
                                             .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXMainProgram");
            RuleFor(x => x.Measurements770MAX).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXMeasurements")
                                             .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXMeasurements");
            RuleFor(x => x.DisplayRev770MAX).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXDisplayRev")
                                            .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXDisplayRev");
            // Options1 and Options2 have no NotEmpty, so they may be blank, but they still cannot
            // exceed 15 characters.
            RuleFor(x => x.Options1_770MAX).Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXOptions1");
            RuleFor(x => x.Options2_770MAX).Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXOptions2");
            RuleFor(x => x.TOCRev).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_770MAXTOCRev")
                                  .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_770MAXTOCRev");
        }
    }
}
