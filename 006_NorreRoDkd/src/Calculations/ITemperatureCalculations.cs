/*
 * Declares one calculation from nominal and nullable conventional values at a test point.
 */
using System.Collections.Generic;

namespace NorreRo.Dkd.Calculations
{
    public interface ITemperatureCalculations
    {
        double GetCtv(List<double> nominals, List<double?> conventionals, double testPoint);
    }
}
