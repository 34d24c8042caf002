/*
 * Declares FluentValidation rules for the 450TOC system-definition view model: a required test
 * date, an optional comment of up to 500 characters, and seven required text fields capped at 15
 * characters each. Every rule is conditioned on the parent view model's IsModelValid flag, so
 * while that flag is false none of these checks runs. Messages are keys such as
 * "RuleReq_DateOfTest" rather than display text.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.Customer
{
    internal class SystemDefinition450TOCVMValidator
        : MiraCalBaseValidator<SystemDefinition450TOCVM>
    {
        public SystemDefinition450TOCVMValidator()
        {
            // NotEmpty rejects a null date and also default(DateTime), so an unset date fails with
            // RuleReq_DateOfTest.
            RuleFor(x => x.DateOfTest)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_DateOfTest");

            // Each WithMessage labels only the validator just before it. Null or whitespace gives
            // the RuleReq key. A 16-character value passes NotEmpty but fails Length(0, 15) with
            // the RuleMaxLen key. An empty string satisfies the length check, so it reports only
            // the required message.
            RuleFor(x => x.TOCSensorSerialNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorSerialNo")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorSerialNo");

            // Comments has no NotEmpty rule, so null or blank text is accepted; only text over 500
            // characters fails.
            RuleFor(x => x.Comments)
                .Length(0, 500)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_Comments");

            // The same required-plus-15-character pattern repeats for each remaining field. A new
            // field of this kind should copy the chain with both When conditions, so both of its
            // checks stay gated on IsModelValid.
            RuleFor(x => x.ControlFirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_ControlFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_ControlFirmwareVersion");

            RuleFor(x => x.CommFirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_CommFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_CommFirmwareVersion");

            RuleFor(x => x.PortableTOCAnalyzerID)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_PortableTOCAnalyzerID")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_PortableTOCAnalyzerID");

            RuleFor(x => x.TOCFirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCFirmwareVersion");

            RuleFor(x => x.TOCHardwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCHardwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCHardwareVersion");

            RuleFor(x => x.DCSFirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_DCSFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_DCSFirmwareVersion");

            RuleFor(x => x.USBFirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_USBFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_USBFirmwareVersion");

        }
    }
}
