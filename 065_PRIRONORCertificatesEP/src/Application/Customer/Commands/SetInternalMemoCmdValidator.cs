/*
 * Validates the set-internal-memo command by getting a MemoCandidate specification from the
 * factory and checking the command's memo against it. The work is synchronous, and its result is
 * wrapped in a completed task.
 */
using CSharpFunctionalExtensions;
using FluentValidation;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Customer.Commands
{
    public class SetInternalMemoCmdValidator: BaseCommandValidator<SetInternalMemoCommand> {
        private readonly ISpecificationFactory _specificationFactory;

        public SetInternalMemoCmdValidator(ISpecificationFactory specificationFactory) =>
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));

        public override Task<Result<Unit, IValidationState>> ValidateAsync(
            SetInternalMemoCommand context,
            CancellationToken cancellationToken) {
            
            // A null specification means the command passes with a pure state. A null command or
            // memo goes to IsSatisfiedBy as null, which then decides the outcome.
            var spec = _specificationFactory.CreateSpecification<MemoCandidate>();
            return Task.FromResult(spec == null
                ? ValidationStateBuilder.Pure()
                : spec.IsSatisfiedBy(context?.Memo));
        }
        
    }
}
