/*
 * Serves the terminal manufacturer and version lists from the embedded TerminalManufacturers and
 * TerminalVersions text resources, rereading on every call; a missing resource faults the task
 * with ArgumentException.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public class ElectricComponentTerminalValuesProvider : EcPropertyValuesProvider, IElectricComponentTerminalValuesProvider
    {

        public Task<string[]> GetManufacturers(CancellationToken cancellationToken)
        {
            return LoadFromResource("TerminalManufacturers");
        }

        public Task<string[]> GetVersions(CancellationToken cancellationToken)
        {
            return LoadFromResource("TerminalVersions");
        }
    }
}
