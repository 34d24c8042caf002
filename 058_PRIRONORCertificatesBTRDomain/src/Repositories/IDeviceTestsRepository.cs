using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories
{
    /// <summary>
    /// Device tests are keyed by DeviceId; every member reports failure through a validation state.
    /// </summary>
    public interface IDeviceTestsRepository
    {
        /// <summary>
        /// Loads the tests aggregate for one device.
        /// </summary>
        Task<Result<DeviceTestsAggregate, IValidationState>> GetDeviceTest(DeviceId deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Removes by DeviceId from the tests storage; success carries only Unit.
        /// </summary>
        Task<Result<Unit, IValidationState>> RemoveDevice(DeviceId deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Kicks off a refresh of test info based on spec
        /// </summary>
        Task<Result<Unit, IValidationState>> AddDeviceTestFromSpecData(DeviceId deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Adds or updates the points collection on a tests aggregate to contain the correct number of points for a spec.
        /// </summary>
        Task<Result<Unit, IValidationState>> UpdateDeviceTestPointCountFromSpecData(DeviceId deviceId, int totalNumberOfPoints, CancellationToken cancellationToken);
    }
}
