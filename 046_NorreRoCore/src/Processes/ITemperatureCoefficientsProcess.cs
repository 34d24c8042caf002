/*
 * Returns a temperature coefficient for a given resolution value.
 */
using NorreRo.Core.Models;

namespace NorreRo.Core.Processes
{
    public interface ITemperatureCoefficientsProcess
    {
        TemperatureCoefficient GetMultiplier(double resolution);
    }
}
