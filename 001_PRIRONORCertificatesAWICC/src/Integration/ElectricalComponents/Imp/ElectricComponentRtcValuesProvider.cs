/*
 * Serves the Rtc manufacturer and version lists from the embedded RtcManufacturers and RtcVersions
 * text resources, rereading the resource on every call and skipping empty lines.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public class ElectricComponentRtcValuesProvider : EcPropertyValuesProvider, IElectricComponentRtcValuesProvider
    {
        public Task<string[]> GetManufacturers(CancellationToken cancellationToken)
        {
            return LoadFromResource("RtcManufacturers");
        }

        public Task<string[]> GetVersions(CancellationToken cancellationToken)
        {
            return LoadFromResource("RtcVersions");
        }
    }
}
