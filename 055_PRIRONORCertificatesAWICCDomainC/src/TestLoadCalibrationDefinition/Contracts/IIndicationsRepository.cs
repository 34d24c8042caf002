/*
 * Generic contract for loading the indications of type T that belong to an aggregate identified by
 * TId. They are returned as a read-only collection inside a Result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts
{
    public interface IIndicationsRepository<T, TId>
    {
        Task<Result<IReadOnlyCollection<T>, IValidationState>> GetIndicationsAsync(TId id, CancellationToken cancellationToken);
    }

}
