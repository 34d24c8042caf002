/*
 * Declares asynchronous, cancellable lookups that return string arrays of known RTC manufacturers
 * and versions.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents
{
   public interface IElectricComponentRtcValuesProvider
   {
      Task<string[]> GetManufacturers(CancellationToken cancellationToken);
      Task<string[]> GetVersions(CancellationToken cancellationToken);
   }
}
