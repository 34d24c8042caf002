using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories
{
	/// <summary>
	/// Holds one burette drive calibration per device test.
	/// </summary>
	public interface IBuretteDriveCalibrationRepository : IRepository
	{
		Task<Result<IReadOnlyCollection<BuretteDriveCalibrationAggregate>, IValidationState>> GetAllAsync(CancellationToken cancellationToken);

		Task<Result<BuretteDriveCalibrationAggregate, IValidationState>> GetAsync(DeviceTestId key, CancellationToken cancellationToken);

		/// <summary>
		/// A missing aggregate is a success carrying null.
		/// </summary>
		Task<Result<BuretteDriveCalibrationAggregate, IValidationState>> TryGetAsync(DeviceTestId key, CancellationToken cancellationToken);

		/// <summary>
		/// Stored under the aggregate's own id, replacing the one held there.
		/// </summary>
		Task<Result<Unit, IValidationState>> AddOrUpdateAsync(BuretteDriveCalibrationAggregate aggregate, CancellationToken cancellationToken);

		Task<Result<bool, IValidationState>> Remove(DeviceTestId key, CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);
	}
}
