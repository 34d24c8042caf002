/*
 * Declares two asynchronous device listings, one for volumetric devices and one for coulometric
 * devices, which share a response type and return either that response or a validation state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Services
{
    public interface ISystemDevicesService : IService
    {
        Task<Result<GetSystemDevicesResponse, IValidationState>> GetVolumetricDevices(CancellationToken cancellationToken);
        Task<Result<GetSystemDevicesResponse, IValidationState>> GetCoulometricDevices(CancellationToken cancellationToken);
    }
}
