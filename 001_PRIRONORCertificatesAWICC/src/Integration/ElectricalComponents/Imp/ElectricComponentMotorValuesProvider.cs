/*
 * Serves the motor manufacturer and model lists, each read again from an embedded text resource on
 * every call; a missing resource faults the returned task with ArgumentException.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public class ElectricComponentMotorValuesProvider : EcPropertyValuesProvider, IElectricComponentMotorValuesProvider
    {
        public Task<string[]> GetManufacturers(CancellationToken cancellationToken)
        {
            return LoadFromResource("MotorManufacturers");
        }

        public Task<string[]> GetModels(CancellationToken cancellationToken)
        {
            return LoadFromResource("MotorModels");
        }
    }
}
