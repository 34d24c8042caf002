/*
 * Returns a lower unit paired with a number. The system defaults to Metric.
 */
using System;

namespace NorreRo.Core.Processes
{
    public interface INominalUomProcess
    {
        Tuple<string, double> GetLowerUom(string unitOfMeasure, string system = "Metric");
    }
}
