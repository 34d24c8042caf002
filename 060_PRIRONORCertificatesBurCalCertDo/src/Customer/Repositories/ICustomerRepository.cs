using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;

/// <summary>
/// Represents a repository for customer entities.
/// </summary>
public interface ICustomerRepository : IRepository
{
    /// <summary>
    /// Gets a value of <see cref="CustomerAggregate"/>
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="CustomerAggregate"/></returns>
    Task<Result<CustomerAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates or updates customer aggregate.
    /// </summary>
    /// <remarks>
    /// This method also verify existence of the entity according
    /// to entities keys.
    /// </remarks>
    /// <param name="aggregate">A aggregate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="Unit"/></returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(CustomerAggregate aggregate, CancellationToken cancellationToken);
}
