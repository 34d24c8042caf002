/*
 * Declares an asynchronous, cancellable lookup of all weighing device models registered to a
 * customer, given a string customer id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;

namespace PRIRONOR.Certificates.EP.Domain.Services.WeighingDevice
{
    public interface IRegisteredWeighingDevicesProvider
    {
        Task<IEnumerable<WeighingDeviceModel>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken);
    }
}
