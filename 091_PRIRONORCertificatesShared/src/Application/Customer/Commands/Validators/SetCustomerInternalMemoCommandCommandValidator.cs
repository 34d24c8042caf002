/*
 * Validates the internal memo command with FluentValidation and caps the memo at 500 characters.
 * The lower bound of 0 lets an empty memo pass.
 */
using FluentValidation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Commands.Validators {
	public class SetCustomerInternalMemoCommandCommandValidator : FluentRequestValidator<SetCustomerInternalMemoCommand> {
		public SetCustomerInternalMemoCommandCommandValidator() {
			RuleFor(x => x.InternalMemo)
				.Length(0, 500);
		}
	}
}
