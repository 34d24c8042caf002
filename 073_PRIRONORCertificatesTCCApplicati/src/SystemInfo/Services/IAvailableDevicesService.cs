/*
 * Declares asynchronous device lookups: a single device found by its long id, the device used for
 * the certificate, or the whole collection of devices. Each result carries either the device data
 * or a validation state.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Services
{
    public interface IAvailableDevicesService : IService
    {
        Task<Result<DeviceDto, IValidationState>> GetDevice(long id, CancellationToken cancellationToken);
        Task<Result<DeviceDto, IValidationState>> GetCertificateDevice(CancellationToken cancellationToken);
        Task<Result<IReadOnlyCollection<DeviceDto>, IValidationState>> GetDevices(CancellationToken cancellationToken);
    }
}
