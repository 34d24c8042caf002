/*
 * Declares asynchronous, cancellable lookups that each return a string array of known IPC values:
 * manufacturers, models, operating systems, operating system revisions and application software
 * versions.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents
{
   public interface IElectricComponentIpcValuesProvider
   {
      Task<string[]> GetManufacturers(CancellationToken cancellationToken);
      Task<string[]> GetModels(CancellationToken cancellationToken);
      Task<string[]> GetOperatingSystems(CancellationToken cancellationToken);
      Task<string[]> GetOperatingSystemsRevisions(CancellationToken cancellationToken);
      Task<string[]> GetApplicationSoftwareVersions(CancellationToken cancellationToken);
   }
}
