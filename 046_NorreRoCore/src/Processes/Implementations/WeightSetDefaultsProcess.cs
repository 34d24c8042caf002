using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Provides default nominals for weight set to the environment.
  /// </summary>
  internal class WeightSetDefaultsProcess : IWeightSetDefaultsProcess
  {
    /// <summary>
    /// Returns a set of default nominals to be used in a weight set.
    /// </summary>
    /// <param name="className">Name of the class.</param>
    public IList<double> GetDefaultNominals( string className ) => WeightSetDefaults.GetDefaultNominals( className );
  }
}
