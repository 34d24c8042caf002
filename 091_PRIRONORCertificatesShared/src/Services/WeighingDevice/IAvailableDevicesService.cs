/*
 * Declares a lookup of a customer's devices as DTOs derived from OpinionatedDto.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Services.WeighingDevice
{
    public interface IAvailableDevicesService<T>
        where T : OpinionatedDto
    {
        /// <summary>
        /// deviceTypes is params, so callers may list none, one or several types.
        /// </summary>
        Task<IEnumerable<T>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken, params DeviceType[] deviceTypes);
    }
}
