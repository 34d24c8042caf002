/*
 * Declares asynchronous, cancellable lookups that return string arrays of known terminal
 * manufacturers and versions.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents
{
   public interface IElectricComponentTerminalValuesProvider
   {
      Task<string[]> GetManufacturers(CancellationToken cancellationToken);
      Task<string[]> GetVersions(CancellationToken cancellationToken);
   }
}
