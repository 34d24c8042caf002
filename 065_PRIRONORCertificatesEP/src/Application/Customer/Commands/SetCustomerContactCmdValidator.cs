/*
 * Validates the set-customer-contact command by asking the specification factory for a
 * specification of CustomerContactCandidate and checking the command's contact against it. The
 * work is synchronous, and its result is wrapped in a completed task.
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
    public class SetCustomerContactCmdValidator: BaseCommandValidator<SetCustomerContactCommand> {
        private readonly ISpecificationFactory _specificationFactory;

        public SetCustomerContactCmdValidator(ISpecificationFactory specificationFactory) =>
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));

        public override Task<Result<Unit, IValidationState>> ValidateAsync(
            SetCustomerContactCommand context,
            CancellationToken cancellationToken) {
            
            // When the factory returns no specification, the command passes with a pure state. A
            // null command or contact is passed to IsSatisfiedBy as null, which then decides the
            // outcome.
            var spec = _specificationFactory.CreateSpecification<CustomerContactCandidate>();
            return Task.FromResult(spec == null
                ? ValidationStateBuilder.Pure()
                : spec.IsSatisfiedBy(context?.Contact));
        }
        
    }
}
