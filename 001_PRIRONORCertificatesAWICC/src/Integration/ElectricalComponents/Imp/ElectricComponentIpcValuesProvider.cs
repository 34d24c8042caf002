/*
 * Serves five fixed string lists for Ipc properties, each read from its own embedded text resource
 * through the base LoadFromResource; every call opens and reads the resource again, and no result
 * is kept between calls.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public class ElectricComponentIpcValuesProvider : EcPropertyValuesProvider, IElectricComponentIpcValuesProvider
    {
        /// <summary>
        /// Each name passed here must match an embedded resource named
        /// &lt;namespace&gt;.Resources.&lt;name&gt;.txt, or the returned task faults with
        /// ArgumentException.
        /// </summary>
        public Task<string[]> GetManufacturers(CancellationToken cancellationToken)
        {
            return LoadFromResource("IpcManufacturers");
        }
        
        public Task<string[]> GetModels(CancellationToken cancellationToken)
        {
            return LoadFromResource("IpcModels");
        }

        public Task<string[]> GetOperatingSystems(CancellationToken cancellationToken)
        {
            return LoadFromResource("IpcOSes");
        }

        public Task<string[]> GetOperatingSystemsRevisions(CancellationToken cancellationToken)
        {
            return LoadFromResource("IpcOSRevisions");
        }

        public Task<string[]> GetApplicationSoftwareVersions(CancellationToken cancellationToken)
        {
            return LoadFromResource("IpcAppSoftVersions");
        }
    }
}
