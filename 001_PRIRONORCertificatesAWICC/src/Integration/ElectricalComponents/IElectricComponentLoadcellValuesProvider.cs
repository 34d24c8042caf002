/*
 * Declares asynchronous, cancellable lookups that return string arrays of known loadcell
 * manufacturers, models and types.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents
{
   public interface IElectricComponentLoadcellValuesProvider
   {
      Task<string[]> GetManufacturers(CancellationToken cancellationToken);
      Task<string[]> GetModels(CancellationToken cancellationToken);
      Task<string[]> GetTypes(CancellationToken cancellationToken);
   }
}
