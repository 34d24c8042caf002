/*
 * Validates the set-load command by asking a specification factory for the specification of the
 * load candidate type and checking the command's test load against it. When the factory returns no
 * specification, the command passes with an empty validation state.
 */
namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.DDD.Core.Application.Validation;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
    using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
    public class SetRepeatabilityTestLoadCmdValidator : BaseCommandValidator<SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetRepeatabilityTestLoadCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate> context, CancellationToken cancellationToken)
        {
            var spec = _specificationFactory.CreateSpecification<AuditableRepeatabilityTestLoadCandidate>();
            // A null command passes a null load to the specification, so null handling is left to
            // it; the result is wrapped in a completed task because nothing here is asynchronous.
            return Task.FromResult(spec == null ? ValidationStateBuilder.Pure() : spec.IsSatisfiedBy(context?.TestLoad));
        }
    }
}
