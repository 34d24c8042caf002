/*
 * Extends the base error-of-indication validator with one rule for customer-entered tolerances.
 */
using System.Linq;
using FluentValidation;

namespace NorreRo.Acc.ViewModels.Tests
{

	public class ErrorOfIndicationTestViewModelValidator : ErrorOfIndicationTestViewModelBaseValidator<ErrorOfIndicationTestViewModel>
	{

		public ErrorOfIndicationTestViewModelValidator()
		{
			// Runs only when the annex flags include Customer and some reading's tolerance is
			// editable; then at least one reading must hold a tolerance value, or an Error-state
			// message is raised.
			RuleFor(x => x.Readings)
				.Must((vm, p) => p != null && p.Count(x => x.ToleranceComponent.ToleranceValue.HasValue) > 0)
				.When(vm => vm.CurrentCertificate.SelectedToleranceAnnex.HasFlag(PRIRONOR.Certificates.ACC.Models.ToleranceType.Customer) && vm.Readings.Count(x => x.ToleranceComponent.IsToleranceEditable) > 0)
				.WithState(x => NorreRo.Core.Models.MessageType.Error)
				.WithMessage("NoCustomToleranceEntered");


		}
	}
}
