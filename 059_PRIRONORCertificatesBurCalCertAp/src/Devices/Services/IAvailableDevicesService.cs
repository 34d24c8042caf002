/*
 * Declares three cancellable device lookups: the certificate device, one device by numeric id, and
 * the full collection. Each one returns either DeviceDto data or an IValidationState failure, and
 * the interface also inherits the IService contract.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Services
{
    public interface IAvailableDevicesService : IService
    {
        Task<Result<DeviceDto, IValidationState>> GetCertificateDevice(CancellationToken cancellationToken);

        Task<Result<DeviceDto, IValidationState>> GetDevice(long id, CancellationToken cancellationToken);

        Task<Result<IReadOnlyCollection<DeviceDto>, IValidationState>> GetDevices(CancellationToken cancellationToken);
    }
}
