namespace NorreRo.PCC.ViewModels
{
	using FluentValidation;
	using NorreRo.Core.Common;
	using NorreRo.Core.Validators;
	using PRIRONOR.Certificates.Common.Resources;

	public class DecisionVMValidator : MiraCalBaseValidator<DecisionVM>
	{
		public DecisionVMValidator()
		{
			// Going forward needs a chosen decision; a null Decision fails this rule.
			RuleFor(x => x.Decision).NotEmpty().WithMessage(Resource.Instance.RuleReq_Decision);
		}
	}
}
