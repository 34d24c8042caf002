using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using System;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Calculates standard deviation tolerances.
  /// </summary>
  internal class StandardDeviationTolerancesProcess : IStandardDeviationTolerancesProcess
  {
    /// <summary>
    /// Get Tolerance Multiples
    /// </summary>
    /// <param name="m">Coeficient</param>
    /// <param name="unit">Measurement Unit</param>
    /// <param name="className">Wieghing Class</param>
    /// <param name="specification">Specification name</param>
    /// <returns>
    /// Item1 - Tolerance
    /// Item2 - Pulse
    /// Item3 - Is uncertified
    /// Item4 - Not fit explainantion
    /// </returns>
    public Tuple<double, double, bool, string> GetMaxDeviation(double m, WeightUnit unit, string className, Specification specification) => StandardDeviationTolerances.GetMaxDeviation(m, unit.GetStringValue(), className, specification);

    /// <summary>
    /// Same lookup as the WeightUnit overload, for callers that already hold the unit string.
    /// </summary>
    public Tuple<double, double, bool, string> GetMaxDeviation(double m, string unit, string className, Specification specification) => StandardDeviationTolerances.GetMaxDeviation(m, unit, className, specification);

    /// <summary>
    /// Get Tolerance Multiples
    /// </summary>
    /// <param name="m">Coeficient</param>
    /// <param name="className">Wieghing Class</param>
    /// <param name="specification">Specification name</param>
    /// <returns>
    /// Item1 - Tolerance
    /// Item2 - Pulse
    /// Item3 - Is uncertified
    /// </returns>
    public Tuple<double, double, bool> GetMaxDeviation(double m, string className, Specification specification) => StandardDeviationTolerances.GetMaxDeviation(m, className, specification);
  }
}
