/*
 * Validates the test-conditions command by asking the specification factory for a
 * WeighingDeviceTestConditionsCandidate specification and testing the command's TestConditions
 * against it.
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
    public class SetTestConditionsCmdValidator : BaseCommandValidator<SetWeighingDeviceTestConditionsCommand>
    {
        private readonly ISpecificationFactory _specificationFactory;

        public SetTestConditionsCmdValidator(ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public override Task<Result<Unit, IValidationState>> ValidateAsync(SetWeighingDeviceTestConditionsCommand context, CancellationToken cancellationToken)
        {
            var specification = _specificationFactory.CreateSpecification<WeighingDeviceTestConditionsCandidate>();

            // If the factory returns no specification, the command passes with
            // ValidationStateBuilder.Pure(). Otherwise IsSatisfiedBy decides. A null command gives
            // the specification a null TestConditions, and the synchronous result is wrapped with
            // Task.FromResult.
            return Task.FromResult(specification == null ? ValidationStateBuilder.Pure() : specification.IsSatisfiedBy(context?.TestConditions));
        }
    }
}
