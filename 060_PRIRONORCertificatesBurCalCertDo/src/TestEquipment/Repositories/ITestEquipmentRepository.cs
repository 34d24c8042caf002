using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;

/// <summary>
/// Represents a <see cref="TestEquipmentAggregate"/> repository
/// </summary>
public interface ITestEquipmentRepository : IRepository
{
    /// <summary>
    /// Persists a test equipment
    /// </summary>
    /// <param name="aggregate">A test equipment aggregate</param>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A result of execution of type <see cref="Unit"/></returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TestEquipmentAggregate aggregate, CancellationToken cancellationToken);

    /// <summary>
    /// Removes the test equipment
    /// </summary>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A result of execution</returns>
    Task RemoveAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Checks existence of the test equipment
    /// </summary>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A result of execution</returns>
    Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Gets a <see cref="TestEquipmentAggregate"/>
    /// </summary>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A test equipment aggregate</returns>
    Task<Result<TestEquipmentAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);
 }
