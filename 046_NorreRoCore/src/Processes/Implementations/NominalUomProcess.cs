using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using System;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Provides nominal unit of measure to the environment.
  /// </summary>
  internal class NominalUomProcess : INominalUomProcess
  {
    /// <summary>
    /// Gets the next lower uom and its multiplier.
    /// </summary>
    /// <param name="unitOfMeasure">The unit of measure.</param>
    /// <param name="system">The system.</param>
    public Tuple<string, double> GetLowerUom( string unitOfMeasure, string system ) => NominalUom.GetLowerUom( unitOfMeasure, system );
  }
}
