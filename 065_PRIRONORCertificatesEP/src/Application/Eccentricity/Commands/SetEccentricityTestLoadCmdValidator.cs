/*
 * Validates a test load command before it is applied. The validator asks the specification factory
 * for a specification of the load candidate type and runs the command's candidate through it. When
 * no specification is available, the command passes with an empty validation state.
 */
using System;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands
{
    public class SetEccentricityTestLoadCmdValidator : BaseCommandValidator<SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate>>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetEccentricityTestLoadCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(
            SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate> context,
            System.Threading.CancellationToken cancellationToken)
        {
            var spec = _specificationFactory.CreateSpecification<AuditableEccentricityTestLoadCandidate>();

            // The check runs synchronously, so its result is wrapped in a completed task. A null
            // command sends a null candidate to the specification instead of throwing here.
            return Task.FromResult(spec == null
                ? ValidationStateBuilder.Pure()
                : spec.IsSatisfiedBy(context?.TestLoad));
        }
    }
}
