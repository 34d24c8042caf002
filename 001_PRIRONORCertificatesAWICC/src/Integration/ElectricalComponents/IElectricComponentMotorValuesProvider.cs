/*
 * Declares asynchronous, cancellable lookups that return string arrays of known motor
 * manufacturers and models.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents
{
   public interface IElectricComponentMotorValuesProvider
   {
      Task<string[]> GetManufacturers(CancellationToken cancellationToken);
      Task<string[]> GetModels(CancellationToken cancellationToken);
   }
}
