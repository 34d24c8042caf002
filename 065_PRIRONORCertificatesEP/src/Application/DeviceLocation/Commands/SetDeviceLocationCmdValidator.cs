/*
 * Validates the set-device-location command by asking the specification factory for a
 * DeviceLocationCandidate specification and testing the command's Location against it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.EP.Application.DeviceLocation.Commands
{
    public class SetDeviceLocationCmdValidator : BaseCommandValidator<SetDeviceLocationCommand>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetDeviceLocationCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetDeviceLocationCommand context, CancellationToken cancellationToken)
        {
            var specification = _specificationFactory.CreateSpecification<DeviceLocationCandidate>();

            // When the factory has no specification for this candidate type, the command passes
            // with ValidationStateBuilder.Pure(). Otherwise the result of IsSatisfiedBy is
            // returned. A null command hands a null Location to the specification, and
            // Task.FromResult wraps this synchronous check.
            return Task.FromResult(specification == null ? ValidationStateBuilder.Pure() : specification.IsSatisfiedBy(context?.Location));
        }
    }
}
