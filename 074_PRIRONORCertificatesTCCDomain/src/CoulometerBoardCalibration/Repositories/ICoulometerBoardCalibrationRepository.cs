using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories
{
	/// <summary>
	/// Holds one coulometer board calibration per device test.
	/// </summary>
	public interface ICoulometerBoardCalibrationRepository : IRepository
	{
		Task<Result<IReadOnlyCollection<CoulometerBoardCalibrationAggregate>, IValidationState>> GetAllAsync(CancellationToken cancellationToken);

		Task<Result<CoulometerBoardCalibrationAggregate, IValidationState>> GetAsync(DeviceTestId key, CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<CoulometerBoardCalibrationAggregate, IValidationState>> TryGetAsync(DeviceTestId key, CancellationToken cancellationToken);

		/// <summary>
		/// Stored under the aggregate's own id, replacing the one held there.
		/// </summary>
		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(CoulometerBoardCalibrationAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<bool, IValidationState>> Remove(DeviceTestId key, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
