/*
 * Validates the 4000TOCe system definition view model with FluentValidation, checking that
 * required text fields are filled in and stay within their length limits. Every rule is guarded by
 * the parent view model's IsModelValid flag, so none of these checks run while that flag is false.
 * Failures report short codes such as RuleReq_DateOfTest as their message.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.Customer
{
    public class SystemDefinition4000TOCeVMValidator : MiraCalBaseValidator<SystemDefinition4000TOCeVM>
    {
        public SystemDefinition4000TOCeVMValidator()
        {
            // DateOfTest gets only a presence check and no length limit.
            RuleFor(x => x.DateOfTest).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_DateOfTest");
            // Validators in a chain keep running after one fails, so an empty string here fails
            // both NotEmpty and Length(1, 20) and yields both codes.
            RuleFor(x => x.TOCSensorPartNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_4000TOCeSensorPartNum")
                .Length(1, 20).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_4000TOCeSensorPartNum");
            // A minimum of 0 means Length only enforces the 15-character maximum, and NotEmpty
            // rejects blank values on its own. For example, a 16-character serial fails with
            // RuleMaxLen_TOCSensorSerialNo.
            RuleFor(x => x.TOCSensorSerialNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorSerialNo")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorSerialNo");
            // Comments is the only optional field here, so an empty value passes and only text
            // over 500 characters fails.
            RuleFor(x => x.Comments).Length(0, 500).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_Comments");
            RuleFor(x => x.M300TOCModelNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_M300TOCModelNo")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_M300TOCModelNo");
            RuleFor(x => x.M300TOCSerialNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_M300TOCSerialNo")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_M300TOCSerialNo");
            RuleFor(x => x.FirmwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_4000TOCeFirmwareVersion")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_4000TOCeFirmwareVersion");
            RuleFor(x => x.SoftwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_4000TOCeSoftwareVersion")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_4000TOCeSotfwareVersion");
            // Like the part number, sensor ID, local reference and M300 ID use a minimum of 1, so
            // a blank value also fails the length rule.
            RuleFor(x => x.TOCSensorId).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_4000TOCeSensorID")
                .Length(1, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_4000TOCeSensorID");
            RuleFor(x => x.LocalReference).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_4000TOCeLocalRef")
                .Length(1, 20).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_4000TOCeLocalRef");
            RuleFor(x => x.M300TOCMasterVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_M300TOCMasterVersion")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_M300TOCMasterVersion");
            RuleFor(x => x.M300TOCCommVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_M300TOCCommVersion")
                .Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_M300TOCCommVersion");
            RuleFor(x => x.M300TOCId).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_M300TOCID")
                .Length(1, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_M300TOCID");
        }
    }
}
