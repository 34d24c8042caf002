/*
 * Async storage contract for weighing devices. The whole aggregate can be saved or loaded, one
 * device fetched by DeviceId or as the primary device, and a new device added from a candidate.
 * Every call reports failure as an IValidationState, and the add operations return Unit on
 * success.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories
{
    public interface IWeighingDevicesRepository
    {
        Task<Result<Unit, IValidationState>> AddWeighingDevices(WeighingDevicesAggregate weighingDevices, CancellationToken cancellationToken);
        Task<Result<WeighingDevicesAggregate, IValidationState>> GetWeighingDevices(CancellationToken cancellationToken);
        Task<Result<WeighingDeviceEntity, IValidationState>> GetPrimaryWeighingDevice(CancellationToken cancellationToken);
        /// <summary>
        /// Only this lookup gives its token a default, so callers may leave it out here.
        /// </summary>
        Task<Result<WeighingDeviceEntity, IValidationState>> GetWeighingDevice(DeviceId deviceId, CancellationToken cancellationToken = default);
        Task<Result<Unit, IValidationState>> AddWeighingDevice(WeighingDeviceCandidate candidate, CancellationToken cancellationToken);
    }
}
