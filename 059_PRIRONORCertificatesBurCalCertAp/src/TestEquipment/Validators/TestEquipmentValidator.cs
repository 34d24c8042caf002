/*
 * Validates a submitted additional equipment set by converting its DTOs into a
 * TestEquipmentCandidate and handing the candidate to TestEquipmentAggregate.Validate. The outcome
 * is returned as a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Validators
{
    public class TestEquipmentValidator : IDataValidator<AdditionalEquipmentSetDto>
    {
        public Task<Result<Unit, IValidationState>> ValidateAsync(AdditionalEquipmentSetDto request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // A null or empty EquipmentSet still produces a candidate, with one or both parts
            // null. Whether that is acceptable is decided by the aggregate's validation, not here.
            return TestEquipmentAggregate
                .Validate(request.EquipmentSet.ToCandidate())
                .ToCompletedTask();
        }
    }

}
