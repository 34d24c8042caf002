/*
 * Supplies a sequence of readings through a single method.
 */
using System.Collections.Generic;

namespace NorreRo.Core.Models.DataIntegrity
{
    public interface IDiReadings
    {
        IEnumerable<IDiReading> GetReadings();
    }
}
