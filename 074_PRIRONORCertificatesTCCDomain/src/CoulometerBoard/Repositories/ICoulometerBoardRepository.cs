using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories
{
	/// <summary>
	/// Holds the coulometer board of the certified system.
	/// </summary>
	public interface ICoulometerBoardRepository : IRepository
	{
		Task<Result<CoulometerBoardAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<CoulometerBoardAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddAsync(CoulometerBoardAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(CoulometerBoardAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
