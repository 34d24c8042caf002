using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories
{
    /// <summary>
    /// Retrieves latest certificate spec data for a device.  Should this be broken into definition and conditions?  
    /// That distinction might not be needed though because we know that the user has to set both.
    /// </summary>
    public interface ICertificateSpecDataRepository
    {
        /// <summary>
        /// Returns a plain Task, not a Result, so no validation state reaches the caller.
        /// </summary>
        Task SaveSpecificationData(DeviceId deviceId, CancellationToken cancellationToken);
    }
}
