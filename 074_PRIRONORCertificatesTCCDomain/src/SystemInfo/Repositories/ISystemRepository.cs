/*
 * Declares the repository contract for a SystemAggregate whose reads take no key, so the contract
 * addresses a single system record. Writes go through AddOrUpdateAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories
{
	public interface ISystemRepository : IRepository
	{
		Task<Result<SystemAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

		Task<Result<SystemAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddOrUpdateAsync( SystemAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);

		/// <summary>
		/// Returns a plain Task, so unlike the other members this call gives no validation result.
		/// </summary>
		Task RemoveAsync(CancellationToken cancellationToken);
	}
}
