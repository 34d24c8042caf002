/*
 * Declares one asynchronous query that returns an equipment availability candidate, or a
 * validation state when the availability cannot be produced.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Services
{
    public interface IEquipmentAvaibilityService : IService
    {
        Task<Result<EquipmentAvaibilityCandidate, IValidationState>> GetEquipmentAvaibility(CancellationToken cancellationToken);
    }
}
