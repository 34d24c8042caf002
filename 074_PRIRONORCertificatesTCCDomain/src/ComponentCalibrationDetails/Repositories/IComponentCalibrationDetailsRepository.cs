using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;

namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories
{
	/// <summary>
	/// Holds the calibration details of each component.
	/// </summary>
	public interface IComponentCalibrationDetailsRepository : IRepository
	{
		Task<Result<IReadOnlyCollection<ComponentCalibrationDetailsAggregate>, IValidationState>> GetAllAsync(CancellationToken cancellationToken);

		Task<Result<ComponentCalibrationDetailsAggregate, IValidationState>> GetAsync(ComponentId key, CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<ComponentCalibrationDetailsAggregate, IValidationState>> TryGetAsync(ComponentId key, CancellationToken cancellationToken);

		/// <summary>
		/// Stored under the aggregate's own id, replacing the one held there.
		/// </summary>
		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(ComponentCalibrationDetailsAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<bool, IValidationState>> Remove(ComponentId key, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
