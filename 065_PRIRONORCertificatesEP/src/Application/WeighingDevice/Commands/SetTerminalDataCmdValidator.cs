/*
 * Validates the set-terminal command by asking the specification factory for a
 * TerminalDataCandidate specification and testing the command's Terminal against it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Commands
{
    public class SetTerminalDataCmdValidator : BaseCommandValidator<SetTerminalDataCommand>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetTerminalDataCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetTerminalDataCommand context, CancellationToken cancellationToken)
        {
            var specification = _specificationFactory.CreateSpecification<TerminalDataCandidate>();

            // A missing specification lets the command pass with ValidationStateBuilder.Pure().
            // When a specification exists, its IsSatisfiedBy result is the outcome. A null command
            // hands a null Terminal to that specification.
            return Task.FromResult(specification == null ? ValidationStateBuilder.Pure() : specification.IsSatisfiedBy(context?.Terminal));
        }
    }
}
