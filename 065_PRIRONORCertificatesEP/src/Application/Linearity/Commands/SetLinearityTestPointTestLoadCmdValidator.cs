/*
 * Validates the candidate in a set-test-load command against whatever specification the factory
 * provides for that candidate type.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands
{
    public class SetLinearityTestPointTestLoadCmdValidator :
        BaseCommandValidator<SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>>
    {
        /// <summary>
        /// Supplies the specification for the candidate type on each validation call rather than
        /// once at construction.
        /// </summary>
        private readonly ISpecificationFactory _specificationFactory;

        public SetLinearityTestPointTestLoadCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(
            SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate> context,
            CancellationToken cancellationToken)
        {
            var specification = _specificationFactory.CreateSpecification<AuditableLinearityTestPointTestLoadCandidate>();

            // If the factory returns no specification, the command passes with an empty validation
            // state. A null command hands a null candidate to the specification.
            var validationState = specification?.IsSatisfiedBy(context?.TestLoad) ??
                                  ValidationStateBuilder.Pure();

            // Validation runs synchronously, so the result is wrapped in an already completed
            // task.
            return Task.FromResult(validationState);
        }
    }
}
