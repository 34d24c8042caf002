/*
 * Validates the display-mode command by asking the specification factory for a
 * WeighingDeviceDisplayModeCandidate specification and testing the command's DisplayMode against
 * it.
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
    public class SetWeighingDeviceDisplayModeCmdValidator : BaseCommandValidator<SetWeighingDeviceDisplayModeCommand>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetWeighingDeviceDisplayModeCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetWeighingDeviceDisplayModeCommand context, CancellationToken cancellationToken)
        {
            var specification = _specificationFactory.CreateSpecification<WeighingDeviceDisplayModeCandidate>();

            // Without a registered specification the command passes with
            // ValidationStateBuilder.Pure(). Otherwise the specification's IsSatisfiedBy result is
            // returned. A null command reaches the specification as a null DisplayMode, and
            // Task.FromResult wraps the synchronous check.
            return Task.FromResult(specification == null ? ValidationStateBuilder.Pure() : specification.IsSatisfiedBy(context?.DisplayMode));
        }
    }
}
