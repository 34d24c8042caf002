using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories
{
	/// <summary>
	/// Holds the test equipment chosen for the certificate.
	/// </summary>
	public interface IEquipmentRepository : IRepository
	{
		Task<Result<EquipmentAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<EquipmentAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddAsync(EquipmentAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(EquipmentAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
