/*
 * Validates the confirmation screen: a calibration result is always required, and a next
 * calibration date only when IsNextCalibrationAvailable holds for the device model.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PCC.ViewModels
{
	public class ConfirmationVMValidator : MiraCalBaseValidator<ConfirmationVM>
	{
		public ConfirmationVMValidator()
		{
			RuleFor(x => x.CalibrationResult).NotEmpty().WithMessage("RuleReq_CalibrationResult");

			RuleFor(x => x.NextCalibration).NotEmpty().WithMessage("RuleReq_NextCalibration").When(vm => vm.IsNextCalibrationAvailable);
		}
	}
}
