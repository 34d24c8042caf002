/*
 * Serves the load-cell manufacturer, model and type lists, each read on every call from its own
 * embedded text resource via LoadFromResource.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public class ElectricComponentLoadcellValuesProvider : EcPropertyValuesProvider, IElectricComponentLoadcellValuesProvider
    {

        public Task<string[]> GetManufacturers(CancellationToken cancellationToken)
        {
            return LoadFromResource("LoadcellManufacturers");
        }

        public Task<string[]> GetModels(CancellationToken cancellationToken)
        {
            return LoadFromResource("LoadcellModels");
        }

        /// <summary>
        /// Returns the non-empty lines of LoadcellTypes.txt; a missing resource faults the task
        /// with ArgumentException.
        /// </summary>
        public Task<string[]> GetTypes(CancellationToken cancellationToken)
        {
            return LoadFromResource("LoadcellTypes");
        }
    }
}
