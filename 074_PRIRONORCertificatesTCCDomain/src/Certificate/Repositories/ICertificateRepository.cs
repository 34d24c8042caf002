using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories
{
	/// <summary>
	/// Holds the single certificate of the run; it is read back without an id.
	/// </summary>
	public interface ICertificateRepository : IRepository
	{
		Task<Result<TccCertificateAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<TccCertificateAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddAsync(TccCertificateAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TccCertificateAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
