/*
 * Looks up a maximum deviation for a value m, a class name and a specification. The unit can be a
 * WeightUnit, a string or omitted, and the overloads that take a unit add a string to the returned
 * tuple.
 */
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;

namespace NorreRo.Core.Processes
{
    public interface IStandardDeviationTolerancesProcess
    {
      Tuple<double, double, bool, string> GetMaxDeviation(double m, WeightUnit unit, string className, Specification specification);
      Tuple<double, double, bool, string> GetMaxDeviation(double m, string unit, string className, Specification specification);
      Tuple<double, double, bool> GetMaxDeviation(double m, string className, Specification specification);
    }
}
