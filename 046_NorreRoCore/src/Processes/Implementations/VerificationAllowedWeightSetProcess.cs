using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using NorreRo.Core.Models;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Verification Allowed Weights to the environment.
  /// </summary>
  internal class VerificationAllowedWeightSetProcess : IVerificationAllowedWeightSetProcess
  {
  }
}
