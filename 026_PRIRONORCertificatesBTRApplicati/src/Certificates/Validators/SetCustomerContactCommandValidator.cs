/*
 * Validates the set-customer-contact command by checking its contact against the specification
 * registered for CustomerContactCandidate. No asynchronous work is done.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.BTR.Application.Certificates.Validators
{
    public class SetCustomerContactCommandValidator : BaseCommandValidator<SetCustomerContactCommand>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetCustomerContactCommandValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? 
                                    throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetCustomerContactCommand context, CancellationToken cancellationToken)
        {
            // A null command passes a null contact to the check instead of throwing, so the
            // specification decides the outcome. Task.FromResult wraps the synchronous result to
            // fit the async override.
            return Task.FromResult(_specificationFactory.IsSatisfiedBy<CustomerContactCandidate>(context?.Contact));
        }
    }
}
