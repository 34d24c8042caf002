/*
 * Declares the repository contract for a TestProgressAggregate whose reads take no key, so it
 * addresses one aggregate.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories
{
	public interface ITestProgressRepository : IRepository
	{
		/// <summary>
		/// On success the result carries MediatR's Unit, meaning there is no payload; on failure it
		/// carries an IValidationState.
		/// </summary>
		Task<Result<Unit, IValidationState>> AddAsync(TestProgressAggregate BuretteDriveCalibration, CancellationToken cancellationToken);

		Task<Result<TestProgressAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

		Task<Result<TestProgressAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
