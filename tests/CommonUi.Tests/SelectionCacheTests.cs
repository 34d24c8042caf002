using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.CommonUi.Services.Screens.SelectWeighingDevices;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace CommonUi.Tests
{
    /// <summary>
    /// The weighing-device selection screen reads the customer's devices through the cache decorator.
    /// </summary>
    public class SelectionCacheTests
    {
        private record DeviceRow(string Customer) : OpinionatedDto;

        private class CountingDevicesService : IAvailableDevicesService<DeviceRow>
        {
            public int Calls { get; private set; }

            public Task<IEnumerable<DeviceRow>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken, params DeviceType[] deviceTypes)
            {
                Calls++;
                return Task.FromResult<IEnumerable<DeviceRow>>(new[] { new DeviceRow(customerId) });
            }
        }

        [Fact]
        public async Task Device_list_is_cached_per_customer_whatever_the_order_of_the_types()
        {
            var service = new CountingDevicesService();
            var cache = new AvailableDevicesServiceCacheDecorator<DeviceRow>(service);
            var types = System.Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>().Take(2).ToArray();

            var first = await cache.GetAllCustomerDevices("C1", CancellationToken.None, types[0], types[1]);
            var again = await cache.GetAllCustomerDevices("C1", CancellationToken.None, types[1], types[0]);
            Assert.Same(first, again);
            Assert.Equal(1, service.Calls);

            var other = await cache.GetAllCustomerDevices("C2", CancellationToken.None, types[0], types[1]);
            Assert.Equal("C2", other.Single().Customer);
            Assert.Equal(2, service.Calls);
        }
    }
}
