/*
 * Rejects a DecisionVM with an empty Decision, reporting the message key RuleReq_Decision.
 */
namespace NorreRo.PCC.ViewModels
{
	using FluentValidation;
	using NorreRo.Core.Common;

	public class DecisionVMValidator : MiraCalBaseValidator<DecisionVM>
	{
		public DecisionVMValidator()
		{
			RuleFor(x => x.Decision).NotEmpty().WithMessage("RuleReq_Decision");
		}
	}
}
