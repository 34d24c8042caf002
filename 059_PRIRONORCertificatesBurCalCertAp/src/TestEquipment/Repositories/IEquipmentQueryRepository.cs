/*
 * Declares one cancellable query that returns the selected equipment as a read-only collection of
 * EquipmentDto, or an IValidationState when the lookup fails.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Repositories
{
    public interface IEquipmentQueryRepository
    {
        Task<Result<IReadOnlyCollection<EquipmentDto>, IValidationState>> GetSelectedEquipment(
            CancellationToken cancellationToken);
    }
}
