/*
 * Requires the measured current of an analog output reading, reporting the
 * RuleViolation_Req_Measured message key when it is missing.
 */
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
	public class AnalogOutputReadingVMValidation : MiraCalBaseValidator<AnalogOutputReadingVM>
	{
		public AnalogOutputReadingVMValidation()
		{
			RuleFor(x => x.Measured)
				.Must((vm, val) => val != null)
				.WithMessage("RuleViolation_Req_Measured");
		}
	}
}
