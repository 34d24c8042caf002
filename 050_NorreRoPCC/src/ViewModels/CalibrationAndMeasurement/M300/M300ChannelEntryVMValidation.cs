/*
 * Requires both the label value and the measured value of an M300 channel entry, reporting a
 * separate message key when either is missing.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
	public class M300ChannelEntryVmValidation : MiraCalBaseValidator<M300ChannelEntryVM>
	{
		public M300ChannelEntryVmValidation()
		{
			RuleFor(x => x.LabelVal)
				.Must((vm, val) => val != null)
				.WithMessage("RuleViolation_Req_LabelVal");

			RuleFor(x => x.MeasVal)
				.Must((vm, val) => val != null)
				.WithMessage("RuleViolation_Req_MeasVal");
		}
	}
}
