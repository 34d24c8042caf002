using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using NorreRo.Core.Models;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Gets temperature coefficients from lookup file.
  /// </summary>
  [Serializable]
  internal class TemperatureCoefficientsProcess : ITemperatureCoefficientsProcess
  {
    /// <summary>
    /// Get the coefficients used to make temperature adjustments.
    /// </summary>
    /// <param name="resolution">The scale resolution or verification scale interval.</param>
    public TemperatureCoefficient GetMultiplier(double resolution) => TemperatureCoefficients.GetMultiplier(resolution);
  }
}
