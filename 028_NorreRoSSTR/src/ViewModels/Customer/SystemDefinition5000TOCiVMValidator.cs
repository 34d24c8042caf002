/*
 * Validates the 5000 TOCi system-definition view model, and every rule runs only when the parent
 * view model's IsModelValid is true; when it is false, none of these fields report errors. The
 * date and each sensor and transmitter identifier are required and capped at 15 characters.
 * Comments are optional but capped at 500 characters. Failures carry string keys such as
 * "RuleReq_…" or "RuleMaxLen_…" instead of finished text.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.Customer
{

	internal class SystemDefinition5000TOCiVMValidator : MiraCalBaseValidator<SystemDefinition5000TOCiVM>
	{
		public SystemDefinition5000TOCiVMValidator()
		{
			// A null DateOfTest fails NotEmpty, and so does the default DateTime value.
			RuleFor(x => x.DateOfTest).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_DateOfTest");

			// Length(0, 15) lets null through, so NotEmpty is what catches null or "". A
			// 15-character serial passes both checks, while a 16-character one fails only the
			// max-length rule.
			RuleFor(x => x.TOCSensorSerialNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorSerialNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorSerialNo");
			// Comments has no NotEmpty, so null or blank comments are accepted, while 501
			// characters fail with RuleMaxLen_Comments.
			RuleFor(x => x.Comments).Length(0, 500).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_Comments");
			RuleFor(x => x.TOCSensorPartNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorPartNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorPartNo");
			RuleFor(x => x.TOCSensorSoftwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorSoftwareVersionNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorSoftwareVersionNo");
			RuleFor(x => x.TOCSensorHardwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorHardwareVersionNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorHardwareVersionNo");
			RuleFor(x => x.TOCSensorID).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TOCSensorID")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TOCSensorID");
			// The transmitter fields follow the same required-plus-15-character pattern as the
			// sensor fields above.
			RuleFor(x => x.TransmitterSerialNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TransmitterSerialNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TransmitterSerialNo");
			RuleFor(x => x.TransmitterPartNo).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TransmitterPartlNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TransmitterPartNo");
			RuleFor(x => x.TransmitterSoftwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TransmitterSoftwareVersionNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TransmitterSoftwareVersionNo");
			RuleFor(x => x.TransmitterHardwareVersion).NotEmpty().When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleReq_TransmitterHardwareVersionNo")
									.Length(0, 15).When(vm => vm.ParentVM.IsModelValid).WithMessage("RuleMaxLen_TransmitterHardwareVersionNo");
		}
	}

}
