using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;

/// <summary>
/// Represents a repository of entity <see cref="TestEquipmentSet"/>
/// </summary>
public interface ITestEquipmentSetRepository
{
    /// <summary>
    /// Adds or updates data for repository
    /// </summary>
    /// <param name="entity">A test equipment set</param>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A result of <see cref="Unit"/></returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TestEquipmentSet entity, CancellationToken cancellationToken);

    /// <summary>
    /// Gets a test equipment set
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of <see cref="TestEquipmentSet"/></returns>
    Task<Result<TestEquipmentSet, IValidationState>> GetAsync(CancellationToken cancellationToken);
 }
