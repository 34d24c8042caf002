/*
 * Declares two ways to build the tests: synchronously from a device, and asynchronously without
 * one. Both take an event dispatcher and a flag for using an external scale.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    public interface ITestFactory
    {
        Tests CreateInitialTests(IAnyEventDispatcher domainEventDispatcher, AwDevice device, bool useExternalScale);
        Task<Tests> CreateTests(IAnyEventDispatcher domainEventDispatcher, bool useExternalScale, CancellationToken cancellationToken);
    }
}
