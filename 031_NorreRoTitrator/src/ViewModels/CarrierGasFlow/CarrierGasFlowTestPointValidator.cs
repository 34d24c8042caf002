/*
 * Display and flow values are required and must lie between -999.9 and 999.9 inclusive. The Must
 * lets null through, so a missing value reports only the required message.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Titrator.ViewModels.CarrierGasFlow
{
	public class CarrierGasFlowTestPointValidator : BaseValidator<CarrierGasFlowTestPointVM>
	{
		public CarrierGasFlowTestPointValidator()
		{
			RuleFor(x => x.DisplayValue).NotNull().WithMessage("RuleDisplayValueReq").Must(x => !x.HasValue || (x.Value >= -999.9 && x.Value <= 999.9)).WithMessage("RuleDisplayValueRange");
			RuleFor(x => x.FlowValue).NotNull().WithMessage("RuleFlowValueReq").Must(x => !x.HasValue || (x.Value >= -999.9 && x.Value <= 999.9)).WithMessage("RuleFlowValueRange");
		}
	}
}
