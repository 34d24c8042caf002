/*
 * Declares asynchronous, cancellable retrieval of the device; the call takes no key, only a token.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IAwiccDeviceRepository
   {
      Task<AwDevice> GetAwDevice(CancellationToken cancellationToken);
   }
}
